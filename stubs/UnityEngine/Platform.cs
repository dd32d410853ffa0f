// Stand-in for Unity's platform layer: queued touches, a fixed screen, the main camera, Application, PlayerPrefs kept in a file, Random.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Only Began exists, and a queued touch lasts a single frame, unlike Unity, which also has
	/// moved, stationary and ended phases.
	/// </summary>
	public enum TouchPhase { Began }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static List<Touch> queued = new List<Touch>();
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }

		// A touch that begins in the next frame.
		public static void QueueTouch(Vector2 position) { queued.Add(new Touch { position = position, phase = TouchPhase.Began }); }

		internal static void NextFrame()
		{
			touches = queued.ToArray();
			queued.Clear();
		}
	}

	public static class Screen
	{
		public static int width = 1080;
		public static int height = 1920;
	}

	// No renderer: a screen point gives a ray straight ahead from the camera.
	public class Camera : Behaviour
	{
		public Color backgroundColor;

		public static Camera main
		{
			get
			{
				foreach (Component component in PlayerLoop.components)
				{
					if (component is Camera && component.tag == "MainCamera" && component.gameObject.inScene && component.gameObject.activeInHierarchy) return (Camera)component;
				}
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 position) { return new Ray(transform.position, Vector3.forward); }
	}

	public enum SystemLanguage { English, French, Vietnamese, Unknown }

	public static class Application
	{
		public static int targetFrameRate;
		public static string openedURL;

		public static SystemLanguage systemLanguage
		{
			get
			{
				SystemLanguage language;
				// The first word of the culture's English name picks the language, so "French
				// (France)" gives French and any culture outside the four names gives Unknown,
				// while Unity knows many more languages.
				string englishName = CultureInfo.CurrentCulture.EnglishName.Split(' ')[0];
				return Enum.TryParse(englishName, out language) ? language : SystemLanguage.Unknown;
			}
		}

		// Keeps the address opened.
		public static void OpenURL(string url) { openedURL = url; }
	}

	// Kept in a file, so progress survives a restart.
	public static class PlayerPrefs
	{
		public static string path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "unity-playerprefs.txt");
		static Dictionary<string, int> values;

		public static int GetInt(string key)
		{
			int value;
			return Values.TryGetValue(key, out value) ? value : 0;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		internal static void Reload() { values = null; }

		static Dictionary<string, int> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, int>();
				if (File.Exists(path))
				{
					foreach (string line in File.ReadAllLines(path))
					{
						int split = line.LastIndexOf('=');
						if (split > 0) values[line.Substring(0, split)] = int.Parse(line.Substring(split + 1), CultureInfo.InvariantCulture);
					}
				}
				return values;
			}
		}

		static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in values) lines.Add(pair.Key + "=" + pair.Value.ToString(CultureInfo.InvariantCulture));
			File.WriteAllLines(path, lines);
		}
	}

	public static class Random
	{
		static System.Random generator = new System.Random();

		public static void InitState(int seed) { generator = new System.Random(seed); }
		/// <summary>
		/// NextDouble never returns 1, while Unity's value and float Range include both ends.
		/// </summary>
		public static float value { get { return (float)generator.NextDouble(); } }
		public static int Range(int min, int max) { return min < max ? generator.Next(min, max) : min; }
		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
	}
}
