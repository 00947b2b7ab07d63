/*
 * Hides the assigned effect object by deactivating it when Stop is called.
 */
using UnityEngine;

public class EffectController : MonoBehaviour {
	public GameObject effect;

	public void Stop ()
	{
		effect.SetActive (false);
	}
}
