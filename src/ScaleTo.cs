/*
 * Animates localScale from StartScale to EndScale along a curve after a delay each time the
 * component is enabled. It uses unscaled time so it runs while the game is paused, and
 * RewindToBeginning plays it backwards.
 */
using System.Collections;
using UnityEngine;

public class ScaleTo : MonoBehaviour
{
	public bool loop;

	public AnimationCurve Curve;

	public float Delay;

	public float Duration = 1f;

	public Vector3 StartScale;

	public Vector3 EndScale;

	public bool disableAfter = true;

	public bool autoReset = true;

	private void OnEnable()
	{
		ResetToBeginning();
		StartCoroutine(Scale());
	}

	private void OnDisable()
	{
		if (autoReset)
		{
			ResetToBeginning();
		}
		StopAllCoroutines();
	}

	public void ResetToBeginning()
	{
		base.transform.localScale = StartScale;
	}

	public void RewindToBeginning()
	{
		StartCoroutine(RewindScale());
	}

	private IEnumerator Scale()
	{
		// The delay uses WaitForSeconds, which counts scaled time, so at timeScale 0 the animation
		// does not start.
		yield return new WaitForSeconds(Delay);
		float Perc = 0f;
		while (Perc < Duration)
		{
			Perc += Time.unscaledDeltaTime;
			base.transform.localScale = Vector3.Lerp(StartScale, EndScale, Curve.Evaluate(Perc / Duration));
			yield return null;
		}
		if (loop)
		{
			StartCoroutine(Scale());
		}
		else if (disableAfter)
		{
			// Disabling runs OnDisable, which resets the scale when autoReset is on.
			base.enabled = false;
		}
	}

	private IEnumerator RewindScale()
	{
		yield return new WaitForSeconds(Delay);
		float Perc = Duration;
		while (Perc > 0f)
		{
			Perc -= Time.unscaledDeltaTime;
			base.transform.localScale = Vector3.Lerp(StartScale, EndScale, Curve.Evaluate(Perc / Duration));
			yield return null;
		}
		if (loop)
		{
			StartCoroutine(RewindScale());
		}
		else if (disableAfter)
		{
			base.enabled = false;
		}
	}
}
