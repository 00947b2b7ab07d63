using UnityEngine;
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

	public void showSurvivalPopup(int a, float time, int destroyedObjs)
	{
		survivalPopup.SetActive(true);
		survivalScoreText.text = a.ToString();
		survivalTimeText.text = ChallengeManager2.self.getStringTime(time);
	}

	public void showRanking(int rank, int maxRange)
	{
		RankLoading.SetActive(false);
		rankText.text = rank + " / " + maxRange;
		rankText.gameObject.SetActive(true);
	}
}
