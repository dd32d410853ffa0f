using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void FinishingLevelOneSavesLevelTwoAndReplayPlaysIt()
	{
		GameScene scene = Play.NewScene();
		scene.Press("Play");
		Assert.True(Play.Until(() => SceneManager.gameState == "GameOver" && scene.Text("btnReplayText").text != "", 20, scene));
		Assert.Equal("COMPLETED", scene.Text("newBestText").text);
		Assert.Equal("LEVEL 1", scene.Text("gameOverScoreText").text);
		Assert.Equal("NEXT LEVEL", scene.Text("btnReplayText").text);
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
		Assert.True(scene.Press("Replay"));
		Assert.Equal(2, LevelManager.currentLevel);
		Assert.Equal(150, LevelManager.distanceToFinishLevel);
	}
}
