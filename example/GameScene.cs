// The scene Unity would load, built in code: an object for each manager Managers.Awake looks up, blank objects for visuals and UI,
// prefabs for road, wall, no-jump, key and lane changer, four balls, a destination per lane, the buttons, and tuning that makes
// level 1 playable. The art is blank: meshes, clips and textures are placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// RoadLayer and PadLayer: the balls' raycast masks shift 1 by them, giving 1 &lt;&lt; 8 = 256 for
/// road pieces and 1 &lt;&lt; 9 = 512 for pads.
/// </summary>
public class GameScene
{
	public const int RoadLayer = 8, PadLayer = 9;
	/// <summary>
	/// Holds every button Btn makes, keyed by its name, including the four Jump buttons and the
	/// shop items. A second Btn with the same name replaces the entry. Press looks buttons up here
	/// and Screen lists the active ones.
	/// </summary>
	public Dictionary<string, Button> buttons = new Dictionary<string, Button>();
	/// <summary>
	/// Holds every Label in creation order. Screen prints them in this order, and Text returns the
	/// first one with a given name.
	/// </summary>
	List<Text> texts = new List<Text>();

	// A new scene, not yet started: PlayerLoop.Start() wakes it.
	public static GameScene Build()
	{
		// Reset comes before Make because each GameObject and component that Make creates adds
		// itself to PlayerLoop's lists as it is built.
		PlayerLoop.Reset();
		return new GameScene().Make();
	}

	/// <summary>
	/// Builds the whole scene in one pass, and the order matters. The managers exist before the
	/// buttons whose listeners are their methods. The Replay button exists before its label. The
	/// jumps array exists before the ball loop that hands one to each Jump button.
	/// </summary>
	GameScene Make()
	{
		Obj("managers").AddComponent<Managers>();
		AdsManager adsManager = Obj("adsManager").AddComponent<AdsManager>();
		GameCenterManager gameCenterManager = Obj("gameCenterManager").AddComponent<GameCenterManager>();
		IAPManager iapManager = Obj("iapManager").AddComponent<IAPManager>();
		SceneManager sceneManager = Obj("sceneManager").AddComponent<SceneManager>();
		Obj("socialManager").AddComponent<SocialManager>();
		SoundManager soundManager = Obj("soundManager").AddComponent<SoundManager>();
		RoadManager roadManager = Obj("roadManager").AddComponent<RoadManager>();
		CharacterManager characterManager = Obj("characterManager").AddComponent<CharacterManager>();
		GameObject cameraObj = Obj("Main Camera");
		// MainCamera is the tag Unity's Camera.main uses to find a camera, and
		// ThemeManager.ChangeTheme colors the background through Camera.main.
		cameraObj.tag = "MainCamera";
		cameraObj.AddComponent<Camera>();
		CameraManager cameraManager = cameraObj.AddComponent<CameraManager>();
		ThemeManager themeManager = Obj("themeManager").AddComponent<ThemeManager>();
		LevelManager levelManager = Obj("levelManager").AddComponent<LevelManager>();
		ShopManager shopManager = Obj("shopManager").AddComponent<ShopManager>();
		Transform startPos = Obj("startPos").transform;

		// UI
		Transform menu = Obj("menuCanvas").transform, scene = Obj("sceneCanvas").transform, gameOver = Obj("gameOverCanvas").transform;
		// The scene and game-over canvases start inactive, so their buttons and labels count as
		// off screen: Press refuses a button whose object is not active in the hierarchy, and
		// Screen skips such buttons and texts.
		scene.gameObject.SetActive(false);
		gameOver.gameObject.SetActive(false);
		// The shop is a child of the menu canvas, so it and everything in it are hidden whenever
		// the menu is.
		Transform shop = Obj("shop", menu).transform;
		Btn("Play", menu, sceneManager.Play);
		Btn("Replay", gameOver, sceneManager.Play);
		// With no parent these three buttons are roots that no canvas hides, so Press reaches them
		// in every game state.
		Btn("Leaderboard", null, gameCenterManager.ShowGameCenter);
		Btn("Restore", null, iapManager.Restore);
		Btn("RemoveAds", null, iapManager.RemoveAds);
		// Index i is ball i's jump: the ball loop wires jumps[i] to the button named Jump plus i.
		UnityAction[] jumps = { characterManager.Jump00, characterManager.Jump01, characterManager.Jump02, characterManager.Jump03 };

		// sounds and themes
		soundManager.audioSource = Obj("audio").AddComponent<AudioSource>();
		soundManager.clickSound = new AudioClip { name = "click" };
		soundManager.jumpSound = new AudioClip { name = "jump" };
		soundManager.dieSound = new AudioClip { name = "die" };
		soundManager.wrongClickSound = new AudioClip { name = "wrongClick" };
		soundManager.selectCharSound = new AudioClip { name = "selectChar" };
		themeManager.themeToTest = 1;
		themeManager.backgroundColors = new[] { new Color(0.2f, 0.6f, 0.9f, 1), new Color(0.9f, 0.5f, 0.3f, 1) };
		// With startPos at the origin this puts the camera at (0, 5, -8), the same place
		// CameraManager.Init computes as startPos plus offset.
		cameraManager.offset = new Vector3(0, 5, -8);
		cameraObj.transform.position = cameraManager.offset;

		// scene manager
		sceneManager.menuCanvasAnim = menu.gameObject.AddComponent<Animator>();
		sceneManager.sceneCanvasAnim = scene.gameObject.AddComponent<Animator>();
		sceneManager.gameOverCanvasAnim = gameOver.gameObject.AddComponent<Animator>();
		sceneManager.instructionAnim = Anim("instruction", scene);
		sceneManager.instructionAnim.gameObject.AddComponent<HideAfterAnimation>();
		sceneManager.sceneScoreText = Label("sceneScoreText", scene);
		sceneManager.gameOverScoreText = Label("gameOverScoreText", gameOver);
		sceneManager.newBestText = Label("newBestText", gameOver);
		// The label is a child of the Replay button, so it shows only while the game-over canvas
		// is active. buttons must already hold Replay, or the lookup throws KeyNotFoundException.
		sceneManager.btnReplayText = Label("btnReplayText", buttons["Replay"].transform);
		sceneManager.menuObjs = new[] { Obj("title", menu) };
		sceneManager.scoreMult = 1;
		sceneManager.settingAnim = Anim("setting", menu);
		sceneManager.btnVideoAdsOutsideObj = Obj("btnVideoAdsOutside", gameOver);
		sceneManager.shopAnim = shop.gameObject.AddComponent<Animator>();
		sceneManager.settingMenuAnim = Anim("settingMenu", menu);
		sceneManager.revivePanelAnim = Anim("revivePanel", scene);
		sceneManager.revivePanelAnim.gameObject.AddComponent<RevivePanel>();
		sceneManager.shopManager = shopManager;
		iapManager.restoreTextAnim = Anim("restoreTextAnim", menu);
		// The label is parented to nothing, so Screen lists it in every state once its text is not
		// empty.
		iapManager.restoreText = Label("restoreText", null);

		// level manager
		string levels = Path.Combine(AppContext.BaseDirectory, "Levels");
		levelManager.levelToStartEndless = 3;
		// A levelToStartEndless of 3 gives Range(0, 4), so four assets, Level0 to Level3, are read
		// from a Levels folder beside the executable. A missing file makes File.ReadAllText throw,
		// and Build fails.
		levelManager.levelInfo = Enumerable.Range(0, levelManager.levelToStartEndless + 1).Select(i => Level(levels, "Level" + i)).ToArray();
		levelManager.levelInfoOdd = Level(levels, "LevelOdd");
		levelManager.levelInfoEven = Level(levels, "LevelEven");
		levelManager.levelToTest = -1;
		levelManager.timeToLoadGameOver = 1;
		levelManager.finishTextAnim = Anim("finishText", scene);
		levelManager.menuLevelStatusText = Label("menuLevelStatusText", menu);
		Transform progress = Obj("progressModule", scene).transform, progressGameOver = Obj("progressModuleGameOver", gameOver).transform;
		levelManager.progressModule = progress.gameObject;
		levelManager.progressModuleGameOver = progressGameOver.gameObject;
		levelManager.progressBarRectTransform = Rect("progressBar", progress);
		levelManager.progressBarRectTransformGameOver = Rect("progressBarGameOver", progressGameOver);
		levelManager.zeroProgressWidth = 20;
		levelManager.finishProgressWidth = 600;
		levelManager.currentLevelText = Label("currentLevelText", progress);
		levelManager.nextLevelText = Label("nextLevelText", progress);
		levelManager.currentLevelTextGameOver = Label("currentLevelTextGameOver", progressGameOver);
		levelManager.nextLevelTextGameOver = Label("nextLevelTextGameOver", progressGameOver);
		levelManager.levelToStartMercyMode = 2;
		levelManager.attemptToStartMercyMode = 5;
		levelManager.secondAttemptToStartMercyMode = 2;
		levelManager.mercyObstacleDistance = 4;
		levelManager.mercyDoubleObstacleRate = 0.1f;
		levelManager.startRoadLength = 200;
		levelManager.endRoadLength = 600;
		levelManager.startMaxObstacleDistance = 22;
		levelManager.endMaxObstacleDistance = 16;
		levelManager.startMinObstacleDistance = 16;
		levelManager.endMinObstacleDistance = 12;
		levelManager.startChangeLaneRate = 0.3f;
		levelManager.endChangeLaneRate = 0.6f;
		levelManager.startDoubleObstacleRate = 0.05f;
		levelManager.endDoubleObstacleRate = 0.3f;
		levelManager.levelToMaximizeDifficulty = 20;
		levelManager.additionalDoubleObstacleRate = 0.1f;

		// road manager
		roadManager.startPosTransform = startPos;
		roadManager.startLength = 20;
		roadManager.menuRoadLength = 60;
		roadManager.distanceToStartGenerate = 60;
		roadManager.distanceToStopGenerate = 90;
		// Three values, one fewer than the four balls and the four destinations.
		roadManager.laneDistances = new float[] { 2, 2, 2 };
		roadManager.laneWidth = 1.5f;
		roadManager.gapByJumpDistance = 0.5f;
		roadManager.keyShrinkTime = 0.3f;
		// Three blank meshes each, named roadMesh0 to roadMesh2 and destinationMesh0 to
		// destinationMesh2. Only their names differ, and Screen shows the road prefab's mesh by
		// its name.
		roadManager.roadMeshes = Blanks<Mesh>("roadMesh", 3);
		roadManager.destinationMeshes = Blanks<Mesh>("destinationMesh", 3);
		roadManager.roadPrefab = RoadPrefab();
		roadManager.wallPrefab = WallPrefab();
		roadManager.noJumpPrefab = NoJumpPrefab();
		roadManager.keyPrefab = KeyPrefab();
		roadManager.laneChangerPrefab = LaneChangerPrefab();
		// Four destinations, one per ball. Each destination object is at once the prefab entry,
		// the holder of the mesh filter and the object of the Destination component. It is a scene
		// object, not marked by Prefab.
		roadManager.destinations = new Destination[4];
		roadManager.destinationPrefabs = new GameObject[4];
		roadManager.destinationMeshFilters = new MeshFilter[4];
		for (int i = 0; i < 4; i++)
		{
			// The destination is placed at (0, 0, -200) with no parent. Its trigger box, centered
			// at (0, 1.5, 0.5) with size (1, 3, 1), covers y 0 to 3 and z 0 to 1 around that
			// point.
			GameObject destination = Obj("destination" + i, null, Vector3.back * 200);
			Box(destination, new Vector3(0, 1.5f, 0.5f), new Vector3(1, 3, 1), true);
			roadManager.destinationPrefabs[i] = destination;
			roadManager.destinationMeshFilters[i] = destination.AddComponent<MeshFilter>();
			roadManager.destinations[i] = destination.AddComponent<Destination>();
			roadManager.destinations[i].anim = destination.AddComponent<Animator>();
			roadManager.destinations[i].destinationParticle = Obj("destinationParticle", destination.transform).AddComponent<ParticleSystem>();
		}

		// balls
		CharacterManager c = characterManager;
		c.startPosTransform = startPos;
		c.startSpeed = 10;
		c.endSpeed = 14;
		c.speedStep = 0.5f;
		c.jumpTime = 0.5f;
		c.jumpHeight = 2.5f;
		c.timeToDie = 0.5f;
		c.charRadius = 0.4f;
		// With the layers above, these masks are 256 and 512, so a raycast using them can hit only
		// objects on layer 8, the road pieces, or on layer 9, the pads.
		c.rayCastLayerMask = 1 << RoadLayer;
		c.rayCastLayerMaskPad = 1 << PadLayer;
		c.rigidBodies = new Rigidbody[4];
		c.charAnims = new Animator[4];
		c.charIdleAnims = new Animator[4];
		c.meshTransforms = new Transform[4];
		c.meshFilters = new MeshFilter[4];
		c.trailRenderers = new TrailRenderer[4];
		c.padTransforms = new Transform[4];
		c.btnJumpRectTransforms = new RectTransform[4];
		c.explodeParticles = new ParticleSystem[4];
		c.landingParticles = new ParticleSystem[4];
		for (int i = 0; i < 4; i++)
		{
			// Each ball starts inactive and unparented at z -68. It is tagged Character, the tag
			// Wall and UnlockKey check before reacting to a collider.
			GameObject ball = Obj("ball" + i, null, Vector3.back * 68);
			ball.tag = "Character";
			ball.SetActive(false);
			// A solid 1 x 1 x 1 box from y 0 to 1 above the ball's origin.
			Box(ball, new Vector3(0, 0.5f, 0), Vector3.one, false);
			c.rigidBodies[i] = ball.AddComponent<Rigidbody>();
			// Kinematic, so physics never moves the ball; only code that sets its position does.
			c.rigidBodies[i].isKinematic = true;
			GameObject mesh = Obj("mesh", ball.transform);
			c.meshTransforms[i] = mesh.transform;
			c.meshFilters[i] = mesh.AddComponent<MeshFilter>();
			c.charAnims[i] = mesh.AddComponent<Animator>();
			c.charIdleAnims[i] = Anim("idle", mesh.transform);
			c.trailRenderers[i] = Obj("trail", Obj("trailHolder", ball.transform).transform).AddComponent<TrailRenderer>();
			// One pad per ball, 20 units below the origin on PadLayer, each with a solid unit box
			// centered on it.
			GameObject pad = Obj("pad" + i, null, Vector3.down * 20);
			pad.layer = PadLayer;
			Box(pad, Vector3.zero, Vector3.one, false);
			c.padTransforms[i] = pad.transform;
			c.explodeParticles[i] = Obj("explode" + i).AddComponent<ParticleSystem>();
			c.landingParticles[i] = Obj("landing" + i).AddComponent<ParticleSystem>();
			// AddComponent<RectTransform> replaces the button's plain Transform while keeping its
			// parent and local position, so the Jump button stays under the scene canvas.
			c.btnJumpRectTransforms[i] = Btn("Jump" + i, scene, jumps[i]).gameObject.AddComponent<RectTransform>();
		}
		c.reviveTimerTextAnim = Anim("reviveTimerTextAnim", scene);
		c.reviveTimerText = Label("reviveTimerText", scene);
		c.reviveCountDown = 3;
		c.reviveCountDownMult = 1;
		c.reviveBackDistance = 10;
		c.trailFixLocalPos = 0.5f;

		// shop: 6 characters (4 follows Facebook, 5 Instagram), 3 roads, 3 trails, 3 to a page
		shopManager.itemPerPage = 3;
		// Pages sit 1080 apart in x (0, then 1080), one screen width each. Six characters at three
		// a page need two pages; three roads or three trails need one.
		shopManager.charPageRectTransforms = Rects("charPage", shop, 2);
		shopManager.roadPageRectTransforms = Rects("roadPage", shop, 1);
		shopManager.trailPageRectTransforms = Rects("trailPage", shop, 1);
		c.shopManager = shopManager;
		c.warningAnim = Anim("warning", menu);
		c.warningText = Label("warningText", menu);
		c.videoText = Label("videoText", shop);
		c.charMeshes = Blanks<Mesh>("charMesh", 6);
		// The unlock arrays hold one entry per item: six for the characters, matching the six
		// meshes and six buttons below, and three each for roads and for trails.
		c.levelToUnlockChar = new[] { 0, 2, 3, -1, -1, -1 };
		c.videoToUnlockChar = new[] { 0, 5, 10, 3, 0, 0 };
		// At three items a page, indexes 4 and 5 both fall on page 4 / 3 = 5 / 3 = 1, the page set
		// in fb_instagramCharPage.
		c.facebookCharacterIndex = 4;
		c.instagramCharacterIndex = 5;
		c.fb_instagramCharPage = 1;
		c.unlockCharDelay = 2;
		c.levelToUnlockRoad = new[] { 0, 2, -1 };
		c.videoToUnlockRoad = new[] { 0, 5, 3 };
		c.levelToUnlockTrail = new[] { 0, 3, -1 };
		c.videoToUnlockTrail = new[] { 0, 5, 3 };
		c.trailMaterial = new Material();
		// Three 64 x 8 textures named trail0 to trail2. Screen prints the name of whichever
		// texture trailMaterial holds, and the material starts with none set here.
		c.trailTextures = Enumerable.Range(0, 3).Select(i => new Texture2D(64, 8, TextureFormat.RGB24, false) { name = "trail" + i }).ToArray();
		c.trailColors = new[] { Color.white, new Color(1, 0.3f, 0.3f, 1), new Color(0.3f, 1, 0.3f, 1) };
		c.selectorRectTransform = Rect("charSelector", shop);
		c.selectorRoadRectTransform = Rect("roadSelector", shop);
		c.selectorTrailRectTransform = Rect("trailSelector", shop);
		c.selectorPageRectTransform = Rect("charPageSelector", shop);
		c.selectorRoadPageRectTransform = Rect("roadPageSelector", shop);
		c.selectorTrailPageRectTransform = Rect("trailPageSelector", shop);
		c.charSelectorAnim = Anim("charSelectorAnim", shop);
		c.roadSelectorAnim = Anim("roadSelectorAnim", shop);
		c.trailSelectorAnim = Anim("trailSelectorAnim", shop);
		// Items fills its four out arrays in step with the buttons, so index i of each array
		// belongs to item i. Each icon then gets its own Animator.
		c.charSelectBtns = Items("Character", shop, 6, out c.lockIconRectTransforms, out c.charIcons, out c.lockAnims, out c.videoCostTexts);
		c.charIconAnims = c.charIcons.Select(icon => icon.gameObject.AddComponent<Animator>()).ToArray();
		c.roadSelectBtns = Items("Road", shop, 3, out c.lockIconRoadRectTransforms, out c.roadIcons, out c.lockRoadAnims, out c.roadVideoCostTexts);
		c.trailSelectBtns = Items("Trail", shop, 3, out c.lockIconTrailRectTransforms, out c.trailIcons, out c.lockTrailAnims, out c.trailVideoCostTexts);
		return this;
	}

	// Prefabs: each scaled by RoadManager to the lane's width and the piece's length; colliders in the piece's own units.
	Road RoadPrefab()
	{
		// Road pieces go on RoadLayer. The solid unit box, centered at (0, -0.5, 0.5), spans z 0
		// to 1 with its top at y 0, so the surface lies at the piece's origin height and stretches
		// one unit forward before scaling.
		GameObject road = Prefab("road");
		road.layer = RoadLayer;
		Box(road, new Vector3(0, -0.5f, 0.5f), Vector3.one, false);
		Road component = road.AddComponent<Road>();
		component.meshFilter = road.AddComponent<MeshFilter>();
		// head sits at local (0, 0, 1), the far end of the unit piece. Transform.position scales
		// it by the piece's z scale, so on a piece of length 20 it lies 20 ahead.
		component.theHeadTransform = Obj("head", road.transform, Vector3.forward).transform;
		return component;
	}

	Wall WallPrefab()
	{
		GameObject wall = Prefab("wall");
		Wall component = wall.AddComponent<Wall>();
		// The trap trigger spans z -7 to -1 and y 0 to 2, in front of the wall. A character
		// entering it makes Wall.OnTriggerEnter raise the wall before the ball reaches it. The
		// dead zone itself covers y 0 to 1.5 and z 0 to 1.
		component.trapTriggerCollider = Box(wall, new Vector3(0, 1, -4), new Vector3(1, 2, 6), true);
		component.theHeadTransform = Obj("head", wall.transform, Vector3.forward).transform;
		component.anim = RisesAndSinks(DeadZone(wall.transform, Vector3.zero, new Vector3(0, 0.75f, 0.5f), new Vector3(1, 1.5f, 1)));
		return component;
	}

	NoJump NoJumpPrefab()
	{
		GameObject noJump = Prefab("noJump");
		noJump.transform.localScale = new Vector3(1, 1, 4);
		NoJump component = noJump.AddComponent<NoJump>();
		component.theHeadTransform = Obj("head", noJump.transform, Vector3.forward).transform;
		// The dead zone spans y 1.2 to 4.0, clear of a ball on the road, whose box tops out at y
		// 1, so only a ball lifted above 1.2 can touch it. Along z it covers -1 to 0 in the
		// piece's own units, behind the origin.
		DeadZone(noJump.transform, Vector3.zero, new Vector3(0, 2.6f, -0.5f), new Vector3(1, 2.8f, 1));
		return component;
	}

	// The key wall spans every lane (Key.SetUp widens it); the two keys lie on the road before it. RoadManager recycles the key,
	// the no-jump zone and the lane changer once the camera is past their own place, so each stands at its far end.
	Key KeyPrefab()
	{
		GameObject keyObj = Prefab("key");
		Key key = keyObj.AddComponent<Key>();
		key.anim = keyObj.AddComponent<Animator>();
		key.wallTransform = DeadZone(keyObj.transform, Vector3.zero, new Vector3(0, 1.5f, -0.5f), new Vector3(1 / 5.468f, 3, 1)).transform;
		// wallCollider is the dead zone's BoxCollider, the first Collider that GetComponent finds
		// on that object.
		key.wallCollider = key.wallTransform.GetComponent<Collider>();
		UnlockKey[] keys = new UnlockKey[2];
		for (int i = 0; i < 2; i++)
		{
			// Each key is a 0.8-unit trigger cube on its own holder, 6 units back from the key's
			// origin.
			GameObject unlockKey = Obj("unlockKey" + i, Obj("keyHolder" + i, keyObj.transform, Vector3.back * 6).transform);
			Box(unlockKey, new Vector3(0, 0.5f, 0), new Vector3(0.8f, 0.8f, 0.8f), true);
			keys[i] = unlockKey.AddComponent<UnlockKey>();
			keys[i].anim = unlockKey.AddComponent<Animator>();
			// This back reference lets UnlockKey.OnTriggerEnter call Unlock on this Key.
			// Instantiate repoints it at the cloned Key.
			keys[i].theKey = key;
		}
		key.key00 = keys[0];
		key.key01 = keys[1];
		key.keyIdleAnims = new[] { Anim("keyIdle0", keys[0].transform), Anim("keyIdle1", keys[1].transform) };
		return key;
	}

	LaneChanger LaneChangerPrefab()
	{
		GameObject laneChangerObj = Prefab("laneChanger");
		laneChangerObj.transform.localScale = new Vector3(1, 1, 10);
		LaneChanger laneChanger = laneChangerObj.AddComponent<LaneChanger>();
		laneChanger.theHeadTransform = Obj("head", laneChangerObj.transform, Vector3.forward).transform;
		GameObject trigger = Obj("laneChangerTrigger", laneChangerObj.transform);
		// A thin trigger, 0.2 deep at local z -0.5 and 2 high, whose LaneChangerTrigger holds this
		// LaneChanger.
		Box(trigger, new Vector3(0, 1, -0.5f), new Vector3(1, 2, 0.2f), true);
		trigger.AddComponent<LaneChangerTrigger>().theLaneChanger = laneChanger;
		// Each call makes a separate dead-zone child with its own Animator, so the two spikes rise
		// and sink independently. Each spike is 0.8 high and 0.05 deep, ending at local z 0.
		Func<Animator> spike = () => RisesAndSinks(DeadZone(laneChangerObj.transform, Vector3.zero, new Vector3(0, 0.4f, -0.05f), new Vector3(1, 0.8f, 0.05f)));
		laneChanger.spikeAnim00 = spike();
		laneChanger.spikeAnim01 = spike();
		return laneChanger;
	}

	// Input from the player: a touch on the screen, a button press, frames run.
	public void Tap(float x, float y) { UnityEngine.Input.QueueTouch(new Vector2(x, y)); }

	public bool Press(string name)
	{
		Button button;
		// Returns false and does nothing for an unknown name, or for a button whose object or any
		// parent is inactive. Otherwise it runs the button's listeners at once and returns true.
		if (!buttons.TryGetValue(name, out button) || !button.gameObject.activeInHierarchy) return false;
		button.onClick.Invoke();
		return true;
	}

	// The game state and the texts on screen.
	public string Screen()
	{
		// The text starts with the bracketed game state, then the names of the buttons active in
		// the hierarchy, separated by spaces.
		StringBuilder screen = new StringBuilder("[" + SceneManager.gameState + "] buttons: ");
		screen.Append(string.Join(" ", buttons.Values.Where(button => button.gameObject.activeInHierarchy).Select(button => button.name)));
		foreach (Text text in texts)
		{
			// Skips hidden and empty texts, and replaces line breaks with " / " so each text stays
			// on one line: "Level 1\nBest" prints as "Level 1 / Best".
			if (text.gameObject.activeInHierarchy && text.text != "") screen.Append("\n  " + text.name + ": " + text.text.Replace("\n", " / "));
		}
		CharacterManager characters = Managers.characterManager;
		screen.Append("\n  looks: ball " + characters.meshFilters[0].mesh.name + ", road " + Managers.roadManager.roadPrefab.meshFilter.mesh.name + ", trail " + characters.trailMaterial.mainTexture.name);
		if (Managers.adsManager.bannerShown) screen.Append("\n  banner ad up; interstitials shown: " + Managers.adsManager.interstitialShownCount);
		if (Application.openedURL != null) screen.Append("\n  browser: " + Application.openedURL);
		// One line per leaderboard id in Social.scores, with its stored value.
		foreach (KeyValuePair<string, long> score in Social.scores) screen.Append("\n  leaderboard " + score.Key + ": " + score.Value);
		return screen.ToString();
	}

	/// <summary>
	/// First throws InvalidOperationException when no label has the name, and returns the earliest
	/// label when several share it.
	/// </summary>
	public Text Text(string name) { return texts.First(text => text.name == name); }

	/// <summary>
	/// Reads the whole file as text and names the asset after the file without .txt, so Level2.txt
	/// gives Level2.
	/// </summary>
	static TextAsset Level(string folder, string name) { return new TextAsset(File.ReadAllText(Path.Combine(folder, name + ".txt"))) { name = name }; }

	static GameObject Obj(string name, Transform parent = null, Vector3 position = default(Vector3))
	{
		GameObject gameObject = new GameObject(name);
		// SetParent with worldPositionStays false, followed by localPosition, makes position
		// relative to the parent. With no parent it is the world position, the origin by default.
		gameObject.transform.SetParent(parent, false);
		gameObject.transform.localPosition = position;
		return gameObject;
	}

	static GameObject Prefab(string name)
	{
		// The root is marked as a prefab, and GameObject.inScene treats children of a marked
		// object as outside the scene too, so GameObject.Find never returns any part of it.
		// Instantiate's copies are not marked.
		GameObject prefab = Obj(name + "Prefab");
		PlayerLoop.MakePrefab(prefab);
		return prefab;
	}

	static BoxCollider Box(GameObject gameObject, Vector3 center, Vector3 size, bool isTrigger)
	{
		BoxCollider box = gameObject.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = isTrigger;
		return box;
	}

	static GameObject DeadZone(Transform parent, Vector3 position, Vector3 center, Vector3 size)
	{
		// A child named deadZone that carries a trigger box and a DeadZone behaviour. Callers that
		// need its collider or transform take them from the returned object.
		GameObject deadZone = Obj("deadZone", parent, position);
		Box(deadZone, center, size, true);
		deadZone.AddComponent<DeadZone>();
		return deadZone;
	}

	// The clips of a wall or a spike: "Appear" and "FastAppear" raise it above the road, "Disappear" and "FastDisappear" sink it.
	static Animator RisesAndSinks(GameObject obstacle)
	{
		Animator anim = obstacle.AddComponent<Animator>();
		// The callback takes the animator as its argument instead of capturing the obstacle.
		// Instantiate's memberwise copy shares this delegate, so this way each clone toggles its
		// own collider. Any trigger whose name does not end in Disappear turns the collider on.
		anim.clips = (animator, trigger) => animator.GetComponent<Collider>().enabled = !trigger.EndsWith("Disappear");
		return anim;
	}

	static Animator Anim(string name, Transform parent) { return Obj(name, parent).AddComponent<Animator>(); }

	static RectTransform Rect(string name, Transform parent) { return Obj(name, parent).AddComponent<RectTransform>(); }

	static RectTransform[] Rects(string name, Transform parent, int count)
	{
		return Enumerable.Range(0, count).Select(i => { RectTransform rect = Rect(name + i, parent); rect.anchoredPosition = new Vector2(i * 1080, 0); return rect; }).ToArray();
	}

	static T[] Blanks<T>(string name, int count) where T : UnityEngine.Object, new()
	{
		// Each blank gets only a name, from name0 upward, and T needs a parameterless constructor.
		return Enumerable.Range(0, count).Select(i => new T { name = name + i }).ToArray();
	}

	Text Label(string name, Transform parent)
	{
		Text text = Obj(name, parent).AddComponent<Text>();
		// Registering the label here is what makes it visible to Screen and Text.
		texts.Add(text);
		return text;
	}

	Button Btn(string name, Transform parent, UnityAction action)
	{
		Button button = Obj(name, parent).AddComponent<Button>();
		// A null action leaves the button with no listener for now. Either way the button is
		// registered under its name, replacing any earlier one.
		if (action != null) button.onClick.AddListener(action);
		buttons[name] = button;
		return button;
	}

	// Shop items: a button each (CharacterManager adds its listener), with its lock icon, icon, lock animation and video cost.
	Button[] Items(string name, Transform shop, int count, out RectTransform[] locks, out Image[] icons, out Animator[] lockAnims, out Text[] costs)
	{
		Button[] items = new Button[count];
		locks = new RectTransform[count];
		icons = new Image[count];
		lockAnims = new Animator[count];
		costs = new Text[count];
		for (int i = 0; i < count; i++)
		{
			items[i] = Btn(name + i, shop, null);
			locks[i] = Rect("lock", items[i].transform);
			// Lock icons sit at x = i % 3 * 300, their column within a page: item 4 gives 4 % 3 *
			// 300 = 300, the second column.
			locks[i].anchoredPosition = new Vector2(i % 3 * 300, 0);
			lockAnims[i] = locks[i].gameObject.AddComponent<Animator>();
			icons[i] = Obj("icon", items[i].transform).AddComponent<Image>();
			costs[i] = Label(name + "Cost" + i, items[i].transform);
		}
		return items;
	}
}
