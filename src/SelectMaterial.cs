/*
 * Sets the renderer's shared material to the materials entry at the index passed to SetMaterial.
 */
using UnityEngine;

public class SelectMaterial : MonoBehaviour 
{
	public Material[] materials;
	private Renderer rend;

	public void SetMaterial(int id)
	{
		rend = GetComponent<Renderer>();
		rend.sharedMaterial = materials[id];
	}
}
