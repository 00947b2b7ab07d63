/*
 * Controls two sliding panels for screen transitions. Open moves them to given heights and Close
 * rewinds them. The static active flag stays true until one Upper Duration has passed.
 */
using UnityEngine;

public class ms_transitioner : MonoBehaviour
{
	public static ms_transitioner self;

	public static bool active;

	public MoveTo Upper;

	public MoveTo Lower;

	private void Awake()
	{
		self = this;
		Upper.gameObject.SetActive(true);
		Lower.gameObject.SetActive(true);
	}

	public void Open(int uy, int ly)
	{
		active = true;
		// Each move starts from the panel's current height.
		Upper.From = new Vector3(Upper.To.x, Upper.transform.localPosition.y, Upper.To.z);
		Lower.From = new Vector3(Lower.To.x, Lower.transform.localPosition.y, Lower.To.z);
		Upper.Play();
		Lower.Play();
		Upper.To = new Vector3(Upper.To.x, uy, Upper.To.z);
		Lower.To = new Vector3(Lower.To.x, ly, Lower.To.z);
		Invoke("Disable", Upper.Duration);
	}

	public void Close()
	{
		active = true;
		Upper.RewindToBeginning();
		Lower.RewindToBeginning();
		Invoke("Disable", Upper.Duration);
	}

	private void Disable()
	{
		active = false;
	}
}
