using UnityEngine;

/// <summary>
/// The challenge menu: the challenges it offers, in order, and the one being played.
/// </summary>
public class msChallenge : MonoBehaviour
{
	public static msChallenge self;

	public static ChallengeSettings currentSettings;

	public ChallengeSettings[] challenges;

	public GameObject[] characterPrefabs;

	public GameObject loadScreenPrefab;

	void Awake()
	{
		self = this;
		// Kept across scene loads, so the arena can ask for the next challenge and launch it.
		DontDestroyOnLoad(gameObject);
		globalValues.characterPrefabs = characterPrefabs;
		LoadScreen.LoadScreenPrefab = loadScreenPrefab;
	}

	/// <summary>
	/// Called by a challenge's button. A challenge is open when it is the first, when the one before
	/// it has a star, or when RASettings.UnlockEveryChallenge is set.
	/// </summary>
	public void LaunchChallenge(int ID)
	{
		int index = System.Array.FindIndex(challenges, c => c.ID == ID);
		if (index < 0 || (index > 0 && !RASettings.UnlockEveryChallenge && PlayerPrefs.GetInt("challenge_stars_" + challenges[index - 1].ID, 0) <= 0))
		{
			Debug.Log("Challenge " + ID + " is locked");
			return;
		}
		currentSettings = challenges[index];
		LoadScreen.Show();
		Application.LoadLevel(currentSettings.stageName);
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
