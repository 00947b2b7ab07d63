/*
 * Schedules its GameObject for destruction destructionTime seconds after Start; zero or less keeps
 * it.
 */
using UnityEngine;

public class CleanerScript : MonoBehaviour {

	public float destructionTime = 0;

	// Use this for initialization
	void Start () 
	{
		if(destructionTime > 0) {
			Destroy(gameObject, destructionTime);
		}
	}
	
}
