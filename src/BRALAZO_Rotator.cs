using UnityEngine;

public class BRALAZO_Rotator: MonoBehaviour 
{

	public float AngularSpeed = 360.0f;

	
	// Use this for initialization
	void Awake () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
        // Spins about local Z at AngularSpeed degrees per second, independent of frame rate.
        gameObject.transform.Rotate (0.0f, 0.0f, AngularSpeed * Time.deltaTime, Space.Self);
	}
}
