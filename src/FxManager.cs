/*
 * Publishes the last started instance through a static field so any code can spawn the
 * shield-break prefab at a position.
 */
using UnityEngine;

public class FxManager : MonoBehaviour {

	public static FxManager instance;
	public GameObject FxShieldBreak;

	void Start ()
	{
		instance = this;
	}

	public void CreateShieldBreak(Vector3 pos)
	{
		Instantiate (FxShieldBreak, pos, Quaternion.identity);
	}
}
