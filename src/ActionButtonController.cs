/*
 * Touch button that forwards press, release, exit and hold events, tagged with buttonName, to the
 * assigned CommandHandler. It also animates bttnTransfer toward a pressed size: Start records the
 * resting size, a press targets a touchSize square, release or exit restores it, and Update eases
 * toward the target.
 */
using UnityEngine;

public class ActionButtonController : MonoBehaviour {

	[HideInInspector]
	public CommandHandler commandsHandler;

	public RectTransform bttnTransfer;
	public string buttonName;

	public float transitionSpeed = 5.0f;

	public float touchSize = 52.5f;
	Vector2 defSize;
	Vector2 currSize;

	// Use this for initialization
	void Start () 
	{
		defSize = bttnTransfer.sizeDelta;
		currSize = defSize;
	}

	public void OnTouchDown()
	{		
		currSize = new Vector2(touchSize,touchSize);
		commandsHandler.ReceiveInputDown(buttonName);
	}

	public void OnTouchUp()
	{
		currSize = defSize;		
		commandsHandler.ReceiveInputUp(buttonName);
	}

	public void OnTouchExit()
	{		
		currSize = defSize;
		commandsHandler.ReceiveInputUp(buttonName);
	}

	public void OnTouchStay()
	{		
		commandsHandler.ReceiveContinuousInput(buttonName);
	}

	// Update is called once per frame
	void Update ()
	{
		// With the default speed of 5 at 60 fps, each frame closes about 8% of the remaining gap,
		// so the size settles over several frames.
		bttnTransfer.sizeDelta = Vector2.Lerp (bttnTransfer.sizeDelta, currSize, 
			Time.deltaTime * transitionSpeed);
	}
}
