// Stand-in for the weapon and support trail renderers (Xft.XWeaponTrail,
// PigeonCoopToolkit.Effects.Trails.TrailRenderer_Base): components that take their calls and draw
// nothing.
using UnityEngine;

namespace Xft
{
	public class XWeaponTrail : MonoBehaviour
	{
		public void Activate() { }

		public void StopSmoothly(float fadeTime) { }
	}
}

namespace PigeonCoopToolkit.Effects.Trails
{
	public class TrailRenderer_Base : MonoBehaviour
	{
		public bool Emit;
	}
}
