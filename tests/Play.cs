using System;
using System.IO;
using System.Linq;
using UnityEngine;

// Starts the scene the example builds, with progress of the tests' own, and plays it as a player would.
public static class Play
{
	public static GameScene NewScene(Action<GameScene> setUp = null)
	{
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "runner-tests-playerprefs.txt");
		PlayerPrefs.DeleteAll();
		UnityEngine.Random.InitState(1);
		return Restart(setUp);
	}

	public static GameScene Restart(Action<GameScene> setUp = null)
	{
		GameScene scene = GameScene.Build();
		if (setUp != null) setUp(scene);
		PlayerLoop.Start();
		return scene;
	}

	// A scene whose level 1 is a level file of the test's own.
	public static GameScene Level(string level)
	{
		return NewScene(scene => Find<LevelManager>("levelManager").levelInfo[1] = new TextAsset(level));
	}

	// That scene, a moment into a run: the first obstacles are spawned.
	public static GameScene Started(string level)
	{
		GameScene scene = Level(level);
		scene.Press("Play");
		PlayerLoop.Run(0.2f);
		return scene;
	}

	public static bool GameOverShown()
	{
		return SceneManager.gameState == "GameOver" && Managers.sceneManager.gameOverCanvasAnim.lastTrigger == "Show";
	}

	// Plays a run from Play to the game over panel, jumping where needed or not at all; the panel's second line.
	public static string Run(GameScene scene, bool jump)
	{
		scene.Press("Play");
		return Until(GameOverShown, 20, jump ? scene : null) ? scene.Text("newBestText").text : "no game over";
	}

	public static T Find<T>(string name) where T : class { return GameObject.Find(name).GetComponent<T>(); }

	// Runs frames until the condition holds, jumping where a player would; false if the time runs out first.
	public static bool Until(Func<bool> condition, float seconds, GameScene autopilot = null)
	{
		for (int frame = 0; frame < seconds * 60; frame++)
		{
			if (condition()) return true;
			if (autopilot != null) JumpWhereNeeded(autopilot);
			PlayerLoop.Frame();
		}
		return condition();
	}

	// A lane's ball jumps when a gap lies one unit ahead or a wall about two.
	static void JumpWhereNeeded(GameScene scene)
	{
		CharacterManager characters = Managers.characterManager;
		for (int n = 0; n < RoadManager.laneCount; n++)
		{
			Vector3 ball = characters.rigidBodies[n].transform.position;
			RaycastHit hit;
			bool gap = !Physics.Raycast(new Ray(ball + Vector3.up * 2 + Vector3.forward * 1, Vector3.down), out hit, 5, 1 << GameScene.RoadLayer);
			bool wall = RoadManager.usingWalls.Any(w => Math.Abs(w.transform.position.x - ball.x) < 0.5f && w.transform.position.z - ball.z > 0 && w.transform.position.z - ball.z < 2.2f);
			if (!CharacterManager.jumpings[n] && (gap || wall)) scene.Press("Jump" + n);
		}
	}
}
