using UnityEngine;

public class OneWayPlatformControl : MonoBehaviour {

	private Collider Platform; //current platform
	private Collider legendCollider;

	// Use this for initialization
	void Start () {
		legendCollider = GetComponent<Collider>(); //get the legend's main collider
	}
	
	// Update is called once per frame
	void Update () {
		if(Platform != null){ //if there is a platform
			// Comparing bottoms means the player's feet have risen past the platform's lowest
			// point.
			if(legendCollider.bounds.min.y > Platform.bounds.min.y){ //if the bottom of the player is above the current platform
				RestorePlatform(); //make the player stand on the platform
			}
		}

		RaycastHit hit; //create raycast info to collect
		Physics.SphereCast  //cast a sphere surrounding the player below
		(new Ray(legendCollider.bounds.center, Vector3.down), //ray's origin and direction
		 (legendCollider.bounds.size.x * 0.2f), //ray's radius relative to the player
		 out hit,  //store it inside HIT
		 (legendCollider.bounds.size.y * 0.55f), //ray's length
		 GetMaskForCollidableSurfaces() //layer to react to
		 );
		if(hit.collider != null) { //if the ray detects something to stand on,
			// A hit at least half the player's height below center means the feet are at the
			// ledge; the cast reaches 0.55 of the height, so only hits in that last 0.05 band
			// count.
			if(hit.distance >= legendCollider.bounds.extents.y && Platform != null) { //if the player is about to walk off the platform 
				RestorePlatform(); //restore collisions briefly so the player doesn't fall
			}
		}

		if(Platform != null){ //if there is a platform
			// Runs after both restore checks, so leaving the zone in the same frame still wins and
			// clears Platform.
			if(!legendCollider.bounds.Intersects(Platform.bounds)){ //if the player leaves the platform's drop zone
				IgnorePlatform(); //make the player fall through the platform
			}
		}

	}

	void OnTriggerEnter(Collider col) {
		if(col.tag == "Platform"){ //if the trigger collider collides with another collider tagged Platform
			Platform = col; //set the collider to the platform variable
		}
	}

	void RestorePlatform(){
		// Collision is toggled on the parent's collider, not on Platform itself; Platform is the
		// trigger child that marks the drop zone, so the parent must carry a Collider.
		Physics.IgnoreCollision(Platform.transform.parent.GetComponent<Collider>(), legendCollider, false); //enable collisions for the platform
	}

	void IgnorePlatform(){
		Physics.IgnoreCollision(Platform.transform.parent.GetComponent<Collider>(), legendCollider, true);  //disable collisions for that platform
		Platform = null;
	}

	LayerMask GetMaskForCollidableSurfaces(){ //return the mask that represents playable arena terrain and terrain props
		if(ArenaManager.self != null){ //if there is an arena 
			return ArenaManager.self.PlayableSurfaces; //return the mask of playable surfaces
		} else {
			return LayerMask.GetMask("Collisions"); //return the mask of collidable surfaces
		}
	}

}
