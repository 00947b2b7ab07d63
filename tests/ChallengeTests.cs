/*
 * Runs two challenges through Typed's Play with typed commands, and checks the loaded scene, the
 * objects shown and the saved PlayerPrefs after each step. The constructor calls Start(false)
 * before every fact, because xUnit builds a new instance for each test.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;
using static Typed;

/// <summary>
/// The challenges run from the menu through the example's scenes, with typed input.
/// </summary>
public class ChallengeTests
{
	public ChallengeTests()
	{
		Start(false);
	}

	[Fact]
	public void LockedChallengeIsRefusedAndAnOpenOneReachesTheArenaWithItsManager()
	{
		// Challenge 2 must be locked at first: the call leaves the menu loaded and no settings
		// chosen.
		Play("call Challenges LaunchChallenge 2");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Null(msChallenge.currentSettings);

		Play("call Challenges LaunchChallenge 1");
		Assert.Equal("TargetStage", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("ChallengeManager").GetComponent<TargetChallengeManager>());
		Assert.True(Shown("LoadScreen(Clone)"));
		Play("wait 40");
		Assert.False(Shown("LoadScreen(Clone)"));
	}

	[Fact]
	public void TargetSmashWonRecordsStarsAndUnlocksTheNextChallenge()
	{
		Play("call Challenges LaunchChallenge 1", "wait 130");
		Play(Hold("LeftArrow", 30));
		Play("J", "wait 30");
		Assert.Equal(2, ChallengeManager2.self.remainingObjs);
		Play(Hold("RightArrow", 66));
		Play("J", "wait 30");
		Play(Hold("RightArrow", 30));
		Play("J", "wait 10");

		Assert.True(Shown("EndClear"));
		Assert.False(Shown("EndPopup"));
		Assert.Equal(3, PlayerPrefs.GetInt("challenge_stars_1", 0));
		Assert.Equal(3, PlayerPrefs.GetInt("challenge_destroyedObjs_1", 0));
		Assert.InRange(PlayerPrefs.GetFloat("challenge_highscore_1", 0f), 4f, 7f);
		Assert.Equal(2, globalValues.newUnlockedChallengeID);
		Play("wait 120");
		Assert.True(Shown("VictoryTitle"));
		Assert.True(Shown("Star3"));

		// After the win, challenge 2, refused in the other fact, must open with three targets.
		Play("call Challenges LaunchChallenge 2", "wait 2");
		Assert.Equal(2, msChallenge.currentSettings.ID);
		Assert.Equal(3, ChallengeManager2.self.remainingObjs);
	}
}
