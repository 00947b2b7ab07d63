/*
 * Drives a timed challenge from setup to results. Awake copies the selected challenge's warrior
 * settings into shared global arrays. Start spawns warriors, fills the HUD and launches a
 * coroutine that refreshes it every frame. Subclasses watch for their own end condition and call
 * onChallengeEnd or onSurvivalEnd. These stop the clock, store stars and best scores in
 * PlayerPrefs, report wins to a Google Play Games leaderboard and show the results popup two
 * seconds later. The finished, victory and destroyedObjs fields carry the outcome between these
 * end steps, and self exposes the last awoken instance to other scripts.
 */
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;

public class ChallengeManager2 : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the most recently awoken manager replaces any earlier one.
	/// </summary>
	public static ChallengeManager2 self;

	public StopwatchController stopwatch;

	/// <summary>
	/// Added to the stopwatch time in getTotalFinishTime; reset to zero in Awake.
	/// </summary>
	public float firstTimeTry;

	/// <summary>
	/// Shown in the HUD remaining counter; for non-RumbleArena types destroyedObjs is derived from
	/// it at the end.
	/// </summary>
	public int remainingObjs;

	/// <summary>
	/// For RumbleArena, SettingsToGlobal sums the lives of enemy slots here; DroneChallengeManager
	/// sets it to maxObject instead.
	/// </summary>
	public int totalObjs;

	public int wave;

	protected HudController hud;

	protected IngameFinish hideSystem1;

	protected IngameFinish hideSystem2;

	protected bool finished;

	protected bool victory;

	/// <summary>
	/// Marks a score that waits on Play Games sign-in, so onProcessAuthentication sends it once
	/// login succeeds.
	/// </summary>
	protected bool tryToSubmit;

	/// <summary>
	/// Stays false until Start finishes, so subclass Update checks wait for spawning and the HUD
	/// coroutine.
	/// </summary>
	protected bool initDone;

	protected int destroyedObjs;

	private int stars;

	/// <summary>
	/// Set by saveLocalHighscore and passed to the victory popup.
	/// </summary>
	private bool beatenHS;

	/// <summary>
	/// Unity runs every Awake in a scene before any Start, so the global warrior arrays exist by
	/// the time Start spawns from them.
	/// </summary>
	public void Awake()
	{
		self = this;
		globalValues.currentGameState = GameState.playing;
		resetChallengeVars();
		SettingsToGlobal();
		hud = GameObject.Find("HudController").GetComponent<HudController>();
		// A missing object makes Find return null and GetComponent throw, which is caught here; a
		// hide system left null then throws in HideImages at the end, which is also caught.
		try
		{
			hideSystem1 = GameObject.Find("ChallengeSystem").GetComponent<IngameFinish>();
			hideSystem2 = GameObject.Find("TouchPadControls").GetComponent<IngameFinish>();
		}
		catch
		{
			Debug.Log("Could not find -hide systems-");
		}
	}

	/// <summary>
	/// initDone is set last so subclass end checks only run once characters, HUD and its update
	/// coroutine are in place.
	/// </summary>
	public void Start()
	{
		stopwatch = GameObject.Find("StopwatchController").GetComponent<StopwatchController>();
		SpawnCharacters();
		initHUD();
		StartCoroutine(updatHUD());
		initDone = true;
	}

	/// <summary>
	/// Copies the current challenge settings into fixed-size global arrays, filling slots beyond
	/// the settings' own arrays with None and zero lives.
	/// </summary>
	public void SettingsToGlobal()
	{
		int slots = 37;
		globalValues.Warriors = new RumbleWarrior[slots];
		globalValues.WarriorTypes = new characterHandlers[slots];
		globalValues.WarriorLives = new int[slots];
		globalValues.WarriorDifficulties = new float[slots];
		globalValues.WarriorTeams = new int[slots];
		globalValues.WarriorTextures = new int[slots];
		globalValues.matchCharacters = new GameObject[slots];
		globalValues.damagePercentage = new float[slots];
		globalValues.spawnRate = msChallenge.currentSettings.spawnRate;
		for (int i = 0; i < globalValues.Warriors.Length; i++)
		{
			if (i < msChallenge.currentSettings.Warriors.Length && msChallenge.currentSettings.Warriors[i] != RumbleWarrior.None)
			{
				if (msChallenge.currentSettings.Warriors[i] == RumbleWarrior.Any)
				{
					// Any picks a random warrior from enum values 0 to 3, since the int overload
					// of Random.Range excludes its upper bound.
					globalValues.Warriors[i] = (RumbleWarrior)Random.Range(0, 4);
				}
				else
				{
					globalValues.Warriors[i] = msChallenge.currentSettings.Warriors[i];
				}
				globalValues.WarriorTypes[i] = msChallenge.currentSettings.WarriorTypes[i];
				// A configured life count of zero or less becomes 1, so every filled slot starts
				// alive.
				globalValues.WarriorLives[i] = ((msChallenge.currentSettings.WarriorLives[i] > 0) ? msChallenge.currentSettings.WarriorLives[i] : 1);
				globalValues.WarriorDifficulties[i] = msChallenge.currentSettings.WarriorDifficulties[i];
				globalValues.WarriorTeams[i] = msChallenge.currentSettings.WarriorTeams[i];
				globalValues.WarriorTextures[i] = msChallenge.currentSettings.WarriorTextures[i];
			}
			else
			{
				// Only Warriors and WarriorLives are set for empty slots; the other arrays keep
				// default zeros, so an empty slot is on team 0 with no lives.
				globalValues.Warriors[i] = RumbleWarrior.None;
				globalValues.WarriorLives[i] = 0;
			}
		}
		if (msChallenge.currentSettings.Type == ChallengeType.RumbleArena)
		{
			// Counts enemy lives as objectives. For example, slot 0 on team 1 and slots 1 and 2 on
			// team 2 with 3 lives each give totalObjs 6; empty slots add 0.
			for (int j = 0; j < globalValues.WarriorLives.Length; j++)
			{
				if (globalValues.WarriorTeams[0] != globalValues.WarriorTeams[j])
				{
					totalObjs += globalValues.WarriorLives[j];
				}
			}
		}
	}

	public void SpawnCharacters()
	{
		// Survival and Showcase spawn only the player slot; other types spawn each slot that holds
		// a warrior.
		if (msChallenge.currentSettings.Type == ChallengeType.Survival || msChallenge.currentSettings.Type == ChallengeType.Showcase)
		{
			ArenaManager.self.FirstSpawn(0);
			return;
		}
		for (int i = 0; i < globalValues.Warriors.Length; i++)
		{
			if (globalValues.Warriors[i] != RumbleWarrior.None)
			{
				ArenaManager.self.FirstSpawn(i);
			}
		}
	}

	public void onChallengeEnd()
	{
		// finished is set first so the HUD loop and subclass Update checks stop acting on the
		// ended match.
		finished = true;
		stopwatch.Stop();
		saveChallengeData();
		StopAllCoroutines();
		hud.HideAll();
		try
		{
			hideSystem1.HideImages();
			hideSystem2.HideImages();
		}
		catch
		{
			Debug.Log("Could not hide -hide systems-");
		}
		// The popup is delayed with Invoke, which StopAllCoroutines above does not cancel.
		Invoke("ShowVictoryPopup", 2f);
	}

	/// <summary>
	/// Rates the run, broadcasts the star count, records unlocks and stars, then stores the local
	/// best and submits the remote score.
	/// </summary>
	public void saveChallengeData()
	{
		float totalFinishTime = getTotalFinishTime();
		stars = CalculateRating(totalFinishTime);
		SendMatchEnd(stars);
		if (victory)
		{
			int currentStars = PlayerPrefs.GetInt("challenge_stars_" + msChallenge.currentSettings.ID, 0);
			int nextChallengeID = msChallenge.self.getNextChallengeID();
			int nextStars = PlayerPrefs.GetInt("challenge_stars_" + nextChallengeID, 0);
			// The next challenge counts as newly unlocked only on a first win: this challenge had
			// no stars yet, a next one exists (not -1) and it has none either. The check reads
			// stored stars before the new ones are written below, so it has to stay above that
			// write.
			if (currentStars <= 0 && nextChallengeID != -1 && nextStars <= 0)
			{
				globalValues.newUnlockedChallengeID = nextChallengeID;
			}
		}
		// Only raises the stored star count, so a worse replay does not lower it.
		if (stars > PlayerPrefs.GetInt("challenge_stars_" + msChallenge.currentSettings.ID, 0))
		{
			PlayerPrefs.SetInt("challenge_stars_" + msChallenge.currentSettings.ID, stars);
		}
		if (msChallenge.currentSettings.Type == ChallengeType.RumbleArena)
		{
		}
		else
		{
			// RumbleArena keeps whatever addDestroyedObj counted; other types derive it, e.g.
			// totalObjs 10 and remainingObjs 3 give 7.
			destroyedObjs = totalObjs - remainingObjs;
		}
		// Runs after destroyedObjs is settled, since the highscore test compares it.
		saveLocalHighscore();
		SubmitRemoteScore();
	}

	private void ShowVictoryPopup()
	{
		VictoryMenuController.self.showEndPopup(getTotalFinishTime(), victory, stars, beatenHS, destroyedObjs);
	}

	/// <summary>
	/// Survival variant: broadcasts 1 star without rating the run, saves only the highscores, then
	/// shows the survival popup after two seconds.
	/// </summary>
	public void onSurvivalEnd()
	{
		finished = true;
		stopwatch.Stop();
		SendMatchEnd(1);
		saveSurvivalData();
		StopAllCoroutines();
		hud.HideAll();
		try
		{
			hideSystem1.HideImages();
			hideSystem2.HideImages();
		}
		catch
		{
			Debug.Log("Could not hide -hide systems-");
		}
		Invoke("ShowSurvivalPopup", 2f);
	}

	public void saveSurvivalData()
	{
		saveLocalHighscore();
		SubmitRemoteScore();
	}

	private void ShowSurvivalPopup()
	{
		VictoryMenuController.self.showSurvivalPopup(destroyedObjs, getTotalFinishTime(), destroyedObjs);
	}

	private void saveLocalHighscore()
	{
		float totalFinishTime = getTotalFinishTime();
		// A new record is either a win faster than the stored time (7200 when none is stored) with
		// at least as many objects destroyed, or strictly more objects destroyed whatever the time
		// or outcome. With 90 s and 5 stored, an 80 s win with 5 counts, an 80 s loss with 5 does
		// not, and a 200 s loss with 6 does.
		if ((totalFinishTime < PlayerPrefs.GetFloat("challenge_highscore_" + msChallenge.currentSettings.ID, 7200f) && victory && destroyedObjs >= PlayerPrefs.GetInt("challenge_destroyedObjs_" + msChallenge.currentSettings.ID, 0)) || destroyedObjs > PlayerPrefs.GetInt("challenge_destroyedObjs_" + msChallenge.currentSettings.ID, 0))
		{
			beatenHS = true;
			// Both values are written together, so a run with more objects but a slower time also
			// replaces the stored time.
			PlayerPrefs.SetFloat("challenge_highscore_" + msChallenge.currentSettings.ID, totalFinishTime);
			PlayerPrefs.SetInt("challenge_destroyedObjs_" + msChallenge.currentSettings.ID, destroyedObjs);
		}
	}

	/// <summary>
	/// Only wins are submitted; when signed out it asks for Play Games sign-in once per session and
	/// defers the submit to onProcessAuthentication.
	/// </summary>
	private void SubmitRemoteScore()
	{
		if (!victory)
		{
			return;
		}
		if (PlayGamesPlatform.Instance.IsAuthenticated())
		{
			Social.ReportScore(GetRemoteScore(), msChallenge.currentSettings.AndroidID, delegate(bool success)
			{
				OnScoreAndroidSubmitted(success);
			});
		}
		else if (!globalValues.SessionLoginRequested)
		{
			// The flag is set before authenticating, so a later finish in the same session while
			// still signed out skips login and sends nothing.
			globalValues.SessionLoginRequested = true;
			PlayGamesPlatform.Activate();
			tryToSubmit = true;
			Social.localUser.Authenticate(onProcessAuthentication);
		}
	}

	/// <summary>
	/// Callback from Authenticate; on failure it swaps the rank spinner for the login prompt on the
	/// victory menu.
	/// </summary>
	private void onProcessAuthentication(bool IsSucceeded)
	{
		Debug.Log("onProcessAuthentication: " + IsSucceeded);
		if (IsSucceeded)
		{
			if (tryToSubmit)
			{
				// Cleared before reporting so a later success callback does not send the score
				// twice.
				tryToSubmit = false;
				Social.ReportScore(GetRemoteScore(), msChallenge.currentSettings.AndroidID, delegate(bool success)
				{
					OnScoreAndroidSubmitted(success);
				});
			}
		}
		else
		{
			VictoryMenuController.self.RankLoading.SetActive(false);
			VictoryMenuController.self.RankLogin.SetActive(true);
		}
	}

	/// <summary>
	/// Shows the player's all-time global rank out of the board's range from a
	/// GK_LeaderboardResult, or the failure panel.
	/// </summary>
	private void OnScoreSubmitted(GK_LeaderboardResult result)
	{
		if (result.IsSucceeded)
		{
			GK_Score currentPlayerScore = result.Leaderboard.GetCurrentPlayerScore(GK_TimeSpan.ALL_TIME, GK_CollectionType.GLOBAL);
			VictoryMenuController.self.showRanking(currentPlayerScore.Rank, result.Leaderboard.Info.MaxRange);
		}
		else if (result.IsFailed)
		{
			VictoryMenuController.self.RankLoading.SetActive(false);
			VictoryMenuController.self.RankFailed.SetActive(true);
		}
	}

	/// <summary>
	/// After a successful submit it loads this challenge's global leaderboard to read the player's
	/// rank and board size for the popup; any failure shows the failed panel instead.
	/// </summary>
	private void OnScoreAndroidSubmitted(bool success)
	{
		if (success)
		{
			ILeaderboard lb = PlayGamesPlatform.Instance.CreateLeaderboard();
			lb.id = msChallenge.currentSettings.AndroidID;
			lb.userScope = UserScope.Global;
			lb.LoadScores(delegate(bool ok)
			{
				if (ok)
				{
					// maxRange is unsigned, hence the cast to int.
					VictoryMenuController.self.showRanking(lb.localUserScore.rank, (int)lb.maxRange);
				}
				else
				{
					Debug.Log("Error retrieving leaderboardi");
					VictoryMenuController.self.RankLoading.SetActive(false);
					VictoryMenuController.self.RankFailed.SetActive(true);
				}
			});
		}
		else
		{
			VictoryMenuController.self.RankLoading.SetActive(false);
			VictoryMenuController.self.RankFailed.SetActive(true);
		}
	}

	private void initHUD()
	{
		hud.HideAllPlayerStatus();
		for (int i = 0; i < globalValues.Warriors.Length; i++)
		{
			// Survival and Showcase show only slot 0; other types give each filled slot a status
			// panel with its warrior's portrait.
			if (((msChallenge.currentSettings.Type == ChallengeType.Survival || msChallenge.currentSettings.Type == ChallengeType.Showcase) && i != 0) || globalValues.Warriors[i] == RumbleWarrior.None)
			{
				continue;
			}
			hud.ShowPlayerStatus(i);
			hud.SelectPortrait(i, (int)globalValues.Warriors[i]);
		}
		// The remaining counter is shown only for TargetSmash, Drone, Showcase and Survival.
		if (msChallenge.currentSettings.Type != ChallengeType.TargetSmash && msChallenge.currentSettings.Type != ChallengeType.Drone && msChallenge.currentSettings.Type != ChallengeType.Showcase && msChallenge.currentSettings.Type != ChallengeType.Survival)
		{
			hud.HideRemainingCount();
		}
		else
		{
			hud.ShowRemainingCount();
		}
	}

	public bool IsTimeUp()
	{
		// True once the stopwatch reaches the one-star limit, e.g. starOneTime 120 and activeTime
		// 120.3 give true.
		return msChallenge.currentSettings.starOneTime - stopwatch.activeTime <= 0f;
	}

	/// <summary>
	/// Runs once per frame until the match finishes, pushing each shown slot's damage and lives
	/// into the HUD and handling the time-limit end.
	/// </summary>
	private IEnumerator updatHUD()
	{
		while (!finished)
		{
			for (int i = 0; i < globalValues.Warriors.Length; i++)
			{
				if(globalValues.Warriors[i] != RumbleWarrior.None && (msChallenge.currentSettings.Type != ChallengeType.Survival && msChallenge.currentSettings.Type != ChallengeType.Showcase || i == 0))
				{
					// A slot at zero lives has its panel hidden, but its values are still written
					// every frame.
					if (globalValues.WarriorLives[i] == 0)
					{
						hud.HidePlayerStatus(i);
					}
					hud.SetDamage(i, globalValues.damagePercentage[i]);
					hud.SetLives(i, globalValues.WarriorLives[i]);
				}
			}
			// Survival has no time limit; other types stop the clock, tell the stop canvas with 1
			// and wait a second.
			if (msChallenge.currentSettings.Type != ChallengeType.Survival && IsTimeUp())
			{
				self.stopwatch.stopped = true;
				MatchStopCanvas.self.OnMatchEnd(1);
				yield return new WaitForSeconds(1f);
				// While the save-me popup is open, game time is frozen; the wait uses per-frame
				// yields because WaitForSeconds counts scaled time and would stall at timeScale 0.
				if (Advertisement.IsReady("rewardedVideo") && !VictoryMenuController.self.AdWatched)
				{
					VictoryMenuController.self.saveMePopup.SetActive(true);
					Time.timeScale = 0f;
					while (VictoryMenuController.self.saveMePopup.activeSelf)
					{
						yield return null;
					}
					Time.timeScale = 1f;
				}
				// The limit is checked again after the popup; if time is still up the challenge
				// ends here, otherwise the loop goes on.
				if (msChallenge.currentSettings.starOneTime - stopwatch.activeTime <= 0f)
				{
					onChallengeEnd();
					break;
				}
			}
			// The counter text is only refreshed when initHUD enabled it.
			if (hud.remainingCountText.enabled)
			{
				hud.SetRemaining(remainingObjs.ToString());
			}
			yield return null;
		}
	}

	/// <summary>
	/// Losses score 0; wins score 3 under starThreeTime, 2 under starTwoTime, else 1. With defaults
	/// 60 and 90, 45 s gives 3, 75 s gives 2 and 100 s gives 1; bounds are strict, so exactly 60
	/// gives 2.
	/// </summary>
	public int CalculateRating(float time)
	{
		if (victory)
		{
			if (time < msChallenge.currentSettings.starThreeTime)
			{
				return 3;
			}
			if (time < msChallenge.currentSettings.starTwoTime)
			{
				return 2;
			}
			return 1;
		}
		return 0;
	}

	private void SendMatchEnd(int stars)
	{
		// Sends OnMatchEnd with the star count to every active GameObject; objects without that
		// method are skipped.
		foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
		{
			go.SendMessage("OnMatchEnd", stars, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// True when no slot from 1 up on a team other than slot 0's has lives left; empty slots have 0
	/// lives, and with no enemies at all it is true at once.
	/// </summary>
	protected bool EnemiesDead()
	{
		bool result = true;
		for (int i = 1; i < globalValues.WarriorLives.Length; i++)
		{
			if (globalValues.WarriorTeams[0] != globalValues.WarriorTeams[i] && globalValues.WarriorLives[i] > 0)
			{
				result = false;
			}
		}
		return result;
	}

	protected bool PlayerDead()
	{
		if (globalValues.WarriorLives[0] == 0)
		{
			return true;
		}
		return false;
	}

	private void resetChallengeVars()
	{
		remainingObjs = 0;
		totalObjs = 0;
		destroyedObjs = 0;
		wave = 0;
		firstTimeTry = 0f;
		victory = false;
		tryToSubmit = false;
		initDone = false;
	}

	public string getMinutes(float time = 0f)
	{
		return Mathf.Floor(time / 60f).ToString("00") + ":";
	}

	public string getSeconds(float time = 0f)
	{
		// E.g. 125.5 gives "02:" and "05.50", so getStringTime returns "02:05.50".
		return (time % 60f).ToString("00.00");
	}

	public string getStringTime(float time = 0f)
	{
		return getMinutes(time) + getSeconds(time);
	}

	public void addDestroyedObj()
	{
		destroyedObjs++;
	}

	public float getTotalFinishTime()
	{
		return stopwatch.activeTime + firstTimeTry;
	}

	public long GetRemoteScore()
	{
		// Survival submits the destroyed count; other types submit the time in hundredths of a
		// second, floored, so 83.456 s becomes 8345.
		return (msChallenge.currentSettings.Type == ChallengeType.Survival) ? destroyedObjs : Mathf.FloorToInt(getTotalFinishTime() * 100f);
	}
}
