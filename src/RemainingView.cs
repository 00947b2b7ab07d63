/*
 * In Awake, picks the icon and size of a remaining-items counter from the current challenge type.
 * Target smash, drone and general use sprite slots 0, 1 and 2, each with a fixed sizeDelta. Any
 * other type keeps whatever the RemainingImage child already shows.
 */
using UnityEngine;
using UnityEngine.UI;

public class RemainingView : MonoBehaviour {
	public Sprite[] remainingItems;
	
	private RectTransform rectTransform;
	private Image remainingImage;

	void Awake () 
	{
		rectTransform = this.GetComponent<RectTransform>().Find("RemainingImage").GetComponent<RectTransform>();

		remainingImage = this.GetComponent<RectTransform>().Find("RemainingImage").GetComponent<Image>();
		
		if (msChallenge.currentSettings.Type == ChallengeType.TargetSmash) 
		{
			remainingImage.sprite = remainingItems[0];
			rectTransform.sizeDelta = new Vector2(35,35);
		}
		else if (msChallenge.currentSettings.Type == ChallengeType.Drone) 
		{
			remainingImage.sprite = remainingItems[1];
			rectTransform.sizeDelta = new Vector2(37,31);
		}
        else if (msChallenge.currentSettings.Type == ChallengeType.General)
        {
            remainingImage.sprite = remainingItems[2];
            rectTransform.sizeDelta = new Vector2(35, 35);
        }
	}
}
