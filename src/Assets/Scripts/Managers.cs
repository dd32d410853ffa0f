/*
 * Gives static, global access to the scene's manager components for other scripts. Awake looks up
 * each one by GameObject name, so every named object must exist; the camera manager sits on "Main
 * Camera". If Find returns no object, the GetComponent call on it throws. Code that reads these
 * fields needs this Awake to have run first.
 */
using UnityEngine;

public class Managers : MonoBehaviour {
	public static AdsManager adsManager;
	public static GameCenterManager gameCenterManager;
	public static IAPManager iapManager;
	public static SceneManager sceneManager;
	public static SocialManager socialManager;
	public static SoundManager soundManager;
	public static RoadManager roadManager;
	public static CharacterManager characterManager;
	public static CameraManager cameraManager;
	public static ThemeManager themeManager;
	public static LevelManager levelManager;
	
	void Awake(){
		//Find the manager gameobjects and assigns each manager script's component to each manager variable
		adsManager = GameObject.Find ("adsManager").GetComponent <AdsManager>();
		gameCenterManager = GameObject.Find ("gameCenterManager").GetComponent<GameCenterManager>();
		iapManager = GameObject.Find ("iapManager").GetComponent <IAPManager>();
		sceneManager = GameObject.Find ("sceneManager").GetComponent <SceneManager>();
		socialManager = GameObject.Find ("socialManager").GetComponent <SocialManager>();
		soundManager = GameObject.Find ("soundManager").GetComponent <SoundManager>();
		roadManager = GameObject.Find ("roadManager").GetComponent <RoadManager>();
		characterManager = GameObject.Find ("characterManager").GetComponent <CharacterManager>();
		cameraManager = GameObject.Find ("Main Camera").GetComponent <CameraManager>();
		themeManager = GameObject.Find ("themeManager").GetComponent <ThemeManager>();
		levelManager = GameObject.Find ("levelManager").GetComponent <LevelManager>();
	}
}
