// Stand-in for Unity's Social API and for Google Play Games (GooglePlayGames), a sign-in service
// that can't be had here: one local platform that keeps achievements and scores in memory and
// prints what it is told.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
		public static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		public static readonly ILocalUser localUser = new LocalUser();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			achievements[achievementID] = progress;
			Debug.Log("achievement " + achievementID + " " + progress);
			callback(true);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			scores[board] = score;
			Debug.Log("score " + score + " on " + board);
			callback(true);
		}

		public static void ShowLeaderboardUI()
		{
			foreach (KeyValuePair<string, long> score in scores)
			{
				Debug.Log("leaderboard " + score.Key + ": " + score.Value);
			}
		}

		class LocalUser : ILocalUser
		{
			public void Authenticate(Action<bool> callback)
			{
				Debug.Log("signed in");
				callback(true);
			}
		}
	}
}

namespace GooglePlayGames
{
	using UnityEngine;

	public class PlayGamesPlatform
	{
		public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();

		public static void Activate()
		{
			Debug.Log("Play Games activated");
		}

		/// <summary>
		/// Adds the steps to what the achievement already holds.
		/// </summary>
		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			Social.achievements.TryGetValue(achievementID, out double done);
			Social.ReportProgress(achievementID, done + steps, callback);
		}

		public void ShowLeaderboardUI(string board)
		{
			Social.scores.TryGetValue(board, out long score);
			Debug.Log("leaderboard " + board + ": " + score);
		}
	}
}
