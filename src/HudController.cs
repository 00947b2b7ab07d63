/*
 * Drives a HUD made of per-player portrait panels, a remaining-count display and a stopwatch
 * object. Callers address a player by slot index: each per-player method looks up portraits[index]
 * and forwards the call to that PortraitView, so an index outside the array throws. Portrait
 * images use a second index into portraitSpriteArray, which is separate from the player slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudController : MonoBehaviour {
	
	/// <summary>
	/// Player slots in order; the index into this array is the player index taken by every
	/// per-player method here.
	/// </summary>
	public PortraitView[] portraits;
	public Sprite[] portraitSpriteArray;
	public GameObject remainingCount;
	public Text remainingCountText;
	public GameObject stopWatchController;
	
	public void HideAllPlayerStatus () {
		for (int index = 0; index < portraits.Length; index++) {
			HidePlayerStatus(index);
		}
	}
	
	public void HidePlayerStatus (int index) {
		portraits[index].gameObject.SetActive(false);
	}
	
	public void ShowAllPlayerStatus () {
		for (int index = 0; index < portraits.Length; index++) {
			ShowPlayerStatus(index);
		}
	}

	public void ShowPlayerStatus( int index ) {
		portraits[index].gameObject.SetActive(true);
	}

	public void HideRemainingCount() {
		remainingCount.SetActive(false);
	}

	public void ShowRemainingCount() {
		remainingCount.SetActive(true);
	}
	
	public void hideStopwatch()
	{
		stopWatchController.SetActive(false);
	}

	/// <summary>
	/// Deactivates every portrait, the remaining-count object and the stopwatch object together.
	/// </summary>
	public void HideAll() {
		HideAllPlayerStatus();
		HideRemainingCount();
		hideStopwatch();
	}

	public void SetRemaining(string t) {
		remainingCountText.text = t;
	}
	
	/// <summary>
	/// Rounds damage up before passing it on, so 12.1 becomes 13 and selects the sprite bucket for
	/// 13.
	/// </summary>
	public void SetDamage (int index, float value) {
		this.CheckExistence(portraits[index]);
		int output = Mathf.CeilToInt(value);
		
		portraits[index].SetDamage(output);
	}
	
	public void SetLives (int index, int lives) {
		portraits[index].SetHealthLevel(lives);
	}
	
	public void SelectPortrait (int index, int portraitIndex) {
		portraits[index].SetPortraitSprite(GetPortraitSprite(portraitIndex));
	}
	
	public void SetLabel (int index, string label) 
	{
		portraits[index].SetLabel(label);
	}
	
	private Sprite GetPortraitSprite (int portraitIndex) {
		return portraitSpriteArray[portraitIndex];
	}
}
