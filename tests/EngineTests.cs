/*
 * Builds small scenes from the game's scripts by hand and runs them with Engine frames, checking
 * the countdown, the timers, spin and shake, and weapon hits. The constructor resets Typed and
 * gives each fact fresh challenge settings and a damagePercentage array of 37 zeros before any
 * object is made.
 */
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Small scenes built here, run by the engine stand-in through the game's own scripts.
/// </summary>
public class EngineTests
{
	public EngineTests()
	{
		Typed.Reset();
		msChallenge.currentSettings = ScriptableObject.CreateInstance<ChallengeSettings>();
		globalValues.damagePercentage = new float[37];
	}

	static GameObject Banner(string name, bool active)
	{
		GameObject go = new GameObject(name);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Gives a fighter of the given handler whose PlayerScript and CommandHandler start disabled,
	/// so the countdown fact can see which CommandHandler it turns on.
	/// </summary>
	static CommandHandler Fighter(characterHandlers handler)
	{
		GameObject go = new GameObject("fighter");
		go.AddComponent<BoxCollider>();
		go.AddComponent<FacingControl>();
		PlayerScript ps = go.AddComponent<PlayerScript>();
		ps.enabled = false;
		ps.Handler = handler;
		CommandHandler commands = go.AddComponent<CommandHandler>();
		commands.pScript = ps;
		commands.enabled = false;
		return commands;
	}

	[Fact]
	public void CountdownDrainsItsBarThenHandsControlToThePlayerOnly()
	{
		msChallenge.currentSettings.Type = ChallengeType.TargetSmash;
		CommandHandler player = Fighter(characterHandlers.P1), bot = Fighter(characterHandlers.bot);
		GameObject go = new GameObject("countdown");
		go.AddComponent<Canvas>().enabled = false;
		MatchCountdown countdown = go.AddComponent<MatchCountdown>();
		countdown.CountdownBar = new GameObject("bar").AddComponent<Image>();
		countdown.Ready = Banner("Ready", true);
		countdown.ReadyGO = Banner("GO", false);
		countdown.ReadyRUMBLE = Banner("RUMBLE", false);

		// After 30 frames the bar must be about half drained with the player still off. 32 more
		// frames bring GO and enable the player's commands but not the bot's, and 121 more destroy
		// the countdown object.
		Engine.Frames(30);
		Assert.True(go.GetComponent<Canvas>().enabled);
		Assert.InRange(countdown.CountdownBar.fillAmount, 0.45f, 0.55f);
		Assert.False(player.enabled);
		Engine.Frames(32);
		Assert.True(countdown.ReadyGO.activeSelf);
		Assert.False(countdown.Ready.activeSelf);
		Assert.True(player.enabled);
		Assert.False(bot.enabled);
		Engine.Frames(121);
		Assert.True(go == null);
	}

	[Fact]
	public void TimedScriptsActOnScaledTime()
	{
		TimedDisable disable = new GameObject("disable").AddComponent<TimedDisable>();
		disable.time = 1f;
		DelayActivate delay = new GameObject("delay").AddComponent<DelayActivate>();
		delay.Delay = 0.5f;
		delay.toEnable = Banner("shown", false);
		TimedRemoval removal = new GameObject("removal").AddComponent<TimedRemoval>();
		removal.DestroyTime = 0.25f;

		// The 0.25 removal must be gone within 20 frames while the 0.5 delay has not fired. At
		// timeScale 0.5, 24 more frames must reach the delay, and the 1-second disable must hold
		// through 54 more frames and end within the next 8.
		Engine.Frames(20);
		Assert.True(removal == null);
		Assert.False(delay.toEnable.activeSelf);
		Time.timeScale = 0.5f;
		Engine.Frames(24);
		Assert.True(delay.toEnable.activeSelf);
		Assert.True(disable.gameObject.activeSelf);
		Engine.Frames(54);
		Assert.True(disable.gameObject.activeSelf);
		Engine.Frames(8);
		Assert.False(disable.gameObject.activeSelf);
	}

	[Fact]
	public void SpinAndShakeEndAfterTheirDurationWithTheShakeAtRest()
	{
		SpinFor spin = new GameObject("spin").AddComponent<SpinFor>();
		spin.Duration = 2f;
		GameObject shaken = new GameObject("shaken");
		shaken.transform.localPosition = new Vector3(1f, 2f, 3f);
		ShakeFor shake = shaken.AddComponent<ShakeFor>();
		shake.Duration = 0.5f;
		shake.disableAfter = true;

		Engine.Frames(40);
		Assert.False(shake.enabled);
		// The shake must leave the object back at its starting local position when it stops.
		Assert.Equal(new Vector3(1f, 2f, 3f), shaken.transform.localPosition);
		Assert.True(spin.enabled);
		Engine.Frames(90);
		Assert.False(spin.enabled);
	}

	[Fact]
	public void WeaponStartedByTheAvatarHitsATargetUntilItIsDestroyed()
	{
		Assets.Build();
		GameObject camera = new GameObject("camera", typeof(Camera));
		camera.tag = "MainCamera";
		camera.AddComponent<FollowGroupCamera>();
		GameObject fighter = (GameObject)Object.Instantiate(Assets.Warriors[0], Vector3.zero, Quaternion.Euler(0, 90, 0));
		PlayerScript ps = fighter.GetComponent<PlayerScript>();
		ps.enabled = false;
		GameObject target = new GameObject("target");
		target.tag = "Target";
		target.transform.position = new Vector3(1.2f, 1f, 0f);
		target.AddComponent<BoxCollider>().isTrigger = true;
		DamageableObject damageable = target.AddComponent<DamageableObject>();
		damageable.Health = 20f;
		target.AddComponent<HitBox>().objScript = damageable;
		Engine.Frame();
		ps.myAvatarController.hurtBoxes[0].SetPlayerScript(ps);

		// Each strike opens weapon 0 for three frames and takes 8 health, so 20 goes to 12, then
		// 4, and the third strike must destroy the target.
		for (int strike = 1; strike <= 3; strike++)
		{
			Assert.True(target != null);
			ps.currentAction = ps.actionScript.allActions[0];
			ps.myAvatarController.initiateWeapon(0);
			Engine.Frames(3);
			Assert.Equal(20f - 8f * strike, damageable.Health, 3);
			ps.myAvatarController.disableWeapon(0);
			Engine.Frames(2);
		}
		Assert.True(target == null);
	}
}
