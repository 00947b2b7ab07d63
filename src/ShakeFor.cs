/*
 * Jitters the object's local position around where it was when enabled, for Duration seconds after
 * a delay, then puts it back.
 */
using System.Collections;
using UnityEngine;

public class ShakeFor : MonoBehaviour
{
	public float Delay;

	public float Duration = 1f;

	public float Amplitude = 1f;

	public bool loop;

	public bool disableAfter;

	private Vector3 StartPos;

	private void OnEnable()
	{
		StartPos = base.transform.localPosition;
		StartCoroutine(Shake());
	}

	public void ResetToBeginning()
	{
		base.transform.localPosition = StartPos;
	}

	private IEnumerator Shake()
	{
		yield return new WaitForSeconds(Delay);
		float Perc = Duration;
		while (Perc > 0f)
		{
			// Each frame picks a fresh offset from the start point rather than adding to the last
			// one.
			base.transform.localPosition = StartPos + Random.insideUnitSphere * Amplitude;
			Perc -= Time.deltaTime;
			yield return null;
		}
		ResetToBeginning();
		if (loop)
		{
			StartCoroutine(Shake());
		}
		else if (disableAfter)
		{
			base.enabled = false;
		}
	}
}
