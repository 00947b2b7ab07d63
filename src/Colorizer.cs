/*
 * Runs in edit mode as well as play mode and calls ChangeColor on its own GameObject in any frame
 * where TintColor differs from the value stored the frame before.
 */
using UnityEngine;
[ExecuteInEditMode]
public class Colorizer: MonoBehaviour
{
	public Color TintColor;	
	public bool UseInstanceWhenNotEditorMode = true;
	Color oldColor;
	void Start ()
	{		
	}
	
	
	void Update ()
	{
		if(oldColor != TintColor) ChangeColor(gameObject,TintColor);
		oldColor = TintColor;
		
	}
	
	private void ChangeColor(GameObject effect, Color color)
	{
		var renders = effect.GetComponentsInChildren<Renderer>();
	}
}
