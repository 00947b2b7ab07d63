/*
 * On start, gives this object's renderer a random entry of materials; the integer Random.Range
 * excludes its max, so every index can be picked.
 */
using UnityEngine;

public class RandomMaterial : MonoBehaviour 
{
	public Material[] materials;
	private Renderer rend;
	
	// Use this for initialization
	void Start () 
	{
		rend = GetComponent<Renderer>();

		int index = Random.Range(0,materials.Length);
		rend.sharedMaterial = materials[index];
	}
}
