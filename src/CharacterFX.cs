/*
 * Emit replays the first particle system by toggling its object with playOnAwake set, and Stop
 * halts, clears and deactivates every system in FX.
 */
using UnityEngine;

public class CharacterFX : MonoBehaviour {
	
	public ParticleSystem[] FX;
	public int[] FXcount;

	public void Emit()
	{
		FX[0].playOnAwake = true;
		FX[0].gameObject.SetActive (false);
		FX[0].gameObject.SetActive (true);
	}

	public void Stop()
	{
		for(int i = 0; i < FX.Length; i++)
		{
			Debug.Log ("Stop emitter:"+i);
            FX[i].Stop (true);
            FX[i].Clear (true);
            FX[i].gameObject.SetActive (false);
		}
	}
}
