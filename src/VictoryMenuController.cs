using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

/// <summary>
/// The arena's popups: the end of a challenge, the survival result, the continue offer and the
/// leaderboard rank.
/// </summary>
public class VictoryMenuController : MonoBehaviour
{
	public static VictoryMenuController self;

	public bool AdWatched;

	public GameObject endPopup;
	public GameObject victoryTitle;
	public GameObject defeatTitle;
	public Text timeText;
	public GameObject[] starImages;
	public GameObject newBestMark;
	public Text destroyedText;

	public GameObject survivalPopup;
	public Text survivalScoreText;
	public Text survivalTimeText;

	public GameObject saveMePopup;
	public GameObject RankLoading;
	public GameObject RankLogin;
	public GameObject RankFailed;
	public Text rankText;

	void Awake()
	{
		self = this;
	}

	public void showEndPopup(float time, bool victory, int stars, bool beatenHS, int destroyedObjs)
	{
		endPopup.SetActive(true);
		victoryTitle.SetActive(victory);
		defeatTitle.SetActive(!victory);
		timeText.text = ChallengeManager2.self.getStringTime(time);
		for (int i = 0; i < starImages.Length; i++)
		{
			starImages[i].SetActive(i < stars);
		}
		newBestMark.SetActive(beatenHS);
		destroyedText.text = destroyedObjs.ToString();
		// Only a win goes to the leaderboard, so a loss has no rank to wait for.
		if (!victory)
		{
			RankLoading.SetActive(false);
		}
	}

	public void showSurvivalPopup(int score, float time, int destroyedObjs)
	{
		survivalPopup.SetActive(true);
		survivalScoreText.text = score.ToString();
		survivalTimeText.text = ChallengeManager2.self.getStringTime(time);
	}

	public void showRanking(int rank, int maxRange)
	{
		RankLoading.SetActive(false);
		rankText.text = rank + " / " + maxRange;
		rankText.gameObject.SetActive(true);
	}

	/// <summary>
	/// The continue offer's decline button: the popup closes and the challenge ends as it would
	/// have.
	/// </summary>
	public void declineSaveMe()
	{
		saveMePopup.SetActive(false);
	}

	/// <summary>
	/// The continue offer's accept button: the rewarded ad plays, and the challenge goes on once it
	/// has finished.
	/// </summary>
	public void acceptSaveMe()
	{
		ShowOptions options = new ShowOptions();
		options.resultCallback = onSaveMeAdResult;
		Advertisement.Show("rewardedVideo", options);
	}

	/// <summary>
	/// A finished ad is the one continue of the match: after time up the time limit starts afresh,
	/// the run's time so far kept in firstTimeTry; after the last fall one more life pays for that
	/// fall. The end banner goes and the stopwatch runs again. Any other result leaves the offer up.
	/// </summary>
	void onSaveMeAdResult(ShowResult result)
	{
		if (result != ShowResult.Finished)
		{
			return;
		}
		AdWatched = true;
		ChallengeManager2 challenge = ChallengeManager2.self;
		if (challenge.IsTimeUp())
		{
			challenge.firstTimeTry += challenge.stopwatch.activeTime;
			challenge.stopwatch.activeTime = 0f;
		}
		else
		{
			globalValues.WarriorLives[0]++;
		}
		MatchStopCanvas banners = MatchStopCanvas.self;
		banners.GetComponent<Canvas>().enabled = false;
		foreach (GameObject banner in new[] { banners.EndFail, banners.EndClear, banners.EndKnockout, banners.EndTimeUp })
		{
			if (banner)
			{
				banner.SetActive(false);
			}
		}
		challenge.stopwatch.Play();
		saveMePopup.SetActive(false);
	}
}
