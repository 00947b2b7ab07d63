using UnityEngine;

// Attach to the root game object of a character to add them to the camera on instantiation
public class AddToFollowGroupCamera : MonoBehaviour
{
	private FollowGroupCamera cam;

	// Use this for initialization
	void OnEnable () {
		// Needs a main camera with FollowGroupCamera present when this is enabled; OnDisable uses
		// the same cached reference.
		cam = Camera.main.GetComponent<FollowGroupCamera>();

		cam.AddTarget(transform);
	}

	void OnDisable () {

		cam.RemoveTarget(transform);
	}
}
