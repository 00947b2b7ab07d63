// Stand-in for the Unity engine's player loop. Engine is the host's runner (stand-in API, not
// Unity's): scenes registered by name with a builder, loading, frames of a fixed time step, and
// the lifecycle messages, coroutines, invokes and destroys the scripts rely on. Time, Debug and
// Application are the engine's own static classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Unscaled length of one frame in seconds.</summary>
		const float frameTime = 1f / 60f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static bool buildingAssets;
		internal static int frameCount;
		static int deferLifecycle;
		static bool inEndOfFrame;
		static bool inFrame;
		static double time;
		static float fixedAccumulator;
		static string pendingScene;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Invocation> destroyQueue = new List<Invocation>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		class Invocation
		{
			public MonoBehaviour owner;
			public Object target;
			public string method;
			public float time;
		}

		internal static string sceneName { get; private set; } = "";

		/// <summary>Called with the scene's name after each load.</summary>
		public static event Action<string> sceneLoaded;

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>
		/// Loads at once between frames; asked during a frame (Application.LoadLevel) it takes
		/// effect at the end of that frame.
		/// </summary>
		public static void LoadScene(string name)
		{
			if (inFrame) pendingScene = name;
			else DoLoad(name);
		}

		internal static void RequestLoad(string name) { pendingScene = name; }

		/// <summary>
		/// Builds assets (prefabs): objects made inside stay outside the scene and get no messages
		/// until they are instantiated.
		/// </summary>
		public static GameObject BuildAsset(Func<GameObject> build)
		{
			bool was = buildingAssets;
			buildingAssets = true;
			try { return build(); }
			finally { buildingAssets = was; }
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++) Frame();
		}

		public static void Frame()
		{
			inFrame = true;
			frameCount++;
			float dt = frameTime * Time.timeScale;
			time += dt;
			Time.time = (float)time;
			Time.deltaTime = dt;
			Time.unscaledDeltaTime = frameTime;

			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.live && !mb.started && !mb.destroyed)
				{
					mb.started = true;
					if (Call(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine, null);
				}
			}

			fixedAccumulator += dt;
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = dt;

			Broadcast("Update");
			RunCoroutines(false);
			RunInvokes();
			foreach (GameObject go in objects.ToArray())
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is Animator a && a.enabled && go.activeInHierarchy && !a.destroyed) a.Tick(dt);
				}
			}
			Broadcast("LateUpdate");
			inEndOfFrame = true;
			RunCoroutines(true);
			inEndOfFrame = false;
			RunDestroys();
			Input.EndFrame();
			inFrame = false;
			if (pendingScene != null)
			{
				string s = pendingScene;
				pendingScene = null;
				DoLoad(s);
			}
		}

		/// <summary>
		/// Forgets every object, scene, timer and contact, and sets the clock back to zero.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			scenes.Clear();
			pendingScene = null;
			sceneName = "";
			frameCount = 0;
			time = 0;
			fixedAccumulator = 0f;
			Time.time = 0f;
			Time.timeScale = 1f;
			Physics.ResetState();
			Input.SetKeys();
			Input.SetTouches();
			Input.EndFrame();
		}

		static void DoLoad(string name)
		{
			if (!scenes.TryGetValue(name, out Action build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null && !go.kept && !go.destroyed) DestroyNow(go);
			}
			sceneName = name;
			deferLifecycle++;
			try { build(); }
			finally { deferLifecycle--; }
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null && go.activeSelf && !go.destroyed) Activate(go);
			}
			sceneLoaded?.Invoke(name);
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (GameObject go in objects.ToArray())
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour mb) yield return mb;
				}
			}
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.live && mb.started && !mb.destroyed && FindMethod(mb.GetType(), message) != null) Call(mb, message);
			}
		}

		// ---- lifecycle ----

		internal static void Register(GameObject go)
		{
			objects.Add(go);
			go.inScene = true;
		}

		static bool Deferred(GameObject go) { return !go.inScene || deferLifecycle > 0; }

		internal static void ComponentAdded(Component c)
		{
			if (Deferred(c.gameObject) || !c.gameObject.activeInHierarchy) return;
			if (c is MonoBehaviour mb) Wake(mb);
			else c.OnLiveChanged(!(c is Behaviour b) || b.enabled);
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (Deferred(go)) return;
			if (nowActive) Activate(go);
			else Deactivate(go);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			GameObject go = b.gameObject;
			if (go == null || Deferred(go) || !go.activeInHierarchy) return;
			if (!(b is MonoBehaviour mb))
			{
				b.OnLiveChanged(b.enabled);
				return;
			}
			if (!mb.awoken) return;
			if (mb.enabled && !mb.live)
			{
				mb.live = true;
				Call(mb, "OnEnable");
			}
			else if (!mb.enabled && mb.live)
			{
				mb.live = false;
				Call(mb, "OnDisable");
			}
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (mb.enabled && !mb.live && !mb.destroyed && mb.gameObject.activeInHierarchy)
			{
				mb.live = true;
				Call(mb, "OnEnable");
			}
		}

		static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed || !go.activeInHierarchy) continue;
				if (c is MonoBehaviour mb) Wake(mb);
				else c.OnLiveChanged(!(c is Behaviour b) || b.enabled);
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf && go.activeInHierarchy) Activate(child.gameObject);
			}
		}

		static void Deactivate(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
			}
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour mb)
				{
					StopCoroutines(mb, null);
					if (mb.live)
					{
						mb.live = false;
						Call(mb, "OnDisable");
					}
				}
				else c.OnLiveChanged(false);
			}
		}

		// ---- objects ----

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone;
			deferLifecycle++;
			try
			{
				clone = CloneTree(src, map);
				foreach (KeyValuePair<object, object> pair in map)
				{
					if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
				}
				clone.name = src.name + "(Clone)";
				if (position.HasValue) clone.transform.position = position.Value;
				if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			}
			finally { deferLifecycle--; }
			if (!Deferred(clone) && clone.activeSelf) Activate(clone);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			GameObject dst = src.transform is RectTransform
				? new GameObject(src.name, typeof(RectTransform))
				: new GameObject(src.name);
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.SetActive(src.activeSelf);
			if (src.transform is RectTransform srt) ((RectTransform)dst.transform).sizeDelta = srt.sizeDelta;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = dst;
				dst.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children)
			{
				GameObject childCopy = CloneTree(child.gameObject, map);
				childCopy.transform.SetParent(dst.transform, false);
				childCopy.transform.localPosition = child.localPosition;
				childCopy.transform.localRotation = child.localRotation;
				childCopy.transform.localScale = child.localScale;
			}
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			return dst;
		}

		/// <summary>
		/// Copies what the engine serializes: public fields that are not [NonSerialized], and
		/// [SerializeField] ones.
		/// </summary>
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (f.IsInitOnly) continue;
#pragma warning disable SYSLIB0050
					if (!(f.IsPublic && (f.Attributes & FieldAttributes.NotSerialized) == 0) && !f.IsDefined(typeof(SerializeField), false)) continue;
#pragma warning restore SYSLIB0050
					f.SetValue(dst, CloneValue(f.GetValue(src) ?? Blank(f.FieldType), map));
				}
			}
		}

		/// <summary>
		/// What the engine's serializer makes of an empty field: an empty array or list, or a new
		/// instance of a [Serializable] class.
		/// </summary>
		static object Blank(Type t)
		{
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
			if (Serializable(t)) return Activator.CreateInstance(t, true);
			return null;
		}

		static bool Serializable(Type t)
		{
			return t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && !t.FullName.StartsWith("System.");
		}

		static object CloneValue(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
			Type t = value.GetType();
			if (t.IsValueType || value is string) return value;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) copy.Add(CloneValue(item, map));
				return copy;
			}
			if (Serializable(t))
			{
				object copy = Activator.CreateInstance(t, true);
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (obj == null) return;
			destroyQueue.Add(new Invocation { target = obj, time = Time.time + delay });
		}

		static void RunDestroys()
		{
			foreach (Invocation d in destroyQueue.ToArray())
			{
				if (d.time > Time.time + 1e-5f) continue;
				destroyQueue.Remove(d);
				if (d.target.destroyed) continue;
				if (d.target is GameObject go) DestroyNow(go);
				else if (d.target is Component c && !(c is Transform)) DestroyComponent(c);
				else d.target.destroyed = true;
			}
		}

		static void DestroyNow(GameObject go)
		{
			if (go.destroyed) return;
			if (go.inScene && go.activeInHierarchy) Deactivate(go);
			foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is Transform)) DestroyComponent(c);
			}
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			objects.Remove(go);
			go.transform.destroyed = true;
			go.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				StopCoroutines(mb, null);
				if (mb.live)
				{
					mb.live = false;
					Call(mb, "OnDisable");
				}
				if (mb.awoken) Call(mb, "OnDestroy");
			}
			c.gameObject.components.Remove(c);
			c.destroyed = true;
		}

		internal static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (GameObject go in objects)
			{
				if (!go.activeInHierarchy || go.destroyed) continue;
				if (go is T g) list.Add(g);
				foreach (Component c in go.components) if (c is T t && !c.destroyed) list.Add(t);
			}
			return list.ToArray();
		}

		// ---- messages ----

		static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod) { found = m; break; }
				}
			}
			methods[(type, name)] = found;
			return found;
		}

		static object Call(MonoBehaviour mb, string name) { return Call(mb, FindMethod(mb.GetType(), name), null, false); }

		static object Call(MonoBehaviour mb, MethodInfo m, object arg, bool hasArg)
		{
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				args = new object[] { hasArg ? arg : (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return null;
		}

		/// <summary>
		/// Every component that has the method gets it, enabled or not.
		/// </summary>
		internal static void SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				MethodInfo m = FindMethod(mb.GetType(), name);
				if (m == null) continue;
				received = true;
				Call(mb, m, value, hasValue);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// ---- coroutines and invokes ----

		internal static IEnumerator CallForRoutine(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + name + "' couldn't be started!");
				return null;
			}
			return Call(mb, m, null, false) as IEnumerator;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
		{
			if (mb.destroyed || !mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = mb, routine = routine, methodName = methodName };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			while (true)
			{
				bool more;
				try { more = co.routine.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					more = false;
				}
				if (co.stopped) return;
				if (!more)
				{
					co.done = true;
					return;
				}
				object y = co.routine.Current;
				co.waitingFor = null;
				co.atEndOfFrame = false;
				co.resumeTime = 0f;
				co.resumeFrame = frameCount + 1;
				if (y is WaitForSeconds w) co.resumeTime = Time.time + w.seconds;
				else if (y is WaitForEndOfFrame)
				{
					co.atEndOfFrame = true;
					co.resumeFrame = inEndOfFrame || !inFrame ? frameCount + 1 : frameCount;
				}
				else if (y is Coroutine inner)
				{
					if (inner.done || inner.stopped) continue;
					co.waitingFor = inner;
				}
				return;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.stopped || co.done) continue;
				if (co.owner.destroyed)
				{
					co.stopped = true;
					continue;
				}
				if (co.atEndOfFrame != endOfFrame || frameCount < co.resumeFrame) continue;
				if (co.waitingFor != null && !co.waitingFor.done && !co.waitingFor.stopped) continue;
				if (Time.time + 1e-5f < co.resumeTime) continue;
				Advance(co);
			}
			coroutines.RemoveAll(c => c.stopped || c.done);
		}

		internal static void StopCoroutines(MonoBehaviour mb, string methodName)
		{
			foreach (Coroutine co in coroutines)
			{
				if (co.owner == (object)mb && (methodName == null || co.methodName == methodName)) co.stopped = true;
			}
		}

		internal static void AddInvoke(MonoBehaviour mb, string method, float delay)
		{
			invokes.Add(new Invocation { owner = mb, method = method, time = Time.time + delay });
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.owner.destroyed) invokes.Remove(i);
				else if (Time.time + 1e-5f >= i.time)
				{
					invokes.Remove(i);
					Call(i.owner, i.method);
				}
			}
		}
	}

	public static class Time
	{
		/// <summary>
		/// Advances only when Engine.Frame runs, by a fixed 1/60 s times timeScale, unlike Unity,
		/// where it follows real elapsed time. With timeScale 0.5, each frame adds 1/120 s, about
		/// 0.00833 s, whatever the wall clock does. Inside FixedUpdate it also keeps the frame's
		/// value, whereas Unity returns the fixed-step time there.
		/// </summary>
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Set to 1/60 s by every frame here, and 0 before the first frame. In Unity it is the real
		/// length of the last frame.
		/// </summary>
		public static float unscaledDeltaTime { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
	}

	public static class Debug
	{
		/// <summary>
		/// These write one line to standard output with a plain prefix. Unity sends the message to
		/// the Console window and the log file with its stack trace.
		/// </summary>
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }

		public static void LogException(Exception exception)
		{
			// Only the first line of the stack trace is printed, or none for an exception that was
			// never thrown. Unity logs the whole trace.
			string at = exception.StackTrace == null ? "" : exception.StackTrace.Split('\n')[0].Trim();
			Console.WriteLine("Exception: " + exception.GetType().Name + ": " + exception.Message + " " + at);
		}

		/// <summary>
		/// Draws nothing here, unlike Unity, which shows the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, LinuxEditor = 16 }

	/// <summary>
	/// The stand-in plays the editor.
	/// </summary>
	public static class Application
	{
		public static bool isEditor { get { return true; } }
		public static bool isMobilePlatform { get { return false; } }
		/// <summary>
		/// Fixed to LinuxEditor whatever system the host runs on, unlike Unity, which reports the
		/// platform actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxEditor; } }
		public static string loadedLevelName { get { return Engine.sceneName; } }

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
	}
}
