/*
 * Handles leaderboard access through Google Play Games, which Awake activates as Unity's Social
 * backend. ShowGameCenter acts only in the GameOver or Menu state. It plays a click, then either
 * signs the user in or, if already signed in, reports the saved CurrentLevel as the score and
 * opens the leaderboard. After a successful sign-in, ProcessAuthentication runs the same
 * report-and-show steps, so one tap both signs in and shows the board.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class GameCenterManager : MonoBehaviour {
	public static string leaderboardID = "YOUR_LEADERBOARD_ID";
	
	void Awake(){
		PlayGamesPlatform.Activate();
	}

	public void AuthenticateUser(){
		if(!Social.localUser.authenticated){
			Social.localUser.Authenticate((bool success) => {
				ProcessAuthentication (success);
			});
		}
	}

	public void ShowGameCenter(){
		if(SceneManager.gameState == "GameOver" || SceneManager.gameState == "Menu"){
			Managers.soundManager.PlayClickSound();
			
			if(!Social.localUser.authenticated){
				AuthenticateUser();
			}
			else{
				Social.ReportScore (PlayerPrefs.GetInt ("CurrentLevel"), leaderboardID, null);
				PlayGamesPlatform.Instance.LoadScores(leaderboardID, null);
				
				Social.LoadScores(leaderboardID, null);
				PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardID);
				
				Social.ShowLeaderboardUI();
			}
		}
	}
	
	void ProcessAuthentication (bool success) {
		if (success) {
			Social.ReportScore (PlayerPrefs.GetInt ("CurrentLevel"), leaderboardID, null);
			PlayGamesPlatform.Instance.LoadScores(leaderboardID, null);
			
			Social.LoadScores(leaderboardID, null);
			PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardID);
			
			Social.ShowLeaderboardUI();
		}
	}
	
	void ProcessAchievement (IAchievement[] achievements) {
	}
	
	public void ReportAchievements(){
	}
	
	void LoadScoreCallback (bool result) {
		if (result) {
		}
	}
}
