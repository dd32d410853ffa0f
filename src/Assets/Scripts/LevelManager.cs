/*
 * Loads each level's settings and tracks progress between levels. Awake works out per-level
 * increments from the start and end difficulty values, then restores the saved level and attempt
 * count. ReadLevelInfo picks a level text file and parses obstacle weights, lane count, length and
 * rates into RoadManager statics. Missing values fall back to formulas based on the level number,
 * and mercy mode applies after repeated attempts. FinishLevel advances and saves the level, then
 * loads the game-over screen after a delay. CalculateProgressBar sizes both progress bars from the
 * score.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using System.Globalization;
using System;

public class LevelManager : MonoBehaviour {
	/// <summary>
	/// These are obstacle type codes for RoadManager.obstacleTypeList, where each type appears once
	/// per unit of its weight.
	/// </summary>
	const int GAP = 1;
	const int WALL = 2;
	const int MOVING_WALL = 3;
	const int KEY = 4;
	const int NOJUMP = 5;
	const int LANECHANGER = 6;
	public static int currentLevel;
	public static string[] levelInfoStrings;
	public static float distanceToFinishLevel;
	public static bool finished;
	public static float roadLengthIncrement;
	public static float maxObstacleDistanceIncrement;
	public static float changeLaneRateIncrement;
	public static float doubleObstacleRateIncrement;
	public static int attempt;
	
	/// <summary>
	/// Every newline character is a separator, so CRLF files produce blank entries between lines;
	/// these match no parameter name.
	/// </summary>
	char[] splitChar = System.Environment.NewLine.ToCharArray();
	public TextAsset[] levelInfo;
	
	public float timeToLoadGameOver;

	public Animator finishTextAnim;

	public Text menuLevelStatusText;
	public int levelToTest;
	public GameObject progressModule, progressModuleGameOver;
	public RectTransform progressBarRectTransform, progressBarRectTransformGameOver;
	public float zeroProgressWidth, finishProgressWidth;
	public Text currentLevelText, nextLevelText, currentLevelTextGameOver, nextLevelTextGameOver;

	public int levelToStartMercyMode, attemptToStartMercyMode, secondAttemptToStartMercyMode;
	public float mercyObstacleDistance, mercyDoubleObstacleRate;

	public float startRoadLength, endRoadLength;
	public float startMaxObstacleDistance, endMaxObstacleDistance;
	public float startMinObstacleDistance, endMinObstacleDistance;
	public float startChangeLaneRate, endChangeLaneRate;
	public float startDoubleObstacleRate, endDoubleObstacleRate;
	public float levelToMaximizeDifficulty;
	public float additionalDoubleObstacleRate;

	public int levelToStartEndless;
	public TextAsset levelInfoOdd, levelInfoEven;

	void Awake(){
		// This is the step per level from the start value to the end value: a length from 100 to
		// 300 over 10 levels gives 20 per level.
		roadLengthIncrement = (endRoadLength - startRoadLength)/(levelToMaximizeDifficulty);
		maxObstacleDistanceIncrement = (endMaxObstacleDistance - startMaxObstacleDistance)/(levelToMaximizeDifficulty);
		changeLaneRateIncrement = (endChangeLaneRate - startChangeLaneRate)/(levelToMaximizeDifficulty);
		doubleObstacleRateIncrement = (endDoubleObstacleRate - startDoubleObstacleRate)/(levelToMaximizeDifficulty);
		
		currentLevel = PlayerPrefs.GetInt ("CurrentLevel");
		attempt = PlayerPrefs.GetInt ("Attempt");

		// A level of 0 means nothing is saved yet, since 0 is GetInt's default, so play starts at
		// level 1 and the menu shows no level text.
		if(currentLevel == 0){
			currentLevel = 1;

			PlayerPrefs.SetInt ("CurrentLevel", 1);

			menuLevelStatusText.text = string.Empty;
		}
		else{
			menuLevelStatusText.text = "LEVEL " + currentLevel.ToString();
		}
	}

	public void CalculateProgressBar(){
		// The width runs from zeroProgressWidth to finishProgressWidth as score/distance goes from
		// 0 to 1. For example, widths 20 and 220 at half the distance give 120. The height stays
		// at zeroProgressWidth.
		progressBarRectTransform.sizeDelta = Vector2.right * (zeroProgressWidth + Mathf.Clamp (SceneManager.score/distanceToFinishLevel, 0, 1) * (finishProgressWidth - zeroProgressWidth)) + Vector2.up * zeroProgressWidth;
		progressBarRectTransformGameOver.sizeDelta = Vector2.right * (zeroProgressWidth + Mathf.Clamp (SceneManager.score/distanceToFinishLevel, 0, 1) * (finishProgressWidth - zeroProgressWidth)) + Vector2.up * zeroProgressWidth;
	}

	public void ReadLevelInfo(){

		// A negative levelToTest plays the saved level and shows the progress bars; any other
		// value forces that level and saves it.
		if(levelToTest < 0){
			progressModule.SetActive (true);
			progressBarRectTransform.sizeDelta = zeroProgressWidth * Vector2.one;
			
			progressModuleGameOver.SetActive (true);
			progressBarRectTransformGameOver.sizeDelta = zeroProgressWidth * Vector2.one;


			currentLevel = PlayerPrefs.GetInt ("CurrentLevel");

			if(currentLevel == 0){
				currentLevel = 1;
				
				PlayerPrefs.SetInt ("CurrentLevel", 1);
			}
		}
		else{
			currentLevel = levelToTest;

			PlayerPrefs.SetInt ("CurrentLevel", currentLevel);
		}

		currentLevelText.text = currentLevelTextGameOver.text = currentLevel.ToString();
		nextLevelText.text = nextLevelTextGameOver.text = (currentLevel + 1).ToString();

		finished = false;

		// Levels up to levelToStartEndless use their own file, indexed by level number, so
		// levelInfo needs an entry at each of those indices; later levels alternate between the
		// odd and even files.
		if(currentLevel <= levelToStartEndless){
			levelInfoStrings = levelInfo[currentLevel].text.Split (splitChar, System.StringSplitOptions.None);
		}
		else{
			if(currentLevel % 2 == 1){
				levelInfoStrings = levelInfoOdd.text.Split (splitChar, System.StringSplitOptions.None);
			}
			else{
				levelInfoStrings = levelInfoEven.text.Split (splitChar, System.StringSplitOptions.None);
			}
		}
		
		// A missing parameter returns -999, so its loop below adds nothing.
		RoadManager.gapMult = GetParamInt ("GAP", levelInfoStrings);
		RoadManager.wallMult = GetParamInt("STATIC WALL", levelInfoStrings);
		RoadManager.movingWallMult = GetParamInt ("MOVING WALL", levelInfoStrings);
		RoadManager.keyMult = GetParamInt ("KEY", levelInfoStrings);
		RoadManager.noJumpMult = GetParamInt ("NO JUMP", levelInfoStrings);
		RoadManager.laneChangerMult = GetParamInt ("LANE CHANGER", levelInfoStrings);
		
		// The list is cleared so weights from the previous level do not carry over. For example,
		// GAP 2 and KEY 1 give [1, 1, 4].
		RoadManager.obstacleTypeList.Clear ();
		
		for(int i = 0; i < RoadManager.gapMult; i ++){
			RoadManager.obstacleTypeList.Add (GAP);
		}
		
		for(int i = 0; i < RoadManager.wallMult; i ++){
			RoadManager.obstacleTypeList.Add (WALL);
		}
		
		for(int i = 0; i < RoadManager.movingWallMult; i ++){
			RoadManager.obstacleTypeList.Add (MOVING_WALL);
		}
		
		for(int i = 0; i < RoadManager.keyMult; i ++){
			RoadManager.obstacleTypeList.Add (KEY);
		}
		
		for(int i = 0; i < RoadManager.noJumpMult; i ++){
			RoadManager.obstacleTypeList.Add (NOJUMP);
		}
		
		for(int i = 0; i < RoadManager.laneChangerMult; i ++){
			RoadManager.obstacleTypeList.Add (LANECHANGER);
		}
		
		RoadManager.laneCount = GetParamInt ("LANE COUNT", levelInfoStrings);
		PlayerPrefs.SetInt ("LaneCount", RoadManager.laneCount);

		distanceToFinishLevel = GetParamFloat ("LENGTH", levelInfoStrings);
		// A negative LENGTH, including -999 for a missing line, grows with the level, capped at
		// endRoadLength. For example, start 100 with increment 20 gives 160 at level 4.
		if(distanceToFinishLevel < 0){
			distanceToFinishLevel = Mathf.Min (endRoadLength, startRoadLength + roadLengthIncrement * (currentLevel - 1));
		}
		
		// Levels of 0 or below use fixed blends weighted toward the end values instead of the
		// level formulas.
		if(currentLevel > 0){
			// Mathf.Lerp clamps the fraction at 1, so these distances stop changing from level
			// levelToMaximizeDifficulty on; level 5 of 10 gives the midpoint.
			RoadManager.maxObstacleDistance = Mathf.Lerp (startMaxObstacleDistance, endMaxObstacleDistance, currentLevel/levelToMaximizeDifficulty);
			RoadManager.minObstacleDistance = Mathf.Lerp (startMinObstacleDistance, endMinObstacleDistance, currentLevel/levelToMaximizeDifficulty);
			
			RoadManager.changeLaneRate = Mathf.Min (endChangeLaneRate, startChangeLaneRate + changeLaneRateIncrement * (currentLevel - 1));
			
			// A negative or missing rate uses the level formula. A rate above 1 uses the formula
			// plus additionalDoubleObstacleRate. Values from 0 to 1 are used as given.
			RoadManager.doubleObstacleRate = GetParamFloat ("DOUBLE OBSTACLE RATE", levelInfoStrings);
			if(RoadManager.doubleObstacleRate < 0){
				RoadManager.doubleObstacleRate = Mathf.Min (endDoubleObstacleRate, startDoubleObstacleRate + doubleObstacleRateIncrement * (currentLevel - 1));
			}
			else if(RoadManager.doubleObstacleRate > 1){
				RoadManager.doubleObstacleRate = Mathf.Min (endDoubleObstacleRate, startDoubleObstacleRate + doubleObstacleRateIncrement * (currentLevel - 1)) + additionalDoubleObstacleRate;
			}
		}
		else{
			// For example, start 10 and end 30 give (90 + 10) / 4 = 25.
			RoadManager.maxObstacleDistance = (endMaxObstacleDistance * 3 + startMaxObstacleDistance) * 1f/4;
			
			RoadManager.changeLaneRate = (endChangeLaneRate * 2 + startChangeLaneRate) * .33f;
			
			RoadManager.doubleObstacleRate = (endDoubleObstacleRate * 3 + startDoubleObstacleRate) * 1f/4;
		}
		
		//Mercy Mode
		if(currentLevel >= levelToStartMercyMode && attempt >= attemptToStartMercyMode){
			// This runs after the rates are set, so its adjustments apply on top of them.
			ReduceDifficulty();
		}
	}

	/// <summary>
	/// Widens the maximum obstacle spacing and lowers the double-obstacle rate. It then stores a
	/// reduced attempt count: with thresholds 5 and 3 it stores 2, so 3 more increments bring it
	/// back to 5.
	/// </summary>
	void ReduceDifficulty(){
		RoadManager.maxObstacleDistance += mercyObstacleDistance;
		RoadManager.doubleObstacleRate -= mercyDoubleObstacleRate;

		attempt = attemptToStartMercyMode - secondAttemptToStartMercyMode;
		PlayerPrefs.SetInt ("Attempt", attempt);
	}
	
	/// <summary>
	/// Uses the first line that contains the name as a substring. The name is replaced with
	/// digit-free text so its own characters are not matched, then the first signed integer is
	/// parsed; "KEY: 3" gives 3. Returns -999 when no line matches. A matching line without digits
	/// makes int.Parse throw.
	/// </summary>
	public int GetParamInt(string paramName, string[] content){
		for(int i = 0; i < content.Length; i++){
			if(content[i].Contains (paramName)){
				string paramLine = content[i];
				
				int theParam = int.Parse (Regex.Match (paramLine.Replace (paramName, "Replaced"), @"[-+]?\d+").Value, CultureInfo.InvariantCulture);
				
				return theParam;
			}
		}
		
		return -999;
	}

	/// <summary>
	/// Uses the same lookup for decimals such as 0.35 or .5. A value of 999 or more is skipped and
	/// the search moves on to later lines, falling back to -999.
	/// </summary>
	public float GetParamFloat(string paramName, string[] content){
		for(int i = 0; i < content.Length; i++){
			if(content[i].Contains (paramName)){
				string paramLine = content[i];
				
				float theParam = (float)double.Parse (Regex.Match (paramLine.Replace (paramName, "Replaced"), @"[-+]?\d*\.?\d+").Value, NumberStyles.Float, CultureInfo.InvariantCulture);
				
				if(theParam < 999){
					return theParam;
				}
			}
		}

		return -999;
	}

	/// <summary>
	/// Sets finished first so the Destination trigger cannot finish again. It saves the next level
	/// and a zero attempt count, then waits timeToLoadGameOver seconds of scaled time before
	/// loading the game-over screen.
	/// </summary>
	public void FinishLevel(){
		finished = true;

		currentLevel ++;
		PlayerPrefs.SetInt ("CurrentLevel", currentLevel);

		attempt = 0;
		PlayerPrefs.SetInt ("Attempt", attempt);

		finishTextAnim.SetTrigger ("Success");
		Managers.characterManager.CheckUnlockableCharacters ();

		StartCoroutine (LoadGameOverDelay ());
	}

	IEnumerator LoadGameOverDelay(){
		yield return new WaitForSeconds (timeToLoadGameOver);

		Managers.sceneManager.LoadGameOver ();
	}
}
