// Stand-in for the GameKit plug-in's types (GK_*), for the iOS leaderboard path that nothing calls
// here: types only.
public enum GK_TimeSpan { ALL_TIME }

public enum GK_CollectionType { GLOBAL }

public class GK_Score
{
	public int Rank { get; set; }
}

public class GK_LeaderboardInfo
{
	public int MaxRange { get; set; }
}

public class GK_Leaderboard
{
	public GK_LeaderboardInfo Info { get; set; }

	public GK_Score GetCurrentPlayerScore(GK_TimeSpan timeSpan, GK_CollectionType collection) { return null; }
}

public class GK_LeaderboardResult
{
	public GK_Leaderboard Leaderboard { get; set; }
	public bool IsSucceeded { get; set; }
	public bool IsFailed { get; set; }
}
