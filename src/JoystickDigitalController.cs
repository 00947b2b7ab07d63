/*
 * Polls all touches each frame and treats the button as held while any touch lies inside this
 * object's RectTransform, sending continuous input for buttonName and easing bttnTransfer toward a
 * pressed size. When no touch remains inside, it releases the button once. On the Up button, a
 * touch that begins on it and is released within 0.2 seconds also sends a brief Jump press and
 * release.
 */
using UnityEngine;
using System.Collections;

public class JoystickDigitalController : MonoBehaviour {
	
	[HideInInspector]
	public CommandHandler commandsHandler;
	public RectTransform bttnTransfer;
	public string buttonName;
	public float transitionSpeed = 5.0f;
	public float touchSize = 52.5f;
	
	RectTransform bttnRect; 
	
	Vector2 defSize;
	Vector2 currSize;
	
	bool active;
	bool onStick;
	
	float TapTime = 0;
	float DelayedTap = 0;
	bool tapStart = false;
	string ActionOnTap = "Jump";
	
	void Start ()
	{
		bttnRect = GetComponent<RectTransform>();
		defSize = bttnTransfer.sizeDelta;
		currSize = defSize;
	}
	
	void On(TouchPhase tp)
	{
		if(!tapStart)
		{
			if(tp == TouchPhase.Began)
			{
				// Only the first Began phase of a hold sets the window; tapStart stops later
				// frames from moving it.
				TapTime = Time.time + 0.2f;
				tapStart = true;
			}
		}
		currSize = new Vector2(touchSize,touchSize);
		commandsHandler.ReceiveContinuousInput(buttonName);
	}
	
	void Off(TouchPhase tp)
	{
		// A touch beginning at 3.00 s sets TapTime to 3.20; a release noticed at 3.15 fires the
		// Jump tap, while one at 3.25 only releases Up.
		if(Time.time < TapTime)
		{
			if(buttonName == "Up" && tapStart)
			{
				if(tp == TouchPhase.Ended || tp == TouchPhase.Canceled)
				{
					StartCoroutine(CancelTap());
				}
			}
		}
			
		tapStart = false;
		currSize = defSize;		
		commandsHandler.ReceiveInputUp(buttonName);
	}
	
	IEnumerator CancelTap()
	{
		commandsHandler.ReceiveInputDown(ActionOnTap);
		// The release is held back until the end of the frame, so the Jump flags set by the press
		// stay set for the rest of it.
		yield return new WaitForEndOfFrame();
		commandsHandler.ReceiveInputUp(ActionOnTap);
	}
	
	void Update()
	{
		bttnTransfer.sizeDelta = Vector2.Lerp (bttnTransfer.sizeDelta, currSize, 
		                                       Time.deltaTime * transitionSpeed);
		
		if (Input.touchCount > 0)
		{
			onStick = false;
			// Only the first touch found inside the rectangle is used for this frame.
			foreach (Touch touch in Input.touches)
			{
				if(RectTransformUtility.RectangleContainsScreenPoint(bttnRect, touch.position))
				{					
					onStick = true;
					active = true;
					On(touch.phase);
					break;
				}			
			}			
			
			// Clearing active alongside Off makes the release fire once, not every frame without a
			// touch.
			if(!onStick && active)
			{
				Off(TouchPhase.Ended);
				active = false;
			}			
		}
		else if(active)
		{
			Off(TouchPhase.Ended);
			active = false;
		}
	}	
}
