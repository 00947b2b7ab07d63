/*
 * Sends the named message to SendTo on each Escape press, and Unity logs an error if nothing
 * receives it.
 */
using UnityEngine;

public class SendMsgOnEscPress : MonoBehaviour {

	public string function;
	public GameObject SendTo;

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			SendTo.SendMessage(function, SendMessageOptions.RequireReceiver);
		}
	}
}
