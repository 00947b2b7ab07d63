/*
 * Rotates the object by SpinSpeed degrees per second from when it is enabled, for Duration seconds
 * or without end when loop is set, then disables itself.
 */
using System.Collections;
using UnityEngine;

public class SpinFor : MonoBehaviour
{
	public bool loop;

	public float Duration = 1f;

	public Vector3 SpinSpeed;

	private float _lerpStartTime;

	private Quaternion StartRot;

	private void OnEnable()
	{
		StartRot = base.transform.localRotation;
		_lerpStartTime = Time.time;
		StartCoroutine(Spin());
	}

	public void ResetToBeginning()
	{
		base.transform.localRotation = StartRot;
	}

	private IEnumerator Spin()
	{
		float Perc = 0f;
		while (Perc < 1f || loop)
		{
			// Progress is measured from the enable time in scaled time.
			float timeSinceStarted = Time.time - _lerpStartTime;
			Perc = timeSinceStarted / Duration;
			base.transform.localEulerAngles += SpinSpeed * Time.deltaTime;
			yield return null;
		}
		base.enabled = false;
	}
}
