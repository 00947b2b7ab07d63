// Stand-in for the Unity engine's Animator: parameters, the current state, speed and root motion.
// What the animator controller asset would do (change states from the parameters, fire animation
// events, give root motion) comes from a RuntimeAnimatorController that the host's scene hands the
// Animator; it is called once a frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The seam for the host's controller (stand-in API): Step runs once a frame for each animator
	/// that uses it, with the frame time already scaled by Animator.speed.
	/// </summary>
	public abstract class RuntimeAnimatorController : Object
	{
		public abstract void Step(Animator animator, float deltaTime);

		/// <summary>
		/// The full path ("Base.Layer.State") of a state asked for by its short name.
		/// </summary>
		public virtual string FullPath(string stateName) { return stateName; }
	}

	public struct AnimatorStateInfo
	{
		readonly string fullPath;

		internal AnimatorStateInfo(string fullPath) { this.fullPath = fullPath ?? ""; }

		static string Short(string path) { return path.Substring(path.LastIndexOf('.') + 1); }

		/// <summary>
		/// Matches the full path or the state's own name.
		/// </summary>
		public bool IsName(string name)
		{
			return name == fullPath || name == Short(fullPath) || fullPath.EndsWith("." + name);
		}

		public int shortNameHash { get { return Animator.StringToHash(Short(fullPath)); } }
	}

	public struct AnimatorTransitionInfo
	{
		public int nameHash { get { return 0; } }
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;

		[NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		[NonSerialized] string state = "";
		[NonSerialized] float stateTime;

		/// <summary>Stand-in API for the controller: root motion of this frame, in world space.</summary>
		[NonSerialized] public Vector3 deltaPosition;

		public Vector3 rootPosition { get; private set; }
		public Quaternion rootRotation { get; private set; }

		/// <summary>Stand-in API for the controller: the current state and its time in seconds.</summary>
		public string currentState { get { return state; } }
		public float timeInState { get { return stateTime; } }

		internal static int StringToHash(string name) { return name == null ? 0 : name.GetHashCode(); }

		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetTrigger(string name) { parameters[name] = true; }

		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
		public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) && v is float f ? f : 0f; }
		public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }

		/// <summary>
		/// Stand-in API for the controller: a trigger stays set until the transition that reads it
		/// here takes it.
		/// </summary>
		public bool TakeTrigger(string name)
		{
			if (!GetBool(name)) return false;
			parameters[name] = false;
			return true;
		}

		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }

		/// <summary>
		/// A normalizedTime of 0 restarts the state even when it is the current one.
		/// </summary>
		public void Play(string stateName, int layer, float normalizedTime)
		{
			string path = runtimeAnimatorController != null ? runtimeAnimatorController.FullPath(stateName) : stateName;
			if (path == state && float.IsNegativeInfinity(normalizedTime)) return;
			state = path;
			stateTime = 0f;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(state); }
		public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex) { return new AnimatorTransitionInfo(); }
		public bool IsInTransition(int layerIndex) { return false; }

		/// <summary>
		/// One frame: the controller steps, then scripts with OnAnimatorMove take the root motion,
		/// or it is applied to the transform.
		/// </summary>
		internal void Tick(float deltaTime)
		{
			float dt = deltaTime * speed;
			stateTime += dt;
			deltaPosition = Vector3.zero;
			if (runtimeAnimatorController != null) runtimeAnimatorController.Step(this, dt);
			rootPosition = transform.position + deltaPosition;
			rootRotation = transform.rotation;
			bool taken = false;
			foreach (MonoBehaviour mb in gameObject.GetComponents<MonoBehaviour>())
			{
				if (mb.GetType().GetMethod("OnAnimatorMove", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) != null)
				{
					taken = true;
					if (mb.enabled) gameObject.SendMessage("OnAnimatorMove", SendMessageOptions.DontRequireReceiver);
					break;
				}
			}
			if (!taken) transform.position = rootPosition;
		}
	}
}
