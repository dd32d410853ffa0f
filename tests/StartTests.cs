/*
 * Runs the game scene headlessly and checks its state after each step. Each test builds a scene
 * with Play.NewScene, then presses buttons, taps the screen or advances PlayerLoop. It then
 * asserts on static fields of RoadManager, LevelManager, CharacterManager and SceneManager, on UI
 * text and on PlayerPrefs. Values written to PlayerPrefs before Play.Restart or a Play press are
 * what the new scene reads, so test order inside a method matters.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	/// <summary>
	/// Instance members such as rigidBodies and startSpeed go through this property, while static
	/// ones like speed are read on the CharacterManager type.
	/// </summary>
	static CharacterManager Characters { get { return Managers.characterManager; } }

	[Fact]
	public void LaunchShowsTheMenuAndARestartKeepsTheProgress()
	{
		GameScene scene = Play.NewScene();
		Assert.Equal("Menu", SceneManager.gameState);
		// A fresh scene builds two roads and leaves the level status empty, and only the saved
		// keys below change that.
		Assert.Equal(2, RoadManager.usingRoads.Count);
		Assert.Equal("", scene.Text("menuLevelStatusText").text);

		PlayerPrefs.SetInt("CurrentLevel", 3);
		PlayerPrefs.SetInt("LaneCount", 4);
		PlayerPrefs.SetInt("CurrentRoad", 2);
		PlayerPrefs.SetInt("VideoCount", 7);
		// Restart reloads the scene without clearing PlayerPrefs, so LaneCount 4 gives four roads
		// and CurrentRoad 2 picks roadMeshes[2].
		scene = Play.Restart();
		Assert.Equal("LEVEL 3", scene.Text("menuLevelStatusText").text);
		Assert.Equal(4, RoadManager.usingRoads.Count);
		Assert.Equal("7", scene.Text("videoText").text);
		Assert.Same(Managers.roadManager.roadMeshes[2], RoadManager.usingRoads[0].meshFilter.mesh);
	}

	[Fact]
	public void PlayRunsTheSavedLevelWithRoadBuiltAheadAndRecycledBehind()
	{
		GameScene scene = Play.NewScene();
		Assert.True(scene.Press("Play"));
		Assert.Equal("Scene", SceneManager.gameState);
		Assert.Equal(2, RoadManager.laneCount);
		Assert.Equal(new[] { 1, 2 }, RoadManager.obstacleTypeList);
		Assert.Equal(60, LevelManager.distanceToFinishLevel);
		// With two lanes the balls sit at x -1 and 1, and the third ball is switched off.
		Assert.Equal(-1, Characters.rigidBodies[0].transform.position.x);
		Assert.Equal(1, Characters.rigidBodies[1].transform.position.x);
		Assert.False(Characters.rigidBodies[2].gameObject.activeSelf);
		Assert.Equal(-8, Camera.main.transform.position.z);
		Road startRoad = RoadManager.usingRoads[0];

		Assert.True(Play.Until(() => Characters.rigidBodies[0].transform.position.z > 35, 5, scene));
		// The camera trails the first ball by 8 units on z, compared to 3 decimal places.
		Assert.Equal(Characters.rigidBodies[0].transform.position.z - 8, Camera.main.transform.position.z, 3);
		Assert.DoesNotContain(startRoad, RoadManager.usingRoads);
		// Roads starting behind the ball are recycled, and at least one road head reaches
		// destinationZPos.
		Assert.Contains(RoadManager.usingRoads, road => road.theHeadTransform.position.z >= RoadManager.destinationZPos);
		Assert.True(CharacterManager.speed > Characters.startSpeed);
		Assert.True(SceneManager.score > 30);
		Assert.Equal(SceneManager.score.ToString(), scene.Text("sceneScoreText").text);
		Assert.True(Managers.levelManager.progressBarRectTransform.sizeDelta.x > Managers.levelManager.zeroProgressWidth);
	}

	[Fact]
	public void ATapInALanesPartOfTheScreenOrItsButtonMakesThatBallJumpAndLand()
	{
		GameScene scene = Play.NewScene();
		scene.Press("Play");
		PlayerLoop.Run(0.6f);
		// This tap lifts only ball 1, so it falls in the second lane's part of the screen.
		scene.Tap(900, 900);
		PlayerLoop.Run(0.25f);
		Assert.True(Characters.rigidBodies[1].transform.position.y > 1);
		Assert.Equal(0, Characters.rigidBodies[0].transform.position.y);

		Assert.True(scene.Press("Jump0"));
		PlayerLoop.Run(0.25f);
		Assert.True(Characters.rigidBodies[0].transform.position.y > 1);
		// After 0.65 seconds in all the jump has landed exactly back at y 0.
		PlayerLoop.Run(0.4f);
		Assert.Equal(0, Characters.rigidBodies[0].transform.position.y);
		Assert.Equal(0, Characters.rigidBodies[1].transform.position.y);
	}

	[Fact]
	public void WithNoTapsTheRunEndsAtTheFirstObstacle()
	{
		GameScene scene = Play.NewScene();
		scene.Press("Play");
		Assert.True(Play.Until(() => Play.GameOverShown(), 10));
		Assert.Equal("LEVEL 1", scene.Text("gameOverScoreText").text);
		// A percentage between 1 and 99 shows the run stopped partway rather than at the start or
		// finish.
		Assert.Equal(CharacterManager.completedPercentage + " %", scene.Text("newBestText").text);
		Assert.InRange(CharacterManager.completedPercentage, 1, 99);
		Assert.Equal("TRY AGAIN", scene.Text("btnReplayText").text);
		Assert.False(Characters.rigidBodies[0].gameObject.activeSelf);
		Assert.True(Characters.explodeParticles[1].isPlaying);
		Assert.Equal(1, PlayerPrefs.GetInt("Attempt"));
		Assert.Equal(SceneManager.score, PlayerPrefs.GetInt("HiScore"));
	}

	[Fact]
	public void FinishingLevelOneSavesLevelTwoAndReplayPlaysIt()
	{
		GameScene scene = Play.NewScene();
		scene.Press("Play");
		// Unlike the no-taps test, scene is passed to Play.Until here, and this run is expected to
		// complete the level within 20.
		Assert.True(Play.Until(() => Play.GameOverShown(), 20, scene));
		Assert.Equal("LEVEL 1", scene.Text("gameOverScoreText").text);
		Assert.Equal("COMPLETED", scene.Text("newBestText").text);
		Assert.Equal("NEXT LEVEL", scene.Text("btnReplayText").text);
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("CharacterUnlocked1"));
		Assert.True(scene.Press("Replay"));
		Assert.Equal(2, LevelManager.currentLevel);
		// Level 2 runs 150 units where level 1 ran 60.
		Assert.Equal(150, LevelManager.distanceToFinishLevel);
	}

	[Fact]
	public void EachLevelReadsItsOwnFileAndLaterLevelsTheOddOrTheEvenFile()
	{
		Play.NewScene();
		// Each tuple is level, expected lane count and expected double obstacle rate, and the rate
		// is compared to 4 decimal places.
		foreach ((int level, int laneCount, float doubleObstacleRate) in new[] { (3, 3, 0.25f), (5, 4, 0.1f), (4, 3, 0.1875f) })
		{
			PlayerPrefs.SetInt("CurrentLevel", level);
			Play.Restart().Press("Play");
			Assert.Equal(laneCount, RoadManager.laneCount);
			Assert.Equal(doubleObstacleRate, RoadManager.doubleObstacleRate, 4);
		}
	}

	[Fact]
	public void MercyModeEasesTheLevelAfterTheAttemptsTheSceneSets()
	{
		GameScene scene = Play.NewScene();
		PlayerPrefs.SetInt("CurrentLevel", 2);
		// The first five runs of level 2 keep a maximum obstacle distance of 21.4, and the sixth
		// start raises it to 25.4 while Attempt reads 3.
		for (int attempt = 0; attempt < 5; attempt++)
		{
			Assert.True(scene.Press(attempt == 0 ? "Play" : "Replay"));
			Assert.Equal(21.4f, RoadManager.maxObstacleDistance, 3);
			Assert.True(Play.Until(() => Play.GameOverShown(), 20));
		}
		scene.Press("Replay");
		Assert.Equal(25.4f, RoadManager.maxObstacleDistance, 3);
		Assert.Equal(3, PlayerPrefs.GetInt("Attempt"));
	}

	[Fact]
	public void TheTryOutLevelIsEndless()
	{
		// The callback sets levelToTest to 0 before the scene starts. That level has three lanes,
		// never finishes generating and parks every destination at z -200.
		GameScene scene = Play.NewScene(setUp => Play.Find<LevelManager>("levelManager").levelToTest = 0);
		scene.Press("Play");
		PlayerLoop.Run(1);
		Assert.Equal(0, LevelManager.currentLevel);
		Assert.Equal(3, RoadManager.laneCount);
		Assert.False(RoadManager.finishGenerating);
		Assert.All(Managers.roadManager.destinationPrefabs, destination => Assert.Equal(-200, destination.transform.position.z));
	}
}
