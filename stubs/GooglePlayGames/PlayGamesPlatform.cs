// Stand-in for Google Play Games' PlayGamesPlatform: it hands on to the Social stand-in; no Google service is reached.
using System;
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Instance { get; private set; }

		public static void Activate() { Instance = new PlayGamesPlatform(); }

		public void LoadScores(string leaderboardID, Action<long> callback) { Social.LoadScores(leaderboardID, callback); }
		public void ShowLeaderboardUI(string leaderboardID) { }
	}
}
