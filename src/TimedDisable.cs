/*
 * Deactivates its GameObject once time seconds of scaled game time have passed after Start.
 */
using UnityEngine;
using System.Collections;

public class TimedDisable : MonoBehaviour {

    public float time;

	// Use this for initialization
	IEnumerator Start () {
        yield return new WaitForSeconds(time);
        gameObject.SetActive(false);
	}
}
