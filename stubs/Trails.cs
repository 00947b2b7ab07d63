// Stand-in for the weapon and support trail renderers (Xft.XWeaponTrail,
// PigeonCoopToolkit.Effects.Trails.TrailRenderer_Base): components that record what they are told.
using UnityEngine;

namespace Xft
{
	public class XWeaponTrail : MonoBehaviour
	{
		public bool isActive;

		public void Activate() { isActive = true; }

		public void StopSmoothly(float fadeTime) { isActive = false; }
	}
}

namespace PigeonCoopToolkit.Effects.Trails
{
	public class TrailRenderer_Base : MonoBehaviour
	{
		public bool Emit;
	}
}
