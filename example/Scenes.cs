/*
 * Builds every scene of the game in code and registers each builder with the engine under a name.
 * Small helpers make plain objects, screen-pixel UI objects, labels, banners and numbered sprites.
 * The scene methods link components by setting their fields directly. Arena lays out the world:
 * camera, floor, platform, ledges, bounds, spawn points, optional targets, managers and music. It
 * then adds the HUD, the touch controls and the popups, in that order. Sandbox builds an Arena and
 * looks up objects by name, so it depends on the names Arena gives them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// The project's scenes, built in code and registered by name: the menu, the arenas that the
	/// challenges' stageName names, and the HUD's test scene.
	/// </summary>
	public static class Scenes
	{
		public static void Register()
		{
			// TargetStage and Stage share one builder and differ only in whether targets are
			// placed.
			Engine.RegisterScene("Menu", Menu);
			Engine.RegisterScene("TargetStage", () => Arena(true));
			Engine.RegisterScene("Stage", () => Arena(false));
			Engine.RegisterScene("Sandbox", Sandbox);
			Engine.RegisterScene("HudTest", HudTest);
		}

		/// <summary>
		/// The listed components are added when the object is constructed, before its position is
		/// set.
		/// </summary>
		static GameObject Obj(string name, Vector3 position, params Type[] components)
		{
			GameObject go = new GameObject(name, components);
			go.transform.position = position;
			return go;
		}

		/// <summary>
		/// A UI object: its position is in screen pixels.
		/// </summary>
		static GameObject UI(string name, GameObject parent, float x, float y, float width, float height)
		{
			GameObject go = new GameObject(name, typeof(RectTransform));
			// The parent is set with worldPositionStays false and the position is set after it, so
			// x and y are always absolute screen pixels, wherever the parent is.
			if (parent != null) go.transform.SetParent(parent.transform, false);
			go.transform.position = new Vector3(x, y, 0f);
			((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
			return go;
		}

		static Text Label(string name, GameObject parent, string text = "")
		{
			// Every label starts at the origin, 200 by 40 pixels, with 40-point text.
			Text label = UI(name, parent, 0f, 0f, 200f, 40f).AddComponent<Text>();
			label.text = text;
			label.fontSize = 40;
			return label;
		}

		static GameObject Banner(string name, GameObject parent, bool active = false)
		{
			// Centred on the 1280 by 720 screen at 600 by 200 pixels, and hidden unless active is
			// passed as true.
			GameObject go = UI(name, parent, 640f, 360f, 600f, 200f);
			go.AddComponent<Image>();
			go.SetActive(active);
			Host.Watch(go);
			return go;
		}

		static Sprite[] Sprites(string prefix, int count)
		{
			Sprite[] list = new Sprite[count];
			// Each sprite is named by the prefix and its index, so Sprites("portrait", 4) gives
			// portrait0 to portrait3.
			for (int i = 0; i < count; i++) list[i] = new Sprite(prefix + i);
			return list;
		}

		static void Menu()
		{
			GameObject challenges = Obj("Challenges", Vector3.zero);
			msChallenge menu = challenges.AddComponent<msChallenge>();
			menu.challenges = Assets.Challenges;
			menu.characterPrefabs = Assets.Warriors;
			menu.loadScreenPrefab = Assets.LoadScreen;

			GameObject canvas = UI("MenuCanvas", null, 640f, 360f, 1280f, 720f);
			canvas.AddComponent<Canvas>();
			ms_transitioner transitioner = canvas.AddComponent<ms_transitioner>();
			// The upper panel spans y 720 to 1080, just above the screen's top edge, and the lower
			// one spans y -360 to 0, just below its bottom edge.
			transitioner.Upper = UI("UpperPanel", canvas, 640f, 900f, 1280f, 360f).AddComponent<MoveTo>();
			transitioner.Lower = UI("LowerPanel", canvas, 640f, -180f, 1280f, 360f).AddComponent<MoveTo>();
			// From and To both start at each panel's own place, so the MoveTo components have a
			// resting position before anything else sets them.
			transitioner.Upper.To = transitioner.Upper.transform.localPosition;
			transitioner.Lower.To = transitioner.Lower.transform.localPosition;
			transitioner.Upper.From = transitioner.Upper.To;
			transitioner.Lower.From = transitioner.Lower.To;
			Host.Watch(transitioner.Upper.transform);
			Host.Watch(transitioner.Lower.transform);
			// The back button closes the panels.
			SendMsgOnEscPress back = canvas.AddComponent<SendMsgOnEscPress>();
			// Close is sent to the canvas, the object that holds the ms_transitioner.
			back.SendTo = canvas;
			back.function = "Close";
		}

		static void Arena(bool targets)
		{
			Obj("Sun", new Vector3(0f, 20f, -10f), typeof(Light));
			GameObject camera = Obj("Main Camera", new Vector3(0f, 3f, -13f), typeof(Camera));
			// The MainCamera tag lets Camera.main find this camera.
			camera.tag = "MainCamera";
			FollowGroupCamera follow = camera.AddComponent<FollowGroupCamera>();
			follow.Xlimits = new Vector2(-10f, 10f);
			follow.Ylimits = new Vector2(0f, 8f);
			follow.CamOffsetSide = new Vector3(-4f, -1f, 6f);
			follow.CamAngleFrontCamera = new Vector3(5f, 0f, 0f);
			follow.CamOffsetFrontCamera = new Vector3(0f, -1.5f, 5f);
			follow.CamOffsetPlacedCamera = new Vector3(3f, 2f, -6f);
			camera.AddComponent<ReduceTimeScale>();

			// The stage: a solid floor, a one-way platform above it, ledges at both ends and the
			// bounds that ring a fighter out.
			GameObject floor = Obj("Floor", Vector3.zero);
			floor.layer = Assets.Collisions;
			// The box is centred at y -0.5 and is 1 high, so its top is at y 0, and it is 16 wide,
			// spanning x -8 to 8.
			Assets.Box(floor, new Vector3(0f, -0.5f, 0f), new Vector3(16f, 1f, 4f), false);
			GameObject platform = Obj("Platform", new Vector3(0f, 3f, 0f));
			platform.tag = "Arena";
			platform.layer = Assets.Collisions;
			// The platform is 0.4 thick around y 3, so its top is at y 3.2, and it spans x -3 to
			// 3.
			Assets.Box(platform, Vector3.zero, new Vector3(6f, 0.4f, 4f), false);
			// The drop zone is a child box 1.8 high above the platform, tagged Platform and on the
			// default layer, while the platform itself is on Collisions.
			GameObject dropZone = Assets.Child("DropZone", platform, new Vector3(0f, 1f, 0f));
			dropZone.tag = "Platform";
			dropZone.layer = 0;
			Assets.Box(dropZone, Vector3.zero, new Vector3(6f, 1.8f, 4f), true);
			foreach (int side in new[] { -1, 1 })
			{
				// Each ledge sits at x ±8.4, just past the floor's ends at ±8. With side -1, the
				// left ledge gets a y angle of 90 and faces right; the right ledge gets -90 and
				// faces left.
				GameObject edge = Obj(side < 0 ? "EdgeLeft" : "EdgeRight", new Vector3(side * 8.4f, -0.9f, 0f));
				edge.tag = "Edge";
				edge.transform.eulerAngles = new Vector3(0f, -side * 90f, 0f);
				Assets.Box(edge, new Vector3(0f, -0.5f, 0f), new Vector3(0.8f, 2f, 2f), true);
				edge.AddComponent<arenaGrabpoint>().Facing = side < 0 ? faceDirection.right : faceDirection.left;
			}
			// Walls stand at x -15 and 15, a floor at y -8 and a ceiling at y 19, each 2 thick and
			// 40 long.
			Vector3[] bounds = { new Vector3(-15f, 4f, 0f), new Vector3(15f, 4f, 0f), new Vector3(0f, -8f, 0f), new Vector3(0f, 19f, 0f) };
			Vector3[] sizes = { new Vector3(2f, 40f, 10f), new Vector3(2f, 40f, 10f), new Vector3(40f, 2f, 10f), new Vector3(40f, 2f, 10f) };
			for (int i = 0; i < bounds.Length; i++)
			{
				GameObject bound = Obj("StageBounds" + i, bounds[i]);
				bound.tag = "Stage Bounds";
				Assets.Box(bound, Vector3.zero, sizes[i], true);
			}

			GameObject arena = Obj("ArenaManager", Vector3.zero);
			ArenaManager manager = arena.AddComponent<ArenaManager>();
			// The horizontal limits of ±9 lie a little beyond the ledges.
			manager.ArenaHorizontalLimits = new[] { -9f, 9f };
			manager.PlayableSurfaces = LayerMask.GetMask("Collisions");
			manager.ArenaCenter = Obj("ArenaCenter", new Vector3(0f, 2f, 0f)).transform;
			float[] spots = { -2f, 4f, -5f, 1f };
			// This writes into spawnSpots without creating the array, so it must already have at
			// least four slots. Spot 0 is at x -2, spot 1 at 4, spot 2 at -5 and spot 3 at 1, all
			// at y 1.
			for (int i = 0; i < spots.Length; i++) manager.spawnSpots[i] = Obj("SpawnSpot" + i, new Vector3(spots[i], 1f, 0f)).transform;
			foreach (float x in new[] { -6f, -3f, 3f, 6f }) Obj("Respawn", new Vector3(x, 1f, 0f)).tag = "Respawn";
			foreach (Vector3 p in new[] { new Vector3(-6f, 2f, 0f), new Vector3(-1f, 1.5f, 0f), new Vector3(4f, 2f, 0f), new Vector3(6f, 1f, 0f) })
				Obj("DroneSpot", p).tag = "RespawnDrone";
			if (targets)
			{
				// Three targets on the hit box layer, at x -6, 3 and 6.
				foreach (float x in new[] { -6f, 3f, 6f })
				{
					GameObject target = Obj("Target", new Vector3(x, 1f, 0f));
					target.tag = "Target";
					target.layer = Assets.HitBoxLayer;
					Assets.Box(target, Vector3.zero, new Vector3(0.8f, 1.6f, 1f), true);
					target.AddComponent<Renderer>();
					target.AddComponent<RandomMaterial>().materials = new[] { new Material("target0"), new Material("target1"), new Material("target2") };
					DamageableObject damageable = target.AddComponent<DamageableObject>();
					damageable.vfxDeath = Assets.TargetBreak;
					HitBox hitbox = target.AddComponent<HitBox>();
					// The HitBox and the DamageableObject reference each other, and both links are
					// set before the scene runs.
					hitbox.objScript = damageable;
					damageable.hitbox = hitbox;
				}
			}
			// Sandbox finds this object by the name ChallengeManager.
			Obj("ChallengeManager", Vector3.zero, typeof(LoadChallengeManager));
			// Obj adds the AudioSource at construction, before PlayMusic, which requires one.
			PlayMusic music = Obj("Music", Vector3.zero, typeof(AudioSource)).AddComponent<PlayMusic>();
			// There are seven tracks, track0 to track6, so PlayMusic.PlaySelectedMusic takes an
			// index from 0 to 6.
			music.tracks = new AudioClip[7];
			for (int i = 0; i < music.tracks.Length; i++) music.tracks[i] = new AudioClip("track" + i);
			Host.Watch(music.GetComponent<AudioSource>());
			Obj("FxManager", Vector3.zero).AddComponent<FxManager>().FxShieldBreak = Assets.ShieldBreak;

			Hud();
			Controls();
			Popups();
		}

		/// <summary>
		/// The sandbox: the arena, where a plain ChallengeManager2 spawns the settings' warriors
		/// (the General type adds no manager), the warrior buttons' SandboxController that shows
		/// one at the spawn spot, and a trigger there that tells when a fighter stands on it.
		/// </summary>
		static void Sandbox()
		{
			// Arena runs first because the lookups below find its ChallengeManager and
			// ArenaManager by name, and would get null without it.
			Arena(false);
			GameObject.Find("ChallengeManager").AddComponent<ChallengeManager2>();
			GameObject ui = UI("Sandbox", null, 640f, 360f, 1280f, 720f);
			ui.AddComponent<Canvas>();
			SandboxController sandbox = ui.AddComponent<SandboxController>();
			sandbox.arenaManager = GameObject.Find("ArenaManager").GetComponent<ArenaManager>();
			GameObject spot = Obj("SandboxSpot", new Vector3(0f, 1f, 0f));
			Assets.Box(spot, Vector3.zero, new Vector3(1f, 2f, 2f), true);
			spot.AddComponent<DetectPlayer>();
			sandbox.spawnSpot = spot.transform;
		}

		/// <summary>
		/// The HUD's test scene: the portraits, and TestHudController with its controls for slot 0
		/// (scrollbars for damage and lives, a slider for the portrait; the visibility toggle's
		/// event hands it a bool). Slot 0's showing and hiding is printed.
		/// </summary>
		static void HudTest()
		{
			GameObject canvas = UI("HudCanvas", null, 640f, 360f, 1280f, 720f);
			canvas.AddComponent<Canvas>();
			// Only the object of portrait 0 is watched in this scene.
			Host.Watch(Portraits(UI("HudController", canvas, 640f, 660f, 1280f, 100f)).portraits[0].gameObject);
			GameObject test = UI("TestHud", canvas, 100f, 400f, 200f, 200f);
			test.AddComponent<TestHudController>();
			// The damage and lives scrollbars and the portrait slider are stacked 60 pixels apart.
			UI("DamageControl", test, 100f, 460f, 180f, 20f).AddComponent<Scrollbar>();
			UI("LivesControl", test, 100f, 400f, 180f, 20f).AddComponent<Scrollbar>();
			UI("PortraitControl", test, 100f, 340f, 180f, 20f).AddComponent<Slider>();
		}

		static void Hud()
		{
			GameObject pause = UI("PauseCanvas", null, 640f, 360f, 1280f, 720f);
			Host.Watch(pause.AddComponent<Canvas>());
			GameObject hudCanvas = UI("HudCanvas", null, 640f, 360f, 1280f, 720f);
			Host.Watch(hudCanvas.AddComponent<Canvas>());
			GameObject hudObject = UI("HudController", hudCanvas, 640f, 660f, 1280f, 100f);
			HudController hud = Portraits(hudObject);
			GameObject remaining = UI("RemainingCount", hudObject, 640f, 600f, 200f, 60f);
			UI("RemainingImage", remaining, 600f, 600f, 40f, 40f).AddComponent<Image>();
			// Three sprites, remaining0 to remaining2.
			remaining.AddComponent<RemainingView>().remainingItems = Sprites("remaining", 3);
			hud.remainingCount = remaining;
			hud.remainingCountText = Label("RemainingText", remaining);
			Host.Watch(hud.remainingCountText);

			GameObject stopwatch = UI("StopwatchController", hudCanvas, 640f, 700f, 300f, 40f);
			Text time = stopwatch.AddComponent<Text>();
			time.fontSize = 40;
			stopwatch.AddComponent<Outline>();
			StopwatchView view2 = stopwatch.AddComponent<StopwatchView>();
			StopwatchController controller = stopwatch.AddComponent<StopwatchController>();
			// The view and the controller are given references to each other.
			controller.view = view2;
			view2.stopwatch = controller;
			hud.stopWatchController = stopwatch;

			GameObject system = UI("ChallengeSystem", hudCanvas, 640f, 360f, 1280f, 720f);
			// The IngameFinish here is given the challenge frame's image to hide.
			system.AddComponent<IngameFinish>().hideTheseImages = new[] { UI("ChallengeFrame", system, 640f, 700f, 400f, 60f).AddComponent<Image>() };
			// Unlike the other banners, the challenge title starts shown, with a TimedDisable time
			// of 3.
			Banner("ChallengeTitle", system, true).AddComponent<TimedDisable>().time = 3f;

			GameObject countdown = UI("MatchCountdown", hudCanvas, 640f, 360f, 600f, 200f);
			// The countdown's canvas starts disabled. Only Ready starts active; GO and RUMBLE are
			// hidden and get the pop-in scale.
			countdown.AddComponent<Canvas>().enabled = false;
			MatchCountdown match = countdown.AddComponent<MatchCountdown>();
			match.CountdownBar = UI("CountdownBar", countdown, 640f, 300f, 400f, 20f).AddComponent<Image>();
			match.Ready = Banner("Ready", countdown, true);
			match.ReadyGO = Banner("ReadyGO", countdown);
			match.ReadyRUMBLE = Banner("ReadyRUMBLE", countdown);
			Pop(match.ReadyGO);
			Pop(match.ReadyRUMBLE);

			GameObject stop = UI("MatchStopCanvas", null, 640f, 360f, 1280f, 720f);
			// VictoryMenuController.onSaveMeAdResult later reaches this canvas through
			// MatchStopCanvas.self, disables it and hides the same four banners.
			stop.AddComponent<Canvas>().enabled = false;
			MatchStopCanvas banners = stop.AddComponent<MatchStopCanvas>();
			banners.EndFail = Banner("EndFail", stop);
			banners.EndClear = Banner("EndClear", stop);
			banners.EndKnockout = Banner("EndKnockout", stop);
			banners.EndTimeUp = Banner("EndTimeUp", stop);
			// Only the fail banner shakes, for 0.5 s with an amplitude of 10.
			ShakeFor shake = banners.EndFail.AddComponent<ShakeFor>();
			shake.Duration = 0.5f;
			shake.Amplitude = 10f;
		}

		/// <summary>
		/// The HudController on hudObject with its four portraits, whose sprites are watched.
		/// </summary>
		static HudController Portraits(GameObject hudObject)
		{
			HudController hud = hudObject.AddComponent<HudController>();
			hud.portraitSpriteArray = Sprites("portrait", 4);
			hud.portraits = new PortraitView[4];
			for (int i = 0; i < 4; i++)
			{
				// The portraits sit 300 pixels apart at x 200, 500, 800 and 1100, on the HUD
				// strip's line at y 660.
				GameObject portrait = UI("Portrait" + i, hudObject, 200f + 300f * i, 660f, 250f, 80f);
				Host.Watch(UI("hpbar", portrait, 0f, 0f, 100f, 20f).AddComponent<Image>());
				Host.Watch(UI("damagehp", portrait, 0f, 0f, 100f, 20f).AddComponent<Image>());
				// The portrait image sits inside a Mask object of the same 80 by 80 size.
				Host.Watch(UI("portrait", UI("Mask", portrait, 0f, 0f, 80f, 80f), 0f, 0f, 80f, 80f).AddComponent<Image>());
				Label("playerLabel", portrait);
				PortraitView view = portrait.AddComponent<PortraitView>();
				// Six lives sprites, lives0 to lives5, and 24 damage sprites, damage0 to damage23.
				view.healthLevels = Sprites("lives", 6);
				view.hpSprite = Sprites("damage", 24);
				hud.portraits[i] = view;
			}
			return hud;
		}

		/// <summary>
		/// A banner that pops in each time it shows.
		/// </summary>
		static void Pop(GameObject banner)
		{
			ScaleTo scale = banner.AddComponent<ScaleTo>();
			// The curve overshoots to 1.2 at 70% of the time and then settles at 1. Over 0.3 s,
			// the banner grows from 0.2 scale past full size and back.
			scale.Curve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.7f, 1.2f), new Keyframe(1f, 1f));
			scale.Duration = 0.3f;
			scale.StartScale = new Vector3(0.2f, 0.2f, 1f);
			scale.EndScale = Vector3.one;
			// With disableAfter false, the banner stays shown after the pop.
			scale.disableAfter = false;
		}

		/// <summary>
		/// The on-screen controls under TouchPadControls, and the arrow-key stick on it.
		/// </summary>
		static void Controls()
		{
			GameObject buttonsCanvas = UI("ButtonsCanvas", null, 640f, 360f, 1280f, 720f);
			Host.Watch(buttonsCanvas.AddComponent<Canvas>());
			GameObject pad = UI("TouchPadControls", buttonsCanvas, 640f, 100f, 1280f, 200f);
			pad.AddComponent<JoystickController>();
			pad.AddComponent<AdaptScaleToDevice>();
			IngameFinish hide = pad.AddComponent<IngameFinish>();
			string[] buttons = { "Attack", "Special", "Defend", "Jump" };
			string[] sticks = { "Up", "Down", "LeftWalk", "LeftRun", "RightWalk", "RightRun" };
			// images holds the four buttons at indices 0 to 3 and the six stick parts at 4 to 9,
			// and all ten go to the IngameFinish.
			Image[] images = new Image[buttons.Length + sticks.Length];
			for (int i = 0; i < buttons.Length; i++)
			{
				// The buttons sit at x 900, 990, 1080 and 1170, all at y 100.
				GameObject go = UI(buttons[i], pad, 900f + 90f * i, 100f, 80f, 80f);
				images[i] = go.AddComponent<Image>();
				ActionButtonController button = go.AddComponent<ActionButtonController>();
				button.buttonName = buttons[i];
				button.bttnTransfer = (RectTransform)go.transform;
			}
			// The stick parts form a cross around (150, 100). Up is at y 170 and Down at y 30; the
			// walk parts sit 60 pixels to each side and the run parts 120.
			float[] x = { 150f, 150f, 90f, 30f, 210f, 270f };
			float[] y = { 170f, 30f, 100f, 100f, 100f, 100f };
			for (int i = 0; i < sticks.Length; i++)
			{
				GameObject go = UI(sticks[i], pad, x[i], y[i], 58f, 58f);
				images[buttons.Length + i] = go.AddComponent<Image>();
				JoystickDigitalController stick = go.AddComponent<JoystickDigitalController>();
				stick.buttonName = sticks[i];
				stick.bttnTransfer = (RectTransform)go.transform;
			}
			hide.hideTheseImages = images;
		}

		static void Popups()
		{
			GameObject canvas = UI("PopupCanvas", null, 640f, 360f, 1280f, 720f);
			canvas.AddComponent<Canvas>();
			VictoryMenuController popups = canvas.AddComponent<VictoryMenuController>();
			// The end popup and every child made hidden by Banner start hidden.
			popups.endPopup = Banner("EndPopup", canvas);
			popups.victoryTitle = Banner("VictoryTitle", popups.endPopup);
			popups.defeatTitle = Banner("DefeatTitle", popups.endPopup);
			popups.timeText = Label("EndTime", popups.endPopup);
			popups.starImages = new[] { Banner("Star1", popups.endPopup), Banner("Star2", popups.endPopup), Banner("Star3", popups.endPopup) };
			popups.newBestMark = Banner("NewBest", popups.endPopup);
			popups.destroyedText = Label("EndDestroyed", popups.endPopup);
			// RankLoading starts shown with a looping spinner. showEndPopup hides it after a loss,
			// and showRanking hides it when a rank arrives.
			popups.RankLoading = Banner("RankLoading", popups.endPopup, true);
			SpinFor spinner = popups.RankLoading.AddComponent<SpinFor>();
			spinner.loop = true;
			spinner.SpinSpeed = new Vector3(0f, 0f, -180f);
			popups.RankLogin = Banner("RankLogin", popups.endPopup);
			popups.RankFailed = Banner("RankFailed", popups.endPopup);
			popups.rankText = Label("RankText", popups.endPopup);
			// The rank text starts hidden; showRanking fills it in and shows it.
			popups.rankText.gameObject.SetActive(false);
			popups.survivalPopup = Banner("SurvivalPopup", canvas);
			popups.survivalScoreText = Label("SurvivalScore", popups.survivalPopup);
			popups.survivalTimeText = Label("SurvivalTime", popups.survivalPopup);
			popups.saveMePopup = Banner("SaveMePopup", canvas);
			DelayActivate next = popups.endPopup.AddComponent<DelayActivate>();
			next.Delay = 1f;
			// NextButton starts hidden and goes to a DelayActivate with a delay of 1 on the end
			// popup.
			next.toEnable = Banner("NextButton", popups.endPopup);
		}
	}
}
