// Stand-in for the engine's social API (UnityEngine.Social, UnityEngine.SocialPlatforms) and for
// Google Play Games (GooglePlayGames.PlayGamesPlatform): nobody is signed in and a sign-in is
// refused, unless a test's own call accepts it. Signed in, the local user's best (highest) score
// is kept per board, the user being the one player of each board reported to.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public enum UserScope { Global }

	public interface IScore
	{
		int rank { get; }
		long value { get; }
	}

	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ILeaderboard
	{
		string id { get; set; }
		UserScope userScope { get; set; }
		uint maxRange { get; }
		IScore localUserScore { get; }
		void LoadScores(Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		internal class LocalUser : ILocalUser
		{
			public bool accepts;
			public bool authenticated { get; set; }

			/// <summary>Answers at once: refused unless a test accepted the sign-in.</summary>
			public void Authenticate(Action<bool> callback)
			{
				authenticated = accepts;
				callback(authenticated);
			}
		}

		class Score : IScore
		{
			public int rank { get; set; }
			public long value { get; set; }
		}

		internal class Leaderboard : ILeaderboard
		{
			public string id { get; set; }
			public UserScope userScope { get; set; }
			public uint maxRange { get; private set; }
			public IScore localUserScore { get; private set; }

			/// <summary>
			/// Ranks the board's players, those who reported to it: here the local user alone.
			/// </summary>
			public void LoadScores(Action<bool> callback)
			{
				if (!user.authenticated || !boards.TryGetValue(id ?? "", out long best))
				{
					callback(false);
					return;
				}
				localUserScore = new Score { rank = 1, value = best };
				maxRange = 1;
				callback(true);
			}
		}

		static readonly LocalUser user = new LocalUser();
		static readonly Dictionary<string, long> boards = new Dictionary<string, long>();

		public static ILocalUser localUser { get { return user; } }

		/// <summary>Stand-in API for tests only: the next sign-in is accepted.</summary>
		public static void AcceptSignInForTest() { user.accepts = true; }

		/// <summary>Stand-in API for tests only: signed out, sign-ins refused, no scores kept.</summary>
		public static void ResetForTest()
		{
			user.accepts = false;
			user.authenticated = false;
			boards.Clear();
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (user.authenticated) boards[board ?? ""] = boards.TryGetValue(board ?? "", out long best) ? Math.Max(best, score) : score;
			callback(user.authenticated);
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static readonly PlayGamesPlatform instance = new PlayGamesPlatform();

		public static PlayGamesPlatform Instance { get { return instance; } }

		public static PlayGamesPlatform Activate() { return instance; }

		public bool IsAuthenticated() { return UnityEngine.Social.localUser.authenticated; }

		public ILeaderboard CreateLeaderboard() { return new UnityEngine.Social.Leaderboard(); }
	}
}
