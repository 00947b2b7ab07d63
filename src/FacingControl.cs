using UnityEngine;

public class FacingControl : MonoBehaviour
{
	private const int kFacingLeft = -1;
	private const int kFacingRight = 1;
	
	[HideInInspector]
	public int currentFacing = kFacingRight;

	/// <summary>
	/// Facing is -1 for left and 1 for right; MatchFacing turns that into a Y rotation of -90 or
	/// 90.
	/// </summary>
	public bool FacingRight { get { return (currentFacing == kFacingRight); }}

	// can be given another object to only return a boolean of faceTowards, otherwise, call will actually setup the parent
	// to face another direction
	public void FaceTowards(Vector3 target)
	{
		if(!IsInFrontOf(target))
		{
			ReverseAndMatchDirection();
		}
	}

	public bool IsInFrontOf(Vector3 target)
	{
		// When target x equals this x, the target counts as on the right.
		if(target.x < transform.position.x)
		{
			// turn around to the left
			if(currentFacing != kFacingLeft)
				return false;
			else
				return true;
				
		}
		else // target is to your right. are you facing right?
		{
			// if not, turn around
			if(currentFacing != kFacingRight)
				return false;
			else
				return true;
		}
	}

	public void ReverseFacing()
	{
		if(currentFacing == kFacingRight)
		{
			currentFacing = kFacingLeft;
		}
		else
		{
			currentFacing = kFacingRight;
		}
	}

	// just match directions, don't reverse current facing
	public void ResetFacing()
	{
		// Reads facing back from the transform; MatchFacing leaves -90 as 270 in eulerAngles, so
		// left maps to 270.
		if(transform.eulerAngles.y > 180)
		{
			currentFacing = kFacingLeft;
		}
		else
		{
			currentFacing = kFacingRight;
		}
	}

	// for cut scenes and other times where the character needs to be forcibly told which way to face, whether they're currently facing that way or not
	public void ForceFaceRight()
	{
		currentFacing = kFacingRight;
		MatchFacing();
	}
	
	// for cut scenes and other times where the character needs to be forcibly told which way to face, whether they're currently facing that way or not
	public void ForceFaceLeft()
	{
		currentFacing = kFacingLeft;
		MatchFacing();
	}

	private void ReverseAndMatchDirection()
	{
		ReverseFacing();
		MatchFacing();
	}

	public void MatchFacing()
	{
		// The Y angle is currentFacing times 90, so right gives 90 and left gives -90.
		transform.eulerAngles = new Vector3(0f, currentFacing * 90f);
	}

	public int GetFacingDir()
	{
		// easy to add modifiers - getfaingdir(bool reversed)
		return currentFacing;
	}
}
