/*
 * Sets playerDetected once any Player-tagged collider enters this trigger; nothing here resets it.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class DetectPlayer : MonoBehaviour {

	public bool playerDetected = false;

	void OnTriggerEnter(Collider other) {
		if(other.CompareTag("Player")){
			playerDetected = true;
		}
	}
	
}
