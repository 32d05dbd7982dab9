// Stand-in for the engine's social API and the Google Play Games sign-in service, not the service:
// signing in succeeds unless DR_OFFLINE is 1, and each leaderboard keeps its best score in memory.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate (Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore (long score, string board, Action<bool> callback);
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	/// <summary>The menu names this namespace and uses nothing in it.</summary>
	public class GameCenterPlatform { }
}

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active;
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportScore (long score, string board, Action<bool> callback) { Active.ReportScore (score, board, callback); }
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform ();
		readonly PlayGamesLocalUser user = new PlayGamesLocalUser ();
		/// <summary>The best score reported to each leaderboard.</summary>
		public readonly Dictionary<string, long> scores = new Dictionary<string, long> ();

		public static PlayGamesPlatform Activate ()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return user; } }

		public void ReportScore (long score, string board, Action<bool> callback)
		{
			if (user.authenticated && (!scores.ContainsKey (board) || scores[board] < score)) scores[board] = score;
			callback (user.authenticated);
		}

		public void ShowLeaderboardUI (string board) { Console.WriteLine ("Leaderboard " + board + ": " + scores[board]); }
	}

	public class PlayGamesLocalUser : ILocalUser
	{
		public bool authenticated { get; internal set; }

		public void Authenticate (Action<bool> callback)
		{
			authenticated = Environment.GetEnvironmentVariable ("DR_OFFLINE") != "1";
			callback (authenticated);
		}
	}
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	/// <summary>The menu names this namespace and uses nothing in it.</summary>
	public interface ISavedGameClient { }
}
