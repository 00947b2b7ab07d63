/*
 * Fades a loading screen in through an AlphaTo component. Hide fades it out, waits until the fade
 * stops playing, then destroys the whole GameObject.
 */
using UnityEngine;
using System.Collections;

public class LoadScreenObject : MonoBehaviour {

	public AlphaTo loadAlpha;

	public void Show()
	{
		loadAlpha.From = 0;
		loadAlpha.To = 1;
		loadAlpha.enabled = true;
	}
	public void Hide()
	{
		StartCoroutine("OnHide");
	}
	IEnumerator OnHide()
	{
		loadAlpha.From = 1;
		loadAlpha.To = 0;
		loadAlpha.enabled = true;

		while (loadAlpha.playing)
			yield return null;

		Destroy(gameObject);
	}
}
