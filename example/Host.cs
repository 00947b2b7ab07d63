using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
	/// <summary>
	/// The host's part: it hands the scripts what the engine and the editor would, runs one frame
	/// per typed line, and prints what a player would see change.
	/// </summary>
	public static class Host
	{
		static readonly List<KeyValuePair<Object, Func<string>>> watched = new List<KeyValuePair<Object, Func<string>>>();
		static readonly string[] effects = { "SpawnFx(Clone)", "ExplodeFx(Clone)", "ShieldBreakFx(Clone)", "FeetDustFx(Clone)", "JumpDustFx(Clone)", "FallDustFx(Clone)" };
		static readonly string[] sounds = { "Footstep" };
		static readonly HashSet<GameObject> seenEffects = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);
		static readonly List<Transform> watchedPanels = new List<Transform>();
		static readonly Dictionary<Transform, Vector3> lastPlaces = new Dictionary<Transform, Vector3>();
		static float lastTimeScale = 1f;
		static readonly Dictionary<Object, string> shown = new Dictionary<Object, string>(ReferenceEqualityComparer.Instance);
		static HashSet<string> touched = new HashSet<string>();
		static bool subscribed;
		static float loadAlpha = -1f;
		static string loadState = "";

		/// <summary>A banner or popup whose showing and hiding is printed.</summary>
		public static void Watch(GameObject go) { Watch(go, () => (go.activeInHierarchy ? "+ " : "- ") + go.name); }

		/// <summary>A canvas whose turning on and off is printed.</summary>
		public static void Watch(Canvas canvas) { Watch(canvas, () => (canvas.enabled ? "+ " : "- ") + canvas.name); }

		/// <summary>A text whose changes are printed.</summary>
		public static void Watch(Text text) { Watch(text, () => text.isActiveAndEnabled && text.text != "" ? text.name + ": " + text.text : ""); }

		/// <summary>A HUD portrait's image whose sprite changes are printed.</summary>
		public static void Watch(Image image)
		{
			Watch(image, () => image.isActiveAndEnabled && image.sprite != null ? image.GetComponentInParent<PortraitView>().name + " " + image.sprite.name : "");
		}

		/// <summary>A music source whose track is printed as it starts.</summary>
		public static void Watch(AudioSource music) { Watch(music, () => music.isPlaying ? "music " + music.clip.name : ""); }

		static void Watch(Object target, Func<string> line) { watched.Add(new KeyValuePair<Object, Func<string>>(target, line)); }

		/// <summary>A sliding panel whose place is printed each time it comes to rest.</summary>
		public static void Watch(Transform panel) { watchedPanels.Add(panel); }

		/// <summary>
		/// A new session: the engine's settings and the editor's switches, the assets, the scenes,
		/// then the menu or the scene named.
		/// </summary>
		public static void Start(int seed, bool unlockAll, bool logHits = false, bool logAi = false, string scene = "Menu")
		{
			Engine.Reset();
			watched.Clear();
			seenEffects.Clear();
			watchedPanels.Clear();
			lastPlaces.Clear();
			lastTimeScale = 1f;
			shown.Clear();
			touched.Clear();
			if (!subscribed) Engine.sceneLoaded += name => Print("scene " + name + " loaded");
			subscribed = true;
			UnityEngine.Random.InitState(seed);
			globalValues.SessionLoginRequested = false;
			globalValues.newUnlockedChallengeID = -1;
			msChallenge.currentSettings = null;
			RASettings.EnableJoystickInEditor = true;
			RASettings.UnlockEveryChallenge = unlockAll;
			RASettings.LogHurtHitBoxes = logHits;
			RASettings.LogAi = logAi;
			RASettings.HideHudOnStart = false;
			Assets.Build();
			Scenes.Register();
			Engine.LoadScene(scene);
			Report();
		}

		/// <summary>
		/// One typed line: the keys and on-screen controls ("touch NAME") held for a frame, a UI
		/// event ("call OBJECT METHOD ARG..."), or "wait N" frames without input.
		/// </summary>
		public static void Line(string line)
		{
			string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 2 && words[0] == "wait")
			{
				for (int i = int.Parse(words[1]); i > 0; i--) Frame();
				return;
			}
			if (words.Length >= 3 && words[0] == "call")
			{
				Call(words[1], words[2], words[3..]);
				Frame();
				return;
			}
			List<KeyCode> keys = new List<KeyCode>();
			List<string> touches = new List<string>();
			for (int i = 0; i < words.Length; i++)
			{
				if (words[i] == "touch" && i + 1 < words.Length) touches.Add(words[++i]);
				else if (Enum.TryParse(words[i], out KeyCode key)) keys.Add(key);
				else Print("unknown key " + words[i]);
			}
			Frame(keys.ToArray(), touches.ToArray());
		}

		public static void Frame(KeyCode[] keys = null, string[] touches = null)
		{
			Input.SetKeys(keys ?? new KeyCode[0]);
			Touch(touches ?? new string[0]);
			Engine.Frame();
			Report();
		}

		/// <summary>
		/// Buttons get the event system's down, stay and up; sticks get a touch on their rectangle.
		/// </summary>
		static void Touch(string[] names)
		{
			HashSet<string> now = new HashSet<string>(names);
			HashSet<string> all = new HashSet<string>(now);
			all.UnionWith(touched);
			List<UnityEngine.Touch> touches = new List<UnityEngine.Touch>();
			GameObject pad = GameObject.Find("TouchPadControls");
			foreach (string name in all)
			{
				Transform control = pad == null ? null : pad.transform.Find(name);
				if (control == null)
				{
					Print("no on-screen control " + name);
					continue;
				}
				bool held = now.Contains(name), was = touched.Contains(name);
				ActionButtonController button = control.GetComponent<ActionButtonController>();
				if (button != null)
				{
					if (held && !was) button.OnTouchDown();
					else if (held) button.OnTouchStay();
					else button.OnTouchUp();
				}
				else if (held)
				{
					touches.Add(new UnityEngine.Touch { fingerId = touches.Count, position = control.position, phase = was ? TouchPhase.Stationary : TouchPhase.Began });
				}
			}
			Input.SetTouches(touches.ToArray());
			touched = now;
		}

		/// <summary>
		/// As a button's OnClick wired in the scene would: the public method on the named active
		/// object's components.
		/// </summary>
		public static void Call(string objectName, string method, params string[] args)
		{
			Print("> " + objectName + "." + method + " " + string.Join(" ", args));
			GameObject go = GameObject.Find(objectName);
			if (go == null)
			{
				Print("no active object " + objectName);
				return;
			}
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
			{
				foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
				{
					ParameterInfo[] ps = m.GetParameters();
					if (m.Name != method || ps.Length != args.Length) continue;
					object[] values = new object[args.Length];
					for (int i = 0; i < args.Length; i++)
					{
						Type t = ps[i].ParameterType;
						values[i] = typeof(Component).IsAssignableFrom(t) ? Control(args[i], t)
							: t.IsEnum ? Enum.Parse(t, args[i]) : Convert.ChangeType(args[i], t, CultureInfo.InvariantCulture);
					}
					try { m.Invoke(mb, values); }
					catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
					return;
				}
			}
			Print("no " + method + " on " + objectName);
		}

		/// <summary>
		/// A UI control that its event hands on: "NAME" for the component on the named active
		/// object, "NAME=VALUE" with the control (scrollbar, slider) moved to VALUE first.
		/// </summary>
		static Component Control(string arg, Type type)
		{
			string[] parts = arg.Split('=');
			GameObject go = GameObject.Find(parts[0]);
			Component control = go == null ? null : go.GetComponent(type);
			if (control != null && parts.Length > 1) type.GetField("value").SetValue(control, float.Parse(parts[1], CultureInfo.InvariantCulture));
			return control;
		}

		static void Print(string message)
		{
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[{0:F2}s] {1}", Time.time, message));
		}

		static void Report()
		{
			// A change is printed, and so is what shows at first; a banner that goes with its scene
			// is printed as hidden.
			foreach (KeyValuePair<Object, Func<string>> watch in watched.ToArray())
			{
				shown.TryGetValue(watch.Key, out string last);
				if (watch.Key == null)
				{
					if (last != null && last.StartsWith("+ ")) Print("- " + last.Substring(2));
					watched.Remove(watch);
					continue;
				}
				string line = watch.Value();
				if (line != last && line != "" && (last != null || !line.StartsWith("- "))) Print(line);
				shown[watch.Key] = line;
			}
			foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
			{
				if (System.Array.IndexOf(effects, go.name) >= 0 && seenEffects.Add(go)) Print("* " + go.name.Replace("(Clone)", "") + " at " + go.transform.position);
			}
			seenEffects.RemoveWhere(go => go == null);
			// Each one-shot sound is heard once.
			foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>())
			{
				if (source.lastOneShot != null && System.Array.IndexOf(sounds, source.lastOneShot.name) >= 0) Print("* " + source.lastOneShot.name + " at " + source.transform.position);
				source.lastOneShot = null;
			}
			watchedPanels.RemoveAll(p => p == null);
			foreach (Transform panel in watchedPanels)
			{
				Vector3 place = panel.localPosition;
				string at = "at " + place;
				bool seen = lastPlaces.TryGetValue(panel, out Vector3 before);
				lastPlaces[panel] = place;
				if (!seen) shown[panel] = at;
				else if (before == place && shown[panel] != at) Print(panel.name + " " + (shown[panel] = at));
			}
			if (Time.timeScale != lastTimeScale) Print("time scale " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
			lastTimeScale = Time.timeScale;
			GameObject load = GameObject.Find("LoadScreen(Clone)");
			float alpha = load == null ? -1f : load.GetComponent<Image>().color.a;
			string fade = load == null ? (loadState == "" ? "" : "gone") : alpha > loadAlpha ? "fading in" : alpha < loadAlpha ? "fading out" : loadState;
			if (fade != loadState && !(fade == "gone" && loadState == "gone")) Print("LoadScreen " + fade);
			loadState = fade == "gone" ? "" : fade;
			loadAlpha = alpha;
		}

		/// <summary>
		/// The screen at the end of the input: the texts shown, the banners and popups up, then the
		/// records kept.
		/// </summary>
		public static void PrintScreen()
		{
			Console.WriteLine("== screen ==");
			foreach (Text text in Object.FindObjectsOfType<Text>())
			{
				if (text.enabled && text.text != "") Console.WriteLine("  " + text.name + ": " + text.text);
			}
			foreach (KeyValuePair<Object, Func<string>> watch in watched)
			{
				if (watch.Key is GameObject go && go.activeInHierarchy) Console.WriteLine("  [" + go.name + "]");
			}
			Console.WriteLine("== records ==");
			foreach (KeyValuePair<string, object> record in PlayerPrefs.All)
			{
				Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0} = {1}", record.Key, record.Value));
			}
			if (globalValues.newUnlockedChallengeID >= 0) Console.WriteLine("  newly unlocked challenge: " + globalValues.newUnlockedChallengeID);
		}
	}
}
