using System.Collections;
using UnityEngine;

/// <summary>
/// Moves the local position from From to To over Duration on Play, and back on RewindToBeginning,
/// using unscaled time. From and To are read on every step, so a caller may change them while it
/// runs.
/// </summary>
public class MoveTo : MonoBehaviour
{
	public Vector3 From;

	public Vector3 To;

	public float Duration = 0.5f;

	public void Play()
	{
		StopAllCoroutines();
		StartCoroutine(Move(false));
	}

	public void RewindToBeginning()
	{
		StopAllCoroutines();
		StartCoroutine(Move(true));
	}

	private IEnumerator Move(bool backwards)
	{
		float Perc = 0f;
		while (Perc < Duration)
		{
			Perc += Time.unscaledDeltaTime;
			float t = Perc / Duration;
			base.transform.localPosition = backwards ? Vector3.Lerp(To, From, t) : Vector3.Lerp(From, To, t);
			yield return null;
		}
	}
}
