/*
 * Plays the Drone challenge, time-up with and without a continue offer, and leaderboard reporting
 * through Typed's Play. Before a run, Advertisement or Social is made ready for the test.
 * WinDrones launches challenge 4 and sends K every 25 waits, at most 40 times, until EndClear
 * shows, and both leaderboard facts start from it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Example;
using GooglePlayGames;
using Xunit;
using static Typed;

/// <summary>
/// The Drone challenge, the time up with its continue offer, and the leaderboard at a win, run
/// from the menu through the example's scenes.
/// </summary>
public class DroneAndLeaderboardTests
{
	public DroneAndLeaderboardTests()
	{
		Start(true);
	}

	/// <summary>
	/// Launches the Drone challenge and shoots the special to the right until it is won.
	/// </summary>
	static void WinDrones()
	{
		Play("call Challenges LaunchChallenge 4", "wait 180");
		for (int i = 0; i < 40 && !Shown("EndClear"); i++) Play("K", "wait 25");
	}

	[Fact]
	public void DronesComeInWavesAwayFromThePlayerAndAllDestroyedIsTheVictory()
	{
		Play("call Challenges LaunchChallenge 4", "wait 2");
		List<GameObject> seen = new List<GameObject>();
		Text remaining = GameObject.Find("RemainingText").GetComponent<Text>();
		string last = "";
		// Each pass is one Play step: K goes every 26th step after step 180, and the loop ends on
		// EndClear or after 899 passes.
		for (int frame = 1; frame < 900 && !Shown("EndClear"); frame++)
		{
			Play(frame > 180 && frame % 26 == 0 ? "K" : "");
			Vector3 player = globalValues.matchCharacters[0].transform.position;
			foreach (GameObject drone in GameObject.FindGameObjectsWithTag("Target"))
			{
				if (!seen.Contains(drone))
				{
					// A wave of two, away from the player, once the wave before is gone.
					Assert.True(Vector3.Distance(player, drone.transform.position) > 5f);
					Assert.True(seen.Count < 2 || (seen[0] == null && seen[1] == null));
					seen.Add(drone);
				}
				DroneHandler handler = drone.GetComponent<DroneHandler>();
				// Every drone must stay within its handler's spawn heights, give or take 0.1. Its
				// sound's pitch must be 1 plus three quarters of its two speeds summed, so speeds
				// of 1 and 1 give 2.5.
				Assert.InRange(drone.transform.position.y, handler.minSpawnY - 0.1f, handler.maxSpawnY + 0.1f);
				Assert.Equal(1f + (handler.verticalSpeed + handler.horizontalSpeed) * 0.75f, drone.GetComponent<AudioSource>().pitch, 3);
			}
			// The HUD shows the remaining count, at most a frame late.
			string now = ChallengeManager2.self.remainingObjs.ToString();
			if (!Shown("EndClear")) Assert.Contains(remaining.text, new[] { last, now });
			last = now;
		}

		Assert.Equal(4, seen.Count);
		Assert.True(Shown("EndClear"));
		Assert.Equal(4, PlayerPrefs.GetInt("challenge_destroyedObjs_4", 0));
		Assert.True(PlayerPrefs.GetInt("challenge_stars_4", 0) > 0);
	}

	[Fact]
	public void TimeUpStopsTheClockAndEndsAsALossWithNoStars()
	{
		// With no ad made ready, challenge 1 left alone for 3650 waits must run out of time
		// without a continue offer.
		Play("call Challenges LaunchChallenge 1", "wait 3650");
		Assert.True(Shown("EndTimeUp"));
		Assert.True(ChallengeManager2.self.stopwatch.stopped);
		Assert.False(Shown("SaveMePopup"));
		Play("wait 200");
		Assert.True(Shown("DefeatTitle"));
		Assert.False(Shown("Star1"));
		Assert.Equal(0, PlayerPrefs.GetInt("challenge_stars_1", 0));
	}

	[Fact]
	public void TimeUpWithAReadyAdOffersToContinueWithTheGameFrozenUntilTheOfferIsTurnedDown()
	{
		Advertisement.MakeReadyForTest("rewardedVideo");
		Play("call Challenges LaunchChallenge 1", "wait 3700");
		Assert.True(Shown("SaveMePopup"));
		// The game is frozen while the offer shows, and no end popup comes in 300 more waits, so
		// only declineSaveMe moves it on.
		Assert.Equal(0f, Time.timeScale);
		Play("wait 300");
		Assert.False(Shown("EndPopup"));

		Play("call PopupCanvas declineSaveMe", "wait 200");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Shown("DefeatTitle"));
	}

	[Fact]
	public void TheContinueTakenAtTimeUpGivesTheTimeAfreshKeepingTheRunsTimeAndComesOnce()
	{
		Advertisement.MakeReadyForTest("rewardedVideo");
		Play("call Challenges LaunchChallenge 1", "wait 3700", "call PopupCanvas acceptSaveMe", "wait 60");
		Assert.False(Shown("SaveMePopup"));
		Assert.False(Shown("EndTimeUp"));
		Assert.False(ChallengeManager2.self.stopwatch.stopped);

		// The second time-up must skip the offer and end in defeat, with the end time starting at
		// 02:00.
		Play("wait 3900");
		Assert.False(Shown("SaveMePopup"));
		Assert.True(Shown("DefeatTitle"));
		Assert.StartsWith("02:00", GameObject.Find("EndTime").GetComponent<Text>().text);
	}

	[Fact]
	public void TheContinueTakenOnTheLastLifeGivesOneMoreLifeAndComesOnce()
	{
		Advertisement.MakeReadyForTest("rewardedVideo");
		Play("call Challenges LaunchChallenge 4", "wait 180");
		// Runs and jumps off the left of the stage.
		for (int i = 0; i < 400 && !Shown("SaveMePopup"); i++) Play(i % 20 == 0 ? "LeftArrow I" : "LeftArrow");
		Play("wait 30");
		Assert.True(Shown("SaveMePopup"));
		Assert.Equal(0f, Time.timeScale);

		Play("call PopupCanvas acceptSaveMe", "wait 200");
		// Accepting on the last life must leave exactly one life for fighter 0, and the second
		// fall must end in defeat with no second offer.
		Assert.Equal(1, globalValues.WarriorLives[0]);
		Assert.False(Shown("EndFail"));
		for (int i = 0; i < 400 && !Shown("EndFail"); i++) Play(i % 20 == 0 ? "LeftArrow I" : "LeftArrow");
		Play("wait 200");
		Assert.False(Shown("SaveMePopup"));
		Assert.True(Shown("DefeatTitle"));
	}

	[Fact]
	public void AWinWhenSignedInByTheSessionsRequestReportsTheTimeAndShowsTheRank()
	{
		Social.AcceptSignInForTest();
		WinDrones();
		Play("wait 130");
		Assert.True(Shown("RankText"));
		Assert.Equal("1 / 1", GameObject.Find("RankText").GetComponent<Text>().text);
		Assert.False(Shown("RankLogin"));

		ILeaderboard board = PlayGamesPlatform.Instance.CreateLeaderboard();
		board.id = "board_4";
		board.LoadScores(ok => Assert.True(ok));
		// The board must hold the best time in hundredths, floored: a highscore of 5.237 becomes
		// 523.
		Assert.Equal(Mathf.FloorToInt(PlayerPrefs.GetFloat("challenge_highscore_4", 0f) * 100f), board.localUserScore.value);
	}

	[Fact]
	public void ARefusedSignInShowsTheLoginPromptAndIsRequestedOncePerSession()
	{
		WinDrones();
		Play("wait 130");
		Assert.True(Shown("RankLogin"));
		Assert.False(Shown("RankLoading"));

		// Sign-in is made ready only after the first refusal, and it must still not authenticate,
		// since the request comes once per session. The rank then shows loading, not the login
		// prompt.
		Social.AcceptSignInForTest();
		WinDrones();
		Play("wait 130");
		Assert.False(Social.localUser.authenticated);
		Assert.True(Shown("RankLoading"));
		Assert.False(Shown("RankLogin"));
	}
}
