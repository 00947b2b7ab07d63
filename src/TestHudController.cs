using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Inspector test harness for HUD slot 0 only. It needs a GameObject named "HudController" in the
/// scene.
/// </summary>
public class TestHudController : MonoBehaviour {
	private HudController _hud;
	
	public TestHudController () {}
	
	void Start () {
		_hud = GameObject.Find("HudController").GetComponent<HudController>();
	}
	
	// Damage control triggered from the inspector.
	public void OnDamageControlValueChange (Scrollbar scrollbar) {
		// Scrollbar 0..1 maps to damage 0..100. Lives round up over 0..5, so any value above zero
		// gives at least 1.
		_hud.SetDamage(0, 100 * scrollbar.value);
	}
	
	// Lives control triggered from the inspector.
	public void OnLivesControlValueChange (Scrollbar scrollbar) {
		_hud.SetLives(0, Mathf.CeilToInt(5 * scrollbar.value));
	}
	
	// Portrait control triggered from the inspector.
	public void OnPortraitControlValueChange (Slider slider) {
		_hud.SelectPortrait(0, Mathf.CeilToInt(slider.value));
	}
	
	// Visibility of the character control triggered from the inspector.
	public void OnEnableToggle (bool value) {
		if (value) {
			_hud.ShowPlayerStatus(0);
		} else {
			_hud.HidePlayerStatus(0);
		}
	}
}
