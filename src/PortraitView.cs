/*
 * Displays one player's HUD panel. In Awake it finds four child UI elements by path (hpbar,
 * damagehp, Mask/portrait, playerLabel) and keeps references to them. The setters then swap
 * sprites or text on those elements, picking the damage and lives images from arrays assigned in
 * the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class PortraitView : MonoBehaviour {

	/// <summary>
	/// Indexed directly by life count. SetHealthLevel clamps negative counts to 0 but does not cap
	/// high ones, so this array needs an entry for every count that can be passed in.
	/// </summary>
	public Sprite[] healthLevels;
	public Sprite[] hpSprite;
	private Image healthLevel;
	private Image damage;
	private Image portrait;
	private Text label;

	public PortraitView() {}

	void Awake () {
		healthLevel = this.GetComponent<RectTransform>().Find("hpbar").GetComponent<Image>();
		this.CheckExistence(healthLevel);

		damage = this.GetComponent<RectTransform>().Find("damagehp").GetComponent<Image>();
		this.CheckExistence(damage);

		portrait = this.GetComponent<RectTransform>().Find("Mask/portrait").GetComponent<Image>();
		this.CheckExistence(portrait);

		label = this.GetComponent<RectTransform>().Find("playerLabel").GetComponent<Text>();
		this.CheckExistence(label);
	}

	public void SetHealthLevel (int level) {
		level = Mathf.Max(0, level);
		healthLevel.sprite = healthLevels[level];
	}
	
	/// <summary>
	/// Maps a rounded damage value onto 24 sprites. Exactly 0 uses entry 0. Everything up to 126
	/// uses steps of 7, so 50 falls in 50–56 and uses entry 8, and negative values land in entry 1.
	/// The ranges 127–135, 136–150, 151–165 and 166–180 use entries 19 to 22, and anything above
	/// 180 uses entry 23.
	/// </summary>
	public void SetDamage (int percentage) {
		if (percentage == 0) {
			damage.sprite = hpSprite[0];
		} else if (percentage <= 7) {
			damage.sprite = hpSprite[1];
		} else if (percentage <= 14) {
			damage.sprite = hpSprite[2];
		} else if (percentage <= 21) {
			damage.sprite = hpSprite[3];
		} else if (percentage <= 28) {
			damage.sprite = hpSprite[4];
		} else if (percentage <= 35) {
			damage.sprite = hpSprite[5];
		} else if (percentage <= 42) {
			damage.sprite = hpSprite[6];
		} else if (percentage <= 49) {
			damage.sprite = hpSprite[7];
		} else if (percentage <= 56) {
			damage.sprite = hpSprite[8];
		} else if (percentage <= 63) {
			damage.sprite = hpSprite[9];
		} else if (percentage <= 70) {
			damage.sprite = hpSprite[10];
		} else if (percentage <= 77) {
			damage.sprite = hpSprite[11];
		} else if (percentage <= 84) {
			damage.sprite = hpSprite[12];
		} else if (percentage <= 91) {
			damage.sprite = hpSprite[13];
		} else if (percentage <= 98) {
			damage.sprite = hpSprite[14];
		} else if (percentage <= 105) {
			damage.sprite = hpSprite[15];
		} else if (percentage <= 112) {
			damage.sprite = hpSprite[16];
		} else if (percentage <= 119) {
			damage.sprite = hpSprite[17];
		} else if (percentage <= 126) {
			damage.sprite = hpSprite[18];
		} else if (percentage <= 135) {
			damage.sprite = hpSprite[19];
		} else if (percentage <= 150) {
			damage.sprite = hpSprite[20];
		} else if (percentage <= 165) {
			damage.sprite = hpSprite[21];
		} else if (percentage <= 180) {
			damage.sprite = hpSprite[22];
		} else {
			damage.sprite = hpSprite[23];
		}
	}
	
	public void SetPortraitSprite (Sprite newSprite) {
		this.CheckExistence(portrait);
		portrait.sprite = newSprite;
	}
	
	public void SetLabel (string text)
	{
		label.text = text;
	}
}
