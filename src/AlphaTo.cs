using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the alpha of the Image on its object from From to To over Duration each time the component
/// is enabled, using unscaled time, then disables itself.
/// </summary>
public class AlphaTo : MonoBehaviour
{
	public float From;

	public float To = 1f;

	public float Duration = 0.5f;

	private Image image;

	public bool playing { get; private set; }

	private void OnEnable()
	{
		image = GetComponent<Image>();
		StartCoroutine(Fade());
	}

	private IEnumerator Fade()
	{
		playing = true;
		float Perc = 0f;
		// From and To are read on every step, so a caller may turn the fade round while it runs.
		while (Perc < Duration)
		{
			Perc += Time.unscaledDeltaTime;
			Color color = image.color;
			color.a = Mathf.Lerp(From, To, Perc / Duration);
			image.color = color;
			yield return null;
		}
		playing = false;
		base.enabled = false;
	}
}
