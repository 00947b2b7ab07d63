/*
 * Start runs as a coroutine that waits Delay seconds of scaled time and then activates toEnable.
 */
using UnityEngine;
using System.Collections;

public class DelayActivate : MonoBehaviour {

	public float Delay;
	public GameObject toEnable;

	// Use this for initialization
	IEnumerator Start () 
	{
		yield return new WaitForSeconds(Delay);
		toEnable.SetActive(true);
	}
}
