/*
 * Stores the starting particlesScale in oldScale at Start, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ParticleSystemScaler: MonoBehaviour 
{        
	public float particlesScale = 1f;
	float oldScale; 
	void Start() 
	{
		oldScale = particlesScale;
	}
	
	
	void Update() 
	{
	}
}
