/*
 * Disables every Image in a list set in the Inspector when HideImages is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeFinished : MonoBehaviour
{
	public Image[] hideTheseImages;

	public void HideImages()
	{
		for (int i = 0; i < hideTheseImages.Length; i++)
		{
			hideTheseImages[i].enabled = false;
		}
	}
}
