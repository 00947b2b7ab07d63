// Stand-in for the Unity engine's input: keys, the arrow-key axes and touches, fed by the host
// before each frame (SetKeys and SetTouches are stand-in API).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27, Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, I = 105, J, K, L, P = 112,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276
	}

	public enum TouchPhase { Began, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> last = new HashSet<KeyCode>();
		static Touch[] current = new Touch[0];

		/// <summary>The keys held from the next frame on.</summary>
		public static void SetKeys(params KeyCode[] keys) { held = new HashSet<KeyCode>(keys); }

		/// <summary>The touches on the screen from the next frame on.</summary>
		public static void SetTouches(params Touch[] touches) { current = touches; }

		internal static void EndFrame() { last = new HashSet<KeyCode>(held); }

		static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !last.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && last.Contains(key); }

		/// <summary>
		/// "Horizontal" and "Vertical" from the arrow keys, -1, 0 or 1.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			if (axisName == "Horizontal") return (GetKey(KeyCode.RightArrow) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) ? 1f : 0f);
			if (axisName == "Vertical") return (GetKey(KeyCode.UpArrow) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) ? 1f : 0f);
			return 0f;
		}

		public static int touchCount { get { return current.Length; } }
		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
	}

	public static class RectTransformUtility
	{
		/// <summary>
		/// On a screen-space canvas: the rectangle of sizeDelta (scaled) round the transform's
		/// position.
		/// </summary>
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
		{
			Vector3 p = rect.position;
			Vector3 s = rect.lossyScale;
			float hw = rect.sizeDelta.x * s.x * 0.5f, hh = rect.sizeDelta.y * s.y * 0.5f;
			return screenPoint.x >= p.x - hw && screenPoint.x <= p.x + hw && screenPoint.y >= p.y - hh && screenPoint.y <= p.y + hh;
		}
	}
}
