// Starts the scene and plays it from standard input, a line at a time:
//   tap X Y        a touch on the screen (1080 x 1920) in the next frame
//   press NAME     a button on screen
//   wait SECONDS   frames run
//   event OBJECT METHOD   an animation event: the method called on the object's behaviours
//   capture        a screen capture; promotion: the promotion call into Android
// After each line it prints the game state and the texts on screen. An optional argument seeds the game's Random.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		if (args.Length > 0) UnityEngine.Random.InitState(int.Parse(args[0], CultureInfo.InvariantCulture));
		GameScene scene = GameScene.Build();
		PlayerLoop.Start();
		Console.WriteLine(scene.Screen());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			string argument = words.Length > 1 ? words[1] : "";
			string[] parts = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			float[] numbers = Array.ConvertAll(parts, word => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float number) ? number : float.NaN);
			if (words[0] == "tap" && numbers.Length == 2 && !float.IsNaN(numbers[0] + numbers[1]))
			{
				scene.Tap(numbers[0], numbers[1]);
				PlayerLoop.Frame();
			}
			else if (words[0] == "press")
			{
				if (!scene.Press(argument)) Console.WriteLine("no button '" + argument + "' on screen; buttons: " + string.Join(", ", scene.buttons.Keys));
			}
			else if (words[0] == "wait" && numbers.Length == 1 && numbers[0] >= 0)
			{
				PlayerLoop.Run(numbers[0]);
			}
			else if (words[0] == "event" && parts.Length == 2 && GameObject.Find(parts[0]) != null)
			{
				GameObject.Find(parts[0]).SendMessage(parts[1]);
			}
			else if (words[0] == "capture")
			{
				Texture2D capture = ScreenCapture.Capture();
				Console.WriteLine("captured " + capture.width + " x " + capture.height);
			}
			else if (words[0] == "promotion")
			{
				TelbetorPromotionAndroid.Show();
				Console.WriteLine("Android static calls: " + string.Join(", ", AndroidJavaClass.staticCalls));
			}
			else
			{
				Console.WriteLine("lines: tap X Y | press NAME | wait SECONDS | event OBJECT METHOD | capture | promotion");
				continue;
			}
			Console.WriteLine(scene.Screen());
		}
	}
}
