/*
 * Holds a facing direction and caches its own transform when Start runs.
 */
using UnityEngine;

public class arenaGrabpoint : MonoBehaviour {

	public Transform myTrans;
	public faceDirection Facing = faceDirection.right;


	void Start () {

		myTrans = transform;
	}
}
