using Soomla.Store;
using UnityEngine;
using Xunit;

// The shop, the social pages, the leaderboard, the store, the ads and the small calls, from the scene the example builds.
public class AroundTests
{
	static CharacterManager Characters { get { return Managers.characterManager; } }

	[Fact]
	public void ALockedItemWithTooFewVideosWarns()
	{
		GameScene scene = Play.NewScene();
		Assert.True(scene.Press("Character1"));
		Assert.Equal("REACH LEVEL 2 OR\nWATCH 5 VIDEOS", scene.Text("warningText").text);
		Assert.Equal("wrongClick", Managers.soundManager.audioSource.lastPlayedClip.name);
		Assert.Equal("Warning", Characters.warningAnim.lastTrigger);
		scene.Press("Road2");
		Assert.Equal("WATCH 3 VIDEOS", scene.Text("warningText").text);
		Assert.Equal(0, PlayerPrefs.GetInt("CurrentRoad"));
		Assert.Same(Characters.charMeshes[0], Characters.meshFilters[0].mesh);
	}

	[Fact]
	public void EnoughVideosUnlockAnItemThatIsThenSelectedAndShown()
	{
		Play.NewScene();
		PlayerPrefs.SetInt("VideoCount", 11);
		GameScene scene = Play.Restart();
		scene.Press("Character1");
		scene.Press("Road2");
		scene.Press("Trail2");
		Assert.Equal("0", scene.Text("videoText").text);
		Assert.Equal(0, PlayerPrefs.GetInt("VideoCount"));
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentCharacter"));
		Assert.All(Characters.meshFilters, meshFilter => Assert.Same(Characters.charMeshes[1], meshFilter.mesh));
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentRoad"));
		Assert.All(RoadManager.usingRoads, road => Assert.Same(Managers.roadManager.roadMeshes[2], road.meshFilter.mesh));
		Assert.Equal(Characters.trailColors[2], Characters.trailMaterial.color);
		Assert.Same(Characters.trailTextures[2], Characters.trailMaterial.mainTexture);
		Assert.Equal("selectChar", Managers.soundManager.audioSource.lastPlayedClip.name);
	}

	[Fact]
	public void AReachedLevelUnlocksTheRoadsAndTrailsItEarns()
	{
		Play.NewScene();
		PlayerPrefs.SetInt("CurrentLevel", 3);
		GameScene scene = Play.Restart();
		scene.Press("Road1");
		scene.Press("Trail1");
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentRoad"));
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentTrail"));
		Assert.Equal("", scene.Text("warningText").text);
	}

	[Fact]
	public void TheFacebookAndInstagramCharactersUnlockAfterTheirPagesOpen()
	{
		GameScene scene = Play.NewScene();
		Application.openedURL = null;
		scene.Press("Character4");
		Assert.Equal(0, PlayerPrefs.GetInt("CharacterUnlocked4"));
		PlayerLoop.Run(3.1f);
		Assert.Equal("https://www.facebook.com/telbetorgames?fref=ts", Application.openedURL);
		Assert.Equal(4, PlayerPrefs.GetInt("CurrentCharacter"));

		scene.Press("Character5");
		Assert.Equal("https://www.instagram.com/telbetorgames/", Application.openedURL);
		PlayerLoop.Run(2.1f);
		Assert.Equal(1, PlayerPrefs.GetInt("CharacterUnlocked5"));
		Assert.Same(Characters.charMeshes[5], Characters.meshFilters[0].mesh);
	}

	[Fact]
	public void TheLeaderboardSignsInAndReportsTheSavedLevelOutsideARun()
	{
		Social.localUser.authenticated = false;
		Social.scores.Clear();
		GameScene scene = Play.NewScene();
		scene.Press("Play");
		scene.Press("Leaderboard");
		Assert.False(Social.localUser.authenticated);
		Assert.True(Play.Until(Play.GameOverShown, 10));

		scene.Press("Leaderboard");
		Assert.True(Social.localUser.authenticated);
		Assert.Equal(1, Social.scores[GameCenterManager.leaderboardID]);
		Social.scores.Clear();
		scene.Press("Leaderboard");
		Assert.Equal(1, Social.scores[GameCenterManager.leaderboardID]);
	}

	[Fact]
	public void TheStoreAnswersUnpaidAndOnlyABalanceMakesARestoreRemoveAds()
	{
		GameScene scene = Play.NewScene();
		Assert.EndsWith("%", Play.Run(scene, false));
		Assert.True(Managers.adsManager.bannerShown);
		scene.Press("RemoveAds");
		scene.Press("Restore");
		Assert.Equal("PURCHASES RESTORED", scene.Text("restoreText").text);
		Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds"));
		Assert.True(Managers.adsManager.bannerShown);

		StoreInventory.balances[IAPItems.REMOVE_ADS.ItemId] = 1;
		scene.Press("Restore");
		StoreInventory.balances.Clear();
		Assert.False(Managers.adsManager.bannerShown);
		Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
		scene.Press("Replay");
		Assert.Equal("", scene.Text("restoreText").text);
	}

	[Fact]
	public void AdsShowAtGameOverUnlessRemoved()
	{
		Play.Run(Play.NewScene(), false);
		Assert.True(Managers.adsManager.bannerShown);
		Assert.Equal(1, Managers.adsManager.interstitialShownCount);

		PlayerPrefs.SetInt("RemoveAds", 1);
		Play.Run(Play.Restart(), false);
		Assert.False(Managers.adsManager.bannerShown);
		Assert.Equal(0, Managers.adsManager.interstitialShownCount);
	}

	[Fact]
	public void TheSmallCallsCaptureThePromotionAndTheAnimationEventsWork()
	{
		Texture2D capture = ScreenCapture.Capture();
		Assert.Equal(Screen.width, capture.width);
		Assert.Equal(Screen.height, capture.height);
		TelbetorPromotionAndroid.Show();
		Assert.Contains("com.telbetor.promotion.Unity3d.Unity3dHelper.showPromotion", AndroidJavaClass.staticCalls);

		GameScene scene = Play.NewScene();
		scene.Press("Play");
		PlayerLoop.Run(1);
		GameObject.Find("instruction").SendMessage("Hide");
		Assert.Null(GameObject.Find("instruction"));
		GameObject.Find("revivePanel").SendMessage("Pause");
		PlayerLoop.Frame();
		float z = Characters.rigidBodies[0].transform.position.z;
		PlayerLoop.Run(1);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(z, Characters.rigidBodies[0].transform.position.z);
	}
}
