using UnityEngine;

/// <summary>
/// The challenge menu: the challenges it offers, in order, and the one being played.
/// </summary>
public class msChallenge : MonoBehaviour
{
	public static msChallenge self;

	public static ChallengeSettings currentSettings;

	public ChallengeSettings[] challenges;

	void Awake()
	{
		self = this;
	}

	/// <summary>
	/// The ID of the challenge after the current one, or -1 after the last.
	/// </summary>
	public int getNextChallengeID()
	{
		for (int i = 0; i < challenges.Length - 1; i++)
		{
			if (challenges[i].ID == currentSettings.ID)
			{
				return challenges[i + 1].ID;
			}
		}
		return -1;
	}
}
