using UnityEngine;
using UnityEngine.UI;

public class CommandHandler : MonoBehaviour {

	public PlayerScript pScript;

	void Update()
	{
		// PC INPUT EDITOR Y STANDALONE
		if (Application.isEditor || Application.platform == RuntimePlatform.WindowsPlayer ||
			Application.platform == RuntimePlatform.OSXPlayer)
		{
			// ATACK DOWN
			if (Input.GetKeyDown(KeyCode.J))
				ReceiveInputDown("Attack");
			// SPECIAL DOWN
			if (Input.GetKeyDown(KeyCode.K))
				ReceiveInputDown("Special");
			// DEFEND DOWN
			if (Input.GetKeyDown(KeyCode.L))
				ReceiveInputDown("Defend");
			// JUMP DOWN
			if (Input.GetKeyDown(KeyCode.I))
				ReceiveInputDown("Jump");

			// ATACK UP
			if( Input.GetKeyUp(KeyCode.J))
				ReceiveInputUp("Attack");
			// SPECIAL UP
			if( Input.GetKeyUp(KeyCode.K))
				ReceiveInputUp("Special");
			// DEFEND UP
			if( Input.GetKeyUp(KeyCode.L))
				ReceiveInputUp("Defend");
			// JUMP UP
			if( Input.GetKeyUp(KeyCode.I))
				ReceiveInputUp("Jump");

		}
	}

	void LateUpdate()
	{
		// LateUpdate runs after every Update in the frame, so values written by touch controls or
		// the joystick that frame are included.
		pScript.inputVelocity = globalValues.inputVelocity;
	}

	/// <summary>
	/// This class only ever sets Down flags to true; names it does not recognise change nothing.
	/// </summary>
	public void ReceiveInputDown(string bttnName)
	{		
		if (bttnName == "Attack")
		{
			pScript.OnActionDown = true;
			pScript.OnActionHeld = true;
		}
		else if (bttnName == "Special") 
		{
			pScript.OnSpecialDown = true;
			pScript.OnSpecialHeld = true;
		}
		else if (bttnName == "Defend") 
		{
			pScript.OnDefendDown = true;
			pScript.OnDefendHeld = true;
		}
		else if (bttnName == "Jump")
		{  
			pScript.OnJumpDown = true;
			pScript.OnJumpHeld = true;
		}
	}

	/// <summary>
	/// Jump has no release flag, so its release only clears the hold. Each movement name zeroes
	/// just its own axis, which means releasing LeftWalk also stops a RightRun still in progress.
	/// </summary>
	public virtual void ReceiveInputUp(string bttnName)
	{		
		if (bttnName == "Attack")
		{
			pScript.OnActionRelease = true;
			pScript.OnActionHeld = false;
		}
		else if (bttnName == "Special") 
		{
			pScript.OnSpecialRelease = true;
			pScript.OnSpecialHeld = false;
		}
		else if (bttnName == "Defend")
		{
			pScript.OnDefendRelease = true;
			pScript.OnDefendHeld = false;
		}
		else if (bttnName == "Jump")
		{
			pScript.OnJumpHeld = false;
		}

		if (bttnName == "Up")
		{
			globalValues.inputVelocity.y = 0;			
		}
		else if (bttnName == "Down")
		{
			globalValues.inputVelocity.y = 0;
		}
		else if (bttnName == "LeftWalk")
		{
			globalValues.inputVelocity.x = 0;
		}
		else if (bttnName == "LeftRun")
		{
			globalValues.inputVelocity.x = 0;
		}
		else if (bttnName == "RightWalk")
		{
			globalValues.inputVelocity.x = 0;
		}
		else if (bttnName == "RightRun")
		{
			globalValues.inputVelocity.x = 0;
		}
	}

	/// <summary>
	/// Walk names give 0.9 and run names give 1 on the x axis; Up and Down give 1 and -1 on the y
	/// axis.
	/// </summary>
	public void ReceiveContinuousInput(string bttnName)
	{
		if (bttnName == "Up")
		{
			globalValues.inputVelocity.y = 1;			
		}
		else if (bttnName == "Down")
		{
			globalValues.inputVelocity.y = -1;
		}
		else if (bttnName == "LeftWalk")
		{
			globalValues.inputVelocity.x = -0.9f;
		}
		else if (bttnName == "LeftRun")
		{
			globalValues.inputVelocity.x = -1;
		}
		else if (bttnName == "RightWalk")
		{
			globalValues.inputVelocity.x = 0.9f;
		}
		else if (bttnName == "RightRun")
		{
			globalValues.inputVelocity.x = 1;
		}
	}

	void OnMatchEnd(int stars)
	{
		// Removes only this component, ending input handling while the GameObject stays.
		Destroy(this);
	}

	void OnCountdownEnd()
	{
		// Bot-driven players are left disabled, but the shared velocity is reset for everyone.
		if (pScript.Handler != characterHandlers.bot) {
			enabled = true;
		}
		globalValues.inputVelocity = Vector2.zero;
	}
}
