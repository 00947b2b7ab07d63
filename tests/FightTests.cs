/*
 * Plays the example game's challenges and combat through typed input lines, then reads back the
 * game's state to check outcomes and rules. The constructor starts a fresh session before each
 * test. Launch opens a challenge by id and can freeze every bot so the test moves both sides
 * itself. Play, Hold and PlayUntilEnd feed lines, and Fighter reads a fighter by its match slot.
 * Some tests reach private bot members through reflection. The results live in shared statics such
 * as globalValues, the manager singletons and PlayerPrefs, so a test only sees clean state because
 * the constructor resets it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Example;
using UnityEngine;
using Xunit;
using static Typed;

/// <summary>
/// The fights: each challenge type played through the example's scenes, then the rules they rest on.
/// </summary>
public class FightTests
{
	/// <summary>
	/// Eight lines per pass, so a count of 8 * 25 plays 25 passes of walking left, pressing J and
	/// waiting.
	/// </summary>
	const string Chase = "LeftArrow|LeftArrow|LeftArrow|LeftArrow|LeftArrow|LeftArrow|J|wait 30";
	/// <summary>
	/// Fourteen lines per pass: walk right, J and K with waits, then the same facing left, so 14 *
	/// 35 is 35 passes.
	/// </summary>
	const string Brawl = "RightArrow|RightArrow|RightArrow|J|wait 28|K|wait 28|LeftArrow|LeftArrow|LeftArrow|J|wait 28|K|wait 28";

	public FightTests()
	{
		// Resets engine, prefs, ads and sign-in, then starts the host at the menu with unlockAll
		// set.
		Start(true);
	}

	/// <summary>
	/// Types a pattern of lines ("|" between lines) until the challenge ends or the lines run out.
	/// </summary>
	static void PlayUntilEnd(string pattern, int count)
	{
		string[] lines = pattern.Split('|');
		// The index wraps with i % lines.Length; with Chase and count 10, all eight lines play,
		// then the first two again. EndPopup is checked before each line, so the loop stops as
		// soon as the challenge ends.
		for (int i = 0; i < count && !GameObject.Find("EndPopup"); i++) Host.Line(lines[i % lines.Length]);
	}

	/// <summary>
	/// The Rumble Arena with its bots still: the player and the rival face each other at a
	/// distance, the ally out of the way behind the player.
	/// </summary>
	static (PlayerScript, PlayerScript) Duel(float distance)
	{
		Launch(3, true);
		PlayerScript player = Fighter(0), rival = Fighter(2);
		// The rival is placed along +x and turned left, so it faces the player.
		rival.transform.position = player.transform.position + new Vector3(distance, 0f, 0f);
		rival.facingControl.ForceFaceLeft();
		Fighter(1).transform.position = new Vector3(-6f, 0f, 0f);
		return (player, rival);
	}

	static void Launch(int id, bool quietBots = false)
	{
		// A typed call line starts the challenge, and the wait gives the scene time to load.
		Play("call Challenges LaunchChallenge " + id, "wait 125");
		if (!quietBots) return;
		Play("wait 15");
		foreach (AI_Handler ai in Object.FindObjectsOfType<AI_Handler>())
		{
			// Disabling a MonoBehaviour does not stop its running coroutines, so they are stopped
			// first.
			ai.StopAllCoroutines();
			ai.enabled = false;
			// Without this, the last input the bot gave would keep its fighter moving.
			ai.GetComponent<PlayerScript>().inputVelocity = Vector2.zero;
		}
		// Two frames for the frozen fighters to settle before the test moves them.
		Play("wait 2");
	}

	[Fact]
	public void RumbleArenaIsWonWhenTheRivalRunsOutOfLives()
	{
		Launch(3);
		// In challenge 3, slots 0 and 1 are allies, and slot 2 is the rival bot at difficulty 0.5.
		Assert.Equal(Fighter(0).team, Fighter(1).team);
		Assert.True(Fighter(1).myAllyLabel.activeSelf);
		Assert.NotEqual(Fighter(0).team, Fighter(2).team);
		Assert.Equal(0.5f, Fighter(2).GetComponent<AI_Handler>().difficulty);
		PlayUntilEnd(Chase, 8 * 25);

		Assert.True(GameObject.Find("VictoryTitle"));
		Assert.True(GameObject.Find("EndKnockout"));
		// Only the rival is out of lives, and the challenge record counts one knockout.
		Assert.Equal(0, globalValues.WarriorLives[2]);
		Assert.True(globalValues.WarriorLives[0] > 0);
		Assert.Equal(1, PlayerPrefs.GetInt("challenge_destroyedObjs_3", 0));
	}

	[Fact]
	public void RugbyBotsRespawnWhileEnoughRemainThenTheCountRunsOut()
	{
		Launch(5);
		// Challenge 5 puts a Rugby warrior in slot 1 on team 4, driven by a bot.
		Assert.Equal(RumbleWarrior.Rugby, globalValues.Warriors[1]);
		Assert.Equal(4, Fighter(1).team);
		Assert.Equal(characterHandlers.bot, Fighter(1).Handler);
		PlayUntilEnd(Brawl, 14 * 35);

		Assert.True(GameObject.Find("EndClear"));
		// Clearing leaves no objects remaining, and the record stores 2.
		Assert.Equal(0, ChallengeManager2.self.remainingObjs);
		Assert.Equal(2, PlayerPrefs.GetInt("challenge_destroyedObjs_5", 0));
	}

	[Fact]
	public void SurvivalCountsKnockoutsUntilThePlayerDies()
	{
		Launch(6);
		// Challenge 6 starts with slot 10 active at difficulty 0.25.
		Assert.Equal(0.25f, globalValues.WarriorDifficulties[10]);
		Assert.Contains(10, ArenaManager.self.warriorsActive);
		PlayUntilEnd(Brawl, 14 * 40);

		Assert.True(GameObject.Find("SurvivalPopup"));
		Assert.Equal(0, globalValues.WarriorLives[0]);
		int knockouts = PlayerPrefs.GetInt("challenge_destroyedObjs_6", 0);
		Assert.True(knockouts > 0);
		// The stored knockout count matches the score text shown on the survival popup.
		Assert.Equal(knockouts.ToString(), GameObject.Find("SurvivalScore").GetComponent<UnityEngine.UI.Text>().text);
	}

	[Fact]
	public void ShowcaseClimbsBackFromTheLedgeAndEndsWhenThePlayerFallsOff()
	{
		Launch(7);
		Assert.Null(globalValues.matchCharacters[1]);
		// walkOff is 70 left-arrow lines. letGo is 40 empty lines, during which no key is pressed.
		string walkOff = string.Join("|", Enumerable.Repeat("LeftArrow", 70)), letGo = string.Join("|", Enumerable.Repeat("", 40));
		// Jumping back before the ledge is held leaves it to be grabbed later.
		Play(Hold("LeftArrow", 90));
		Play("I RightArrow");
		Play(Hold("RightArrow", 60));
		// The fighter is back on the ground, and the left edge's collider is still enabled.
		Assert.True(Fighter(0).isGrounded);
		Assert.True(GameObject.Find("EdgeLeft").GetComponent<Collider>().enabled);
		Play(Hold("LeftArrow", 30));
		// Walks off the left side, then idles until the fighter hangs on the edge.
		PlayUntilEnd(walkOff + "|" + letGo, 110);
		Assert.True(Fighter(0).isHoldingEdge);
		// Pressing up climbs back onto the stage, landing between x -8 and -6 with the challenge
		// still running.
		PlayUntilEnd(string.Join("|", Enumerable.Repeat("UpArrow", 30)) + "|" + letGo, 70);
		Assert.True(Fighter(0).isGrounded);
		Assert.InRange(Fighter(0).transform.position.x, -8f, -6f);
		Assert.False(GameObject.Find("EndPopup"));
		// Walking off again without grabbing back ends the challenge as a failure.
		PlayUntilEnd(walkOff + "|" + letGo + "|" + walkOff, 600);

		Assert.True(GameObject.Find("EndFail"));
		Assert.True(GameObject.Find("DefeatTitle"));
	}

	[Fact]
	public void HitsFlinchBelowPowerFiftyAndLaunchAtItOrAtASetKnockout()
	{
		Launch(3, true);
		PlayerScript player = Fighter(0), rival = Fighter(2);
		// 5 damage, no base knockback and a scale of 1.
		cs_charActions jab = new cs_charActions { name = "jab", attackDamage = 5f, kbsBase = 0f, kbsScale = 1f };

		// A first hit of 5 only flinches, with 0.45 of hit stun. The attacker is frozen until the
		// wait passes.
		rival.takeDamage(player, jab);
		Assert.True(rival.isStunned);
		Assert.False(rival.inKO);
		Assert.Equal(0.45f, rival.hitStun, 3);
		Assert.True(rival.isCurAniName("flinch"));
		Assert.True(player.inAttackFreeze);
		Play("wait 60");
		Assert.False(player.inAttackFreeze);

		// A set knockout launches even this weak hit, giving a knockback speed of 1.3; damage is
		// now 5 + 5 = 10.
		jab.setKO = 60f;
		rival.takeDamage(player, jab);
		Assert.True(rival.inKO);
		Assert.Equal(1.3f, rival.kbsSpeed, 3);
		Assert.Equal(10f, rival.myDamage, 3);
		Play("wait 2");
		Assert.True(rival.isCurAniName("KO_Fly"));

		jab.setKO = 0f;
		jab.attackDamage = 40f;
		// Without a set knockout, 40 damage on top of 10 launches as well.
		rival.takeDamage(player, jab);
		Assert.True(rival.inKO);
	}

	[Fact]
	public void ShieldBlocksHitsUntilItBreaks()
	{
		(PlayerScript player, PlayerScript rival) = Duel(1f);
		// Twenty lines holding L raise the shield.
		Play(Enumerable.Repeat("L", 20).ToArray());
		Assert.True(player.IsBlocking());

		float damage = player.myDamage;
		for (int hit = 1; hit <= 4; hit++)
		{
			// Each pass arms the rival's first action and keeps its weapon on for two frames while
			// L stays held.
			rival.currentAction = rival.actionScript.allActions[0];
			rival.myAvatarController.initiateWeapon(0);
			Host.Frame(new[] { KeyCode.L });
			Host.Frame(new[] { KeyCode.L });
			rival.myAvatarController.disableWeapon(0);
			Host.Frame(new[] { KeyCode.L });
			// The first three hits leave damage unchanged; the fourth is checked after the loop.
			if (hit < 4) Assert.Equal(damage, player.myDamage);
		}
		// The fourth hit gets through, drains the shield to about zero and spawns the break
		// effect.
		Assert.True(player.myDamage > damage);
		Assert.Equal(0f, player.shieldStrength, 1);
		Assert.True(GameObject.Find("ShieldBreakFx(Clone)"));
	}

	[Fact]
	public void RepeatedMovesGoStaleOverTheLastFourActions()
	{
		Launch(3, true);
		avatarController avatar = Fighter(0).myAvatarController;
		float[] factors = new float[5];
		for (int i = 0; i < factors.Length; i++)
		{
			avatar.SetAction("Attack");
			factors[i] = Fighter(0).currentAction.staleFactor;
		}
		// Five repeats of the same move scale it by 1, 0.9, 0.82, 0.76 and 0.72, rounded to two
		// places.
		Assert.Equal(new[] { 1f, 0.9f, 0.82f, 0.76f, 0.72f }, factors.Select(f => (float)System.Math.Round(f, 2)));
		avatar.SetAction("AirAttack");
		avatar.SetAction("Attack");
		// After one AirAttack in between, Attack is back at 0.82.
		Assert.Equal(0.82f, Fighter(0).currentAction.staleFactor, 3);
		Assert.Same(Fighter(0).currentAction, Fighter(0).stateAction);
	}

	[Fact]
	public void BotsTargetOnlyFightersOfAnotherTeamAndKeepToTheStage()
	{
		Launch(3);
		// The bot's target is private, so it is read through reflection.
		FieldInfo target = typeof(AI_Handler).GetField("currentTarget", BindingFlags.NonPublic | BindingFlags.Instance);
		AI_Handler ally = Fighter(1).GetComponent<AI_Handler>(), rival = Fighter(2).GetComponent<AI_Handler>();
		HashSet<int> allyTargets = new HashSet<int>(), rivalTargets = new HashSet<int>();
		for (int i = 0; i < 30; i++)
		{
			ally.AcquireNewTarget();
			rival.AcquireNewTarget();
			allyTargets.Add(((PlayerScript)target.GetValue(ally)).ID);
			rivalTargets.Add(((PlayerScript)target.GetValue(rival)).ID);
		}
		// Over 30 picks, the ally only ever targets slot 2, while the rival picks both slot 0 and
		// slot 1.
		Assert.Equal(new[] { 2 }, allyTargets);
		Assert.Equal(new[] { 0, 1 }, rivalTargets.OrderBy(id => id));

		// Near the left edge and facing it, every special would carry the bot off the stage.
		Fighter(2).transform.position = new Vector3(-6.5f, 0f, 0f);
		Fighter(2).facingControl.ForceFaceLeft();
		Fighter(0).transform.position = new Vector3(-9f, 0f, 0f);
		target.SetValue(rival, Fighter(0));
		// The edge check is turned on for every action, so SpecialAttack must refuse them all.
		foreach (cs_charActions action in Fighter(2).actionScript.allActions) action.info_checkForEdge = true;
		MethodInfo special = typeof(AI_Handler).GetMethod("SpecialAttack", BindingFlags.NonPublic | BindingFlags.Instance);
		Assert.False((bool)special.Invoke(rival, null));

		// Off the stage with the air jump spent, a falling bot recovers with its up special.
		PlayerScript falling = Fighter(1);
		falling.transform.position = new Vector3(-11f, 2f, 0f);
		falling.canAirJump = false;
		falling.myAnimator.Play("Falling");
		Play("wait 10");
		// Ten frames later, the falling bot is in the Lightning animation.
		Assert.True(falling.isCurAniName("Lightning"));
	}

	[Fact]
	public void ProjectilesHitACounterTurnsOneBackAndLightningStrikes()
	{
		(PlayerScript player, PlayerScript rival) = Duel(4f);
		// The first throw hits the rival from 4 units away for 6 damage.
		Play("RightArrow", "wait 10", "K", "wait 40");
		Assert.Equal(6f, rival.myDamage, 3);

		Play("wait 60", "K", "wait 8");
		// The rival counters the second throw: its damage stays at 6, the player is hurt, and no
		// projectile is left.
		rival.myAvatarController.SetAction("Counter");
		Play("wait 40");
		Assert.Equal(6f, rival.myDamage, 3);
		Assert.True(player.myDamage > 0f);
		Assert.False(GameObject.Find("SpartacusProjectile(Clone)"));

		// The action is cleared before the projectile is spawned high above the stage and bound to
		// the player.
		player.currentAction = null;
		GameObject thrown = (GameObject)Object.Instantiate(player.actionScript.allActions[2].Projectile, new Vector3(0f, 20f, 0f), Quaternion.identity);
		thrown.GetComponent<projectileHitBox>().init(player);
		Play("wait 80");
		// Unity's overloaded == reports the destroyed projectile as null.
		Assert.True(thrown == null);

		rival.transform.position = player.transform.position + new Vector3(4f, 0f, 0f);
		// UpArrow with K strikes the rival again, raising its damage above 6.
		Play("wait 60", "UpArrow", "UpArrow K", "wait 40");
		Assert.True(rival.myDamage > 6f);
	}

	[Fact]
	public void DodgesAvoidHitsAndSmashAttacksAndCounterFollowUpsStrikeHarder()
	{
		(PlayerScript player, PlayerScript rival) = Duel(1f);
		Play(Hold("L", 5));
		// The rival attacks during the dodge: the player takes nothing and ends over 2 units past
		// the rival, facing left.
		Play("L RightArrow");
		rival.OnActionDown = true;
		Play("wait 30");
		Assert.Equal(0f, player.myDamage);
		Assert.True(player.transform.position.x > rival.transform.position.x + 2f);
		Assert.Equal(-1, player.facingControl.currentFacing);

		float x = player.transform.position.x;
		Play(Hold("L", 5));
		Play("L RightArrow", "wait 30");
		// A dodge with nobody to pass moves 3.2 units, and the facing stays left.
		Assert.Equal(x + 3.2f, player.transform.position.x, 1);
		Assert.Equal(-1, player.facingControl.currentFacing);

		rival.transform.position = player.transform.position - Vector3.right;
		Play("LeftArrow", "LeftArrow J", "wait 60");
		// Tapping left before J gives a 10-damage smash on a rival one unit behind.
		Assert.Equal(10f, rival.myDamage);

		rival.transform.position = player.transform.position - Vector3.right;
		rival.facingControl.ForceFaceRight();
		Play("DownArrow", "DownArrow K", "wait 5");
		rival.OnActionDown = true;
		Play("wait 40");
		Assert.Equal(0f, player.myDamage);
		// A counter held as the rival attacks leaves the player unhurt and puts 20 damage on the
		// rival.
		Assert.Equal(20f, rival.myDamage);

		Play("I", "wait 5");
		Rigidbody body = player.GetComponent<Rigidbody>();
		body.velocity = new Vector3(-20f, body.velocity.y, 0f);
		Play("wait 2");
		// A horizontal speed of -20 set in the air is brought to -15 within two frames.
		Assert.Equal(-15f, body.velocity.x);
	}

	/// <summary>Drops the fighter onto the stage's lower bounds.</summary>
	static void RingOut(int id)
	{
		Fighter(id).transform.position = new Vector3(0f, -8f, 0f);
		// One frame for the fall below the bounds to be detected.
		Play("wait 1");
	}

	[Fact]
	public void SurvivalBotsUseTheWavesExtraLivesThenTheNextWaveComes()
	{
		Launch(6);
		SurvivalChallengeManager survival = SurvivalChallengeManager.self;
		// Gives the first wave one extra life.
		survival.seedAdditionalLives[0] = 1;
		RingOut(10);
		Play("wait 32");
		Assert.True(Fighter(10).gameObject.activeSelf);
		// The first ring-out spends the extra life: the bot comes back and one remains.
		Assert.Equal(1, ChallengeManager2.self.remainingObjs);
		RingOut(10);
		Play("wait 32");
		// The second ring-out spends the lives. The extra-life entry becomes -1, wave 1 begins,
		// and only warrior 3 is active.
		Assert.Equal(2, ChallengeManager2.self.remainingObjs);
		Assert.Equal(-1, survival.seedAdditionalLives[0]);
		Assert.Equal(1, ChallengeManager2.self.wave);
		Assert.Equal(new[] { 3 }, ArenaManager.self.warriorsActive);

		ChallengeManager2.self.wave = 24;
		RingOut(3);
		Play("wait 10");
		// Knocking out the wave-24 bot lands on seedWaves, and three warriors become active.
		Assert.Equal(SurvivalChallengeManager.seedWaves, ChallengeManager2.self.wave);
		Assert.Equal(3, ArenaManager.self.warriorsActive.Count);
	}
}
