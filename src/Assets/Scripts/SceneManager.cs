using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

#if UNITY_IOS
using UnityEngine.iOS;
#endif

public class SceneManager : MonoBehaviour
{
	public static string appStoreLink = "market://details?id=com.daldato.blockpuzzle";

	public static string gameState;

	public static int score;
	public static int hiScore;
	public static int session;
	public static int sessionSinceLastAds;
	public static float timeSinceLastAds;

	public static bool leftApp;
	public static bool wentToFBPage;
	public static bool wentToInstagramPage;
	public static bool settingIsOpen;
	public static bool telbetorSquareShown;
	public static bool shopShown;

	public static int lastVideoBtnShownSession;
	// UI

	public Animator menuCanvasAnim;
	public Animator sceneCanvasAnim;
	public Animator gameOverCanvasAnim;
	public Animator instructionAnim;

	public Text sceneScoreText;
	public Text gameOverScoreText;
	public Text newBestText;
	public Text btnReplayText;

	public GameObject[] menuObjs;
	
	public float scoreMult;

	// this is for holding char to split version result
	private char[]  splitChar = {'.'};

	// setting panel
	public Animator settingAnim;

	// revive

	public static bool revived;

	public GameObject btnVideoAdsOutsideObj;

	// shop
	public Animator shopAnim;

	// menu
	public Animator settingMenuAnim;

	public Animator revivePanelAnim;

	// shop
	public ShopManager shopManager;

	private float timer;
	private float timeSinceFBPressed;

	public static SceneManager Instance;

	//+------------------------+
	//| Unity INHERITED FUNCTIONS  |
	//+------------------------+

	void Awake()
	{
		Application.targetFrameRate = 60;

		gameState = "Menu";
		leftApp = false;
		wentToFBPage = false;
		wentToInstagramPage = false;
		hiScore = PlayerPrefs.GetInt("HiScore");

		session = 0;
	}	
	
	// Update is called once per frame
	void Update ()
	{	
		timeSinceLastAds += Time.deltaTime;
						
		if (gameState == "Scene")
		{
			
		}
	}

	public void Start()
	{
		Instance = this;
	}

	#region public Fucntion

	public void Init(int _score)
	{
		// init local data
		score = _score;
		gameOverScoreText.text = sceneScoreText.text = score.ToString();

		session ++;
		sessionSinceLastAds ++;
		PlayerPrefs.SetInt("Session", session);

		leftApp = false;

		// restore text
		Managers.iapManager.restoreText.text = string.Empty;

		// prepare data
		Managers.levelManager.ReadLevelInfo();

		// init scene data
		
		// change themes to the 2nd theme at the second play 
		if (session > 1)
		{
			Managers.themeManager.ChangeTheme(Managers.themeManager.themeToTest);

		}
		else
		Managers.themeManager.ChangeTheme(0);

		Managers.characterManager.Init();

		Managers.roadManager.Init();

		Managers.cameraManager.Init();


	}

	// Play and Replay buttons
	public void Play()
	{
		gameState = "Scene";
		CleanMenu();

		if (menuCanvasAnim.gameObject.activeSelf)
			HidePanel(menuCanvasAnim);
		if (gameOverCanvasAnim.gameObject.activeSelf)
			HidePanel(gameOverCanvasAnim);

		StartCoroutine(MakeSureGUIDisplayed());
		Init(0);
	}

	public void UpdateScore()
	{	
		score = Mathf.CeilToInt((Managers.characterManager.rigidBodies[0].transform.position.z - Managers.characterManager.startPosTransform.position.z) * scoreMult);
		gameOverScoreText.text = sceneScoreText.text = score.ToString();
		Managers.levelManager.CalculateProgressBar();
	}
	#endregion
	
	#region private Functions

	void CleanMenu()
	{
		for (int i = 0; i < menuObjs.Length; i++)
		{
			Destroy(menuObjs[i]);
		}
	}

	IEnumerator MakeSureGUIDisplayed()
	{
		yield return new WaitForSeconds(0.486f);

		if (!sceneCanvasAnim.gameObject.activeSelf)
		{
			sceneCanvasAnim.gameObject.SetActive(true);
			sceneCanvasAnim.SetTrigger("Show");
			if (!CharacterManager.isReady)
			{
				instructionAnim.SetTrigger("Appear");
			}
			else
			{
				instructionAnim.SetTrigger("Disappear");
			}
		}
	}
	public void LoadGameOverFast()
	{
		if (gameState == "Scene")
		{
			gameState = "GameOver";
			StartCoroutine(LoadGameOverDelay(0.168f));
		}
	}

	public void LoadGameOver()
	{
		if (gameState == "Scene")
		{
			gameState = "GameOver";
			StartCoroutine(LoadGameOverDelay(0.68f));
		}
	}

	IEnumerator LoadGameOverDelay(float delay)
	{
		yield return new WaitForSeconds(delay);

		// prepare data
		if (score > hiScore)
		{
			hiScore = score;
			PlayerPrefs.SetInt("HiScore", hiScore);

			UpdateHiScore(true);
		}
		else
		{
			UpdateHiScore(false);
		}

		// Game Over Panel
		HidePanel(sceneCanvasAnim);
		ShowPanel(gameOverCanvasAnim);
		Managers.characterManager.warningAnim.SetTrigger("Hide");

		if (LevelManager.finished)
		{
			Managers.levelManager.progressModuleGameOver.SetActive(false);
			gameOverScoreText.gameObject.SetActive(true);
			

		}
		else
		{
			Managers.levelManager.progressModuleGameOver.SetActive(true);
			gameOverScoreText.gameObject.SetActive(false);
		}



		
		settingIsOpen = false;
		settingAnim.SetTrigger("Hide");


		if (!Managers.adsManager.HasIncentivizedAds())
		{	
			Managers.adsManager.FetchIncentivizedAd();					
		}

		if (PlayerPrefs.GetInt("RemoveAds") == 0)
		{
			// banner ads
			Managers.adsManager.ShowBanner();

			// dice to show btn Play ads
			if (!Managers.adsManager.HasInterstitialAds())
			{	
				Managers.adsManager.FetchInterstitialAd();					
			}

			btnVideoAdsOutsideObj.SetActive(false);
			lastVideoBtnShownSession ++;

			if (Managers.adsManager.HasInterstitialAds())
			{
				Managers.adsManager.ShowInterstitialAds();
			}
			else if (Managers.adsManager.IsIncentivizedReady() && lastVideoBtnShownSession >= 4)
			{
				btnVideoAdsOutsideObj.SetActive(true);
				lastVideoBtnShownSession = 0;
			}
		}		
	}
	
	void UpdateHiScore(bool newBest)
	{
		if (LevelManager.finished)
		{
			gameOverScoreText.text = "LEVEL " + (LevelManager.currentLevel - 1 ).ToString();
			newBestText.text = "COMPLETED";
			btnReplayText.text = "NEXT LEVEL";
			
		}
		else
		{
			gameOverScoreText.text = "LEVEL " + (LevelManager.currentLevel).ToString() ;
			newBestText.text = CharacterManager.completedPercentage.ToString() + " %";
			btnReplayText.text = "TRY AGAIN";
		}
	}
	
	void ShowPanel(Animator panelAnim)
	{		
		panelAnim.gameObject.SetActive(true);
		panelAnim.SetTrigger("Show");
	}
	
	void HidePanel(Animator panelAnim)
	{
		panelAnim.SetTrigger("Hide");
		StartCoroutine(HideObjDelay(panelAnim.gameObject, 0.25f));
	}

	IEnumerator HideObjDelay(GameObject obj, float delay)
	{
		yield return new WaitForSeconds(delay);
		obj.SetActive(false);
	}


	IEnumerator OpenFacebookWeb()
	{
		yield return new WaitForSeconds(3f);
		if (!leftApp)
		{
			Application.OpenURL("https://www.facebook.com/telbetorgames?fref=ts");
		}
	}
	#endregion

	#region public Function

	public void FollowFacebook()
	{
		wentToFBPage = true;
		StartCoroutine(OpenFacebookWeb());
		Managers.characterManager.UnlockFacebookCharacter();
	}

	public void FollowInstagram()
	{
		wentToInstagramPage = true;
		Application.OpenURL("https://www.instagram.com/telbetorgames/");
		Managers.characterManager.UnlockInstagramCharacter();
	}

	public void HideReward()
	{
	}


	#endregion
}
