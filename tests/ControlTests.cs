/*
 * Checks touch input, camera views, the sandbox, the HUD test scene, the menu panels, device
 * scaling and the stick tap. Some facts use Typed's scripted play after Start(true), and others
 * build their objects here and run them with Engine frames.
 */
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Typed;

/// <summary>
/// Touch controls, camera views, the sandbox, the HUD's test scene and the menu panels through the
/// example, and the rules they rest on.
/// </summary>
public class ControlTests
{
	public ControlTests()
	{
		Start(true);
	}

	[Fact]
	public void TouchButtonsAndStickDriveThePlayer()
	{
		Play("call Challenges LaunchChallenge 1", "wait 130");
		PlayerScript player = Fighter(0);
		float x = player.transform.position.x;
		Play(Hold("touch RightRun", 20));
		Assert.True(player.transform.position.x > x + 1f);
		Play("wait 5", "touch Attack", "touch Attack");
		Assert.True(player.OnActionHeld);
		Assert.Equal("Base.Attack.Attack", player.myAnimator.currentState);
		Play("call Attack OnTouchExit");
		Assert.False(player.OnActionHeld);
		Assert.True(player.OnActionRelease);

		Play("wait 40", "touch Up", "wait 10");
		Assert.True(player.transform.position.y > 1f);
	}

	[Fact]
	public void CameraFollowsTheFightersAndSwitchesViewsOnKeys()
	{
		// HideHudOnStart is set before the launch, so the HUD starts hidden, and the Alpha0 key
		// later must show it along with the buttons canvas.
		RASettings.HideHudOnStart = true;
		Play("call Challenges LaunchChallenge 3", "wait 2");
		Canvas hud = GameObject.Find("HudCanvas").GetComponent<Canvas>();
		Assert.False(hud.enabled);
		FollowGroupCamera.self.ShakeIntensity = 0.5f;
		Play("wait 15");
		Assert.InRange(FollowGroupCamera.self.ShakeIntensity, 0.2f, 0.3f);
		Play("wait 16");
		Assert.Equal(0f, FollowGroupCamera.self.ShakeIntensity);
		Play("wait 100", "Alpha0");
		Assert.True(hud.enabled && GameObject.Find("ButtonsCanvas").GetComponent<Canvas>().enabled);

		Transform cam = Camera.main.transform, player = Fighter(0).transform;
		float[] xs = Enumerable.Range(0, 3).Select(i => Fighter(i).transform.position.x).ToArray();
		Assert.InRange(cam.position.x, xs.Min(), xs.Max());
		Assert.InRange(cam.position.z, -13f, -6.5f);

		// Each Alpha key gives the camera a fixed offset from the player. Alpha4 is read with no
		// wait and a tighter 0.5, so that view must be in place at once.
		Play("Alpha2", "wait 60");
		Assert.True(Vector3.Distance(player.position - new Vector3(0f, -1.5f, 5f), cam.position) < 1f);
		Play("Alpha3", "wait 60");
		Assert.True(Vector3.Distance(player.position - new Vector3(-4f, -1f, 6f), cam.position) < 1f);
		Play("Alpha4");
		Assert.True(Vector3.Distance(player.position + new Vector3(-3f, 2f, -6f), cam.position) < 0.5f);
		Play("Alpha1", "wait 60");
		Assert.InRange(cam.position.z, -13f, -6.5f);
	}

	[Fact]
	public void SandboxButtonShowsOneWarriorAtTheSpotAndHandsItTheControls()
	{
		Play("call Challenges LaunchChallenge 8", "wait 150");
		Assert.Null(GameObject.Find("ChallengeManager").GetComponent<TargetChallengeManager>());
		Assert.True(Enumerable.Range(0, 4).All(i => globalValues.matchCharacters[i].activeSelf));

		Play("call Sandbox EnableCharacter 2");
		Assert.Equal(new[] { false, false, true, false }, Enumerable.Range(0, 4).Select(i => globalValues.matchCharacters[i].activeSelf));
		PlayerScript wukong = Fighter(2);
		Assert.Equal(0f, wukong.transform.position.x, 2);
		Play("wait 90");
		Assert.True(GameObject.Find("SandboxSpot").GetComponent<DetectPlayer>().playerDetected);
		Play(Hold("touch RightRun", 20));
		Assert.True(wukong.transform.position.x > 1f);
		Play("wait 30");
		Assert.InRange(Camera.main.transform.position.x - wukong.transform.position.x, -0.1f, 0.1f);
	}

	[Fact]
	public void HudTestSceneControlsSetAndHideSlotZero()
	{
		// This fact starts again on the HudTest scene with Host.Start, after the constructor's
		// Start(true).
		Host.Start(1, false, scene: "HudTest");
		Play("", "call TestHud OnDamageControlValueChange DamageControl=0.5", "call TestHud OnPortraitControlValueChange PortraitControl=2");
		Transform slot = GameObject.Find("Portrait0").transform;
		Assert.Equal("damage8", slot.Find("damagehp").GetComponent<Image>().sprite.name);
		Assert.Equal("portrait2", slot.Find("Mask/portrait").GetComponent<Image>().sprite.name);
		Play("call TestHud OnEnableToggle false");
		Assert.False(Shown("Portrait0"));
	}

	[Fact]
	public void MenuPanelsSlideInAndOutWhileActive()
	{
		Transform upper = GameObject.Find("UpperPanel").transform, lower = GameObject.Find("LowerPanel").transform;
		Play("call MenuCanvas Open 180 -180", "wait 10");
		Assert.True(ms_transitioner.active);
		// At 10 waits the upper panel must lie strictly between 180 and 540, so it has to slide
		// toward 180 rather than jump there.
		Assert.InRange(upper.localPosition.y, 181f, 539f);
		Play("wait 22");
		Assert.False(ms_transitioner.active);
		Assert.Equal(180f, upper.localPosition.y);
		Assert.Equal(-180f, lower.localPosition.y);

		Play("Escape", "wait 5");
		Assert.True(ms_transitioner.active);
		Play("wait 30");
		Assert.Equal(540f, upper.localPosition.y);
		Assert.Equal(-540f, lower.localPosition.y);
	}

	[Fact]
	public void DeviceScaleFollowsTheScreenDiagonalBands()
	{
		// Each row is width, height, dpi and the factor expected on the starting scale of 2. For
		// 1080 by 1920 at 480 dpi the diagonal is about 4.589 inches, and the row expects
		// 4.589/4.7. For 350 by 0 at 100 dpi it is 3.5 inches. 1280 by 720 at 96 dpi and a dpi of
		// 0 both expect 1.2, and z must come out as 1, not 2.
		float[,] screens = { { 320, 240, 160, 0.725f }, { 350, 0, 100, 3.5f / 4.7f }, { 1080, 1920, 480, 4.589f / 4.7f }, { 1280, 720, 96, 1.2f }, { 800, 600, 0, 1.2f } };
		for (int i = 0; i < screens.GetLength(0); i++)
		{
			Screen.width = (int)screens[i, 0];
			Screen.height = (int)screens[i, 1];
			Screen.dpi = screens[i, 2];
			GameObject go = new GameObject("pad");
			go.transform.localScale = new Vector3(2f, 2f, 2f);
			go.AddComponent<AdaptScaleToDevice>();
			Engine.Frame();
			Assert.Equal(2f * screens[i, 3], go.transform.localScale.x, 2);
			Assert.Equal(1f, go.transform.localScale.z);
		}
		// Screen is static, so these values are set again after the loop for the facts that
		// follow.
		Screen.width = 1280;
		Screen.height = 720;
		Screen.dpi = 96f;
	}

	[Fact]
	public void StickTapWithinAFifthOfASecondJumpsAndALongerPressDoesNot()
	{
		Engine.Reset();
		GameObject fighter = new GameObject("fighter");
		fighter.AddComponent<BoxCollider>();
		fighter.AddComponent<FacingControl>();
		PlayerScript ps = fighter.AddComponent<PlayerScript>();
		// PlayerScript and its CommandHandler are disabled, so only what the stick writes into
		// them is read.
		ps.enabled = false;
		GameObject up = new GameObject("Up", typeof(RectTransform));
		up.transform.position = new Vector3(100f, 100f, 0f);
		((RectTransform)up.transform).sizeDelta = new Vector2(50f, 50f);
		JoystickDigitalController stick = up.AddComponent<JoystickDigitalController>();
		stick.buttonName = "Up";
		stick.bttnTransfer = (RectTransform)up.transform;
		stick.commandsHandler = fighter.AddComponent<CommandHandler>();
		stick.commandsHandler.pScript = ps;
		stick.commandsHandler.enabled = false;
		// The touch at 110, 90 lies inside the 50 by 50 Up button placed at 100, 100.
		Touch press = new Touch { position = new Vector2(110f, 90f), phase = TouchPhase.Began };

		// Each pass gives one Began frame, then 20 or 8 stationary frames, then lifts the touch.
		// Up input must be 1 while held and 0 two frames after the lift, and OnJumpDown must be
		// set only for a hold under 12 frames, so the 8-frame pass jumps and the 20-frame pass
		// does not.
		foreach (int frames in new[] { 20, 8 })
		{
			Input.SetTouches(press);
			Engine.Frame();
			press.phase = TouchPhase.Stationary;
			Input.SetTouches(press);
			Engine.Frames(frames);
			Assert.Equal(1f, globalValues.inputVelocity.y);
			Input.SetTouches();
			Engine.Frames(2);
			Assert.Equal(0f, globalValues.inputVelocity.y);
			Assert.Equal(frames < 12, ps.OnJumpDown);
			press.phase = TouchPhase.Began;
		}
	}
}
