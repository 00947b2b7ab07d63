// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad can be had here.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		static readonly HashSet<string> ready = new HashSet<string>();

		/// <summary>
		/// False unless a test's own call has made the placement ready.
		/// </summary>
		public static bool IsReady(string placementId) { return ready.Contains(placementId); }

		/// <summary>
		/// Plays the placement's ad: it finishes only if the placement is ready, else it fails.
		/// </summary>
		public static void Show(string placementId, ShowOptions options)
		{
			options.resultCallback(IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed);
		}

		/// <summary>Stand-in API for tests only: an ad is loaded for the placement.</summary>
		public static void MakeReadyForTest(string placementId) { ready.Add(placementId); }

		/// <summary>Stand-in API for tests only.</summary>
		public static void ResetForTest() { ready.Clear(); }
	}

	/// <summary>
	/// How a shown ad ended.
	/// </summary>
	public enum ShowResult
	{
		Failed,
		Finished
	}

	/// <summary>
	/// What to call when a shown ad ends.
	/// </summary>
	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}
}
