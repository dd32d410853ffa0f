// Stand-ins for Unity's Social API (the local user signs in; ReportScore keeps the score a leaderboard got; LoadScores answers it;
// ShowLeaderboardUI shows nothing) and for AndroidJavaClass (keeps the class and the static calls made; no Android here).
using System;
using System.Collections.Generic;

namespace UnityEngine.SocialPlatforms
{
	public interface IAchievement { }

	public class LocalUser
	{
		public bool authenticated;

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			if (callback != null) callback(true);
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static SocialPlatforms.LocalUser localUser = new SocialPlatforms.LocalUser();
		public static Dictionary<string, long> scores = new Dictionary<string, long>();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			scores[board] = score;
			if (callback != null) callback(true);
		}

		public static void LoadScores(string leaderboardID, Action<long> callback)
		{
			long score;
			scores.TryGetValue(leaderboardID, out score);
			if (callback != null) callback(score);
		}

		public static void ShowLeaderboardUI() { }
	}

	public class AndroidJavaClass : IDisposable
	{
		public static List<string> staticCalls = new List<string>();
		public string className;

		public AndroidJavaClass(string className) { this.className = className; }
		public void CallStatic(string methodName, params object[] args) { staticCalls.Add(className + "." + methodName); }
		public void Dispose() { }
	}
}
