// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad can be had here.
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

		/// <summary>Stand-in API for tests only: an ad is loaded for the placement.</summary>
		public static void MakeReadyForTest(string placementId) { ready.Add(placementId); }

		/// <summary>Stand-in API for tests only.</summary>
		public static void ResetForTest() { ready.Clear(); }
	}
}
