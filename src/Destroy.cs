using UnityEngine;

public class Destroy : MonoBehaviour {
	public float lifetime = 2.0f;
	// Use this for initialization
	void Awake () {
		// The lifetime counts from Awake, before Start.
		Destroy(gameObject,lifetime);
	}
}
