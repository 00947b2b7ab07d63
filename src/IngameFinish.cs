/*
 * HideImages turns off rendering of every listed image without deactivating their GameObjects.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngameFinish : MonoBehaviour
{	//Images à cacher
	public Image[] hideTheseImages;
	
	public void HideImages ()
	{
		for (int i = 0; i < hideTheseImages.Length; i++) {
			hideTheseImages [i].enabled = false;
		}
	}
}
