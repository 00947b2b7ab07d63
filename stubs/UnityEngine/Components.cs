// Stand-in for the Unity engine's plain components and services (rendering, light, camera,
// particles, audio, assets, PlayerPrefs, Screen, SystemInfo): they hold what is set on them and
// draw or play nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Material(string name) { this.name = name; }

		/// <summary>Nothing reads a material's properties back here, so they are not kept.</summary>
		public void SetFloat(string name, float value) { }
		public void SetColor(string name, Color value) { }
	}

	public class Renderer : Component
	{
		public Material[] sharedMaterials = new Material[0];
		[NonSerialized] Material[] instances;

		public Material sharedMaterial
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set
			{
				// Only the first slot changes; the others are kept.
				if (sharedMaterials.Length == 0) sharedMaterials = new Material[1];
				sharedMaterials[0] = value;
				instances = null;
			}
		}

		/// <summary>
		/// This renderer's own copies of its materials, made on first use as in the engine.
		/// </summary>
		public Material[] materials
		{
			get
			{
				if (instances == null || instances.Length != sharedMaterials.Length)
				{
					instances = new Material[sharedMaterials.Length];
					for (int i = 0; i < instances.Length; i++) instances[i] = sharedMaterials[i] == null ? null : new Material(sharedMaterials[i].name);
				}
				return instances;
			}
			set { instances = value; }
		}
	}

	public class Mesh : Object
	{
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes) { }
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
	}

	public enum LightShadows { None, Soft }

	public class Light : Behaviour
	{
		public LightShadows shadows;
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// The enabled camera tagged "MainCamera" on an active object.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in Object.FindObjectsOfType<Camera>()) if (c.enabled && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}
	}

	public class Canvas : Behaviour { }

	public class ParticleSystem : Component
	{
		public bool playOnAwake = true;
		[NonSerialized] bool playing;

		public bool isPlaying { get { return playing; } }
		public void Play(bool withChildren) { playing = true; }
		public void Stop(bool withChildren) { playing = false; }
		public void Clear(bool withChildren) { }

		internal override void OnLiveChanged(bool live) { playing = live && playOnAwake; }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		[NonSerialized] public AudioClip lastOneShot;
		[NonSerialized] bool playing;

		public bool isPlaying { get { return playing; } }
		public void Play() { playing = clip != null; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { lastOneShot = clip; }
	}

	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			T instance = (T)Activator.CreateInstance(typeof(T), true);
			instance.name = typeof(T).Name;
			return instance;
		}
	}

	public static class Resources
	{
		/// <summary>No asset is held under a Resources path here.</summary>
		public static Object Load(string path) { return null; }
	}

	/// <summary>
	/// Kept for the process.
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();

		/// <summary>Stand-in API: every record, for the host to show.</summary>
		public static IEnumerable<KeyValuePair<string, object>> All { get { return values; } }

		public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static float GetFloat(string key, float defaultValue) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	/// <summary>
	/// The screen the host reports; the setters are stand-in API.
	/// </summary>
	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static float dpi { get; set; } = 96f;
	}

	public static class SystemInfo
	{
		/// <summary>Megabytes; the setter is stand-in API.</summary>
		public static int graphicsMemorySize { get; set; } = 1024;
	}
}
