/*
 * Keeps the main camera framing a list of tracked transforms, using one of four framing modes.
 * Other objects register and unregister targets through AddTarget and RemoveTarget. Each frame
 * while the game is playing and at least one target exists, Update reads the number keys to switch
 * mode or toggle three canvases. It then runs the chosen mode method and adds a random shake
 * offset that decays toward zero. Only mode 0 uses every target; the other modes follow only the
 * first entry in the list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

// Attach this script to the main game camera
// Shake the camera by changing the ShakeIntensity variable
// Camera will smoothly follow this object and the shake will auto deacrease to zero
public class FollowGroupCamera : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start, so reading it before this camera's Start has run gives null.
	/// </summary>
	public static FollowGroupCamera self;

	/// <summary>
	/// Order matters, because the front, side and placed modes follow element 0, which is the
	/// earliest added target still present.
	/// </summary>
	private List<Transform> focusTargetSet = new List<Transform>();
	// How high above the targets should we look?
	public float heightAboveCharacters = 1.5f;
	public float cameraSpeed = 7.5f;

	/// <summary>
	/// Kept out of serialization so it always starts at zero. Update adds it as a random offset and
	/// lowers it by one unit per second.
	/// </summary>
	[NonSerialized]
	public float ShakeIntensity;

	// Camera up down rotation on the x axis
	private Vector3 currentAngle;
	//limits casmera distance from both spawns
	public Vector2 Xlimits;

	/// <summary>
	/// Added to maxY before the vertical average in the multi-target framing, which biases the
	/// camera height upward.
	/// </summary>
	public float Ythreshold = 1.5f;
	public Vector2 Ylimits;
	/// <summary>
	/// Used as the camera z only when exactly one target is tracked.
	/// </summary>
	private float defaultCamZ = -13f;


	public float defaultTilt = 12;
	private float maxX;
	private float maxY;

	private float minX;
	private float minY;

	/// <summary>
	/// Both limits are negated to form the ends of the zoom lerp, so the camera z stays between
	/// -minZ and -maxZ.
	/// </summary>
	public float minZ = 6;                       // min distance between cam and spawns 
	public float maxZ = 100;                     // max distance between cam and spawns

	// Camera zoom in and out on the z axis
	private float zoomFactor = 215;

	public float angleSpeed = 5;

	private Vector3 centerPos;
	public float YrotOffset = 1.5f;
	/// <summary>
	/// Divisor for the vertical component of currentAngle in the multi-target framing.
	/// </summary>
	public float tiltThreshold = 3;

    //======================
    //Camera Mode
    //======================

    //camera mode number
    private int CameraMode = 0;

    //side camera 2
    public Vector3 CamOffsetSide;

    //front camera 1
    public Vector3 CamAngleFrontCamera;
    public Vector3 CamOffsetFrontCamera;

    //placed camera 3
    private Vector3 camTargetPos;
    /// <summary>
    /// Lets PlacedCamera jump to its position once and then stay put; every other mode and the key
    /// 4 press reset it so the next placement happens again.
    /// </summary>
    private bool Placed = false;
    public Vector3 CamOffsetPlacedCamera;

    //======================
    //Start
    //======================
	void Start()
	{		
        self = this;
		// Mode methods overwrite this rotation on their first frame, except the placed mode, which
		// sets it through LookAt.
		transform.eulerAngles = new Vector3(10, 0, 0);

        // Each canvas is toggled rather than set, so a canvas that starts disabled ends up
        // enabled.
        if (RASettings.HideHudOnStart)
        {
            Canvas c = GameObject.Find("PauseCanvas").GetComponent<Canvas>();
            c.enabled = !c.enabled;

            c = GameObject.Find("HudCanvas").GetComponent<Canvas>();
            c.enabled = !c.enabled;

            c = GameObject.Find("ButtonsCanvas").GetComponent<Canvas>();
            c.enabled = !c.enabled;
        }


	}

    //======================
    // main method 
    //======================
	void Update()
	{
		// With no targets or outside play, the camera does not move and any shake stays frozen
		// until play resumes.
		if(globalValues.currentGameState == GameState.playing && focusTargetSet.Count > 0)
		{
			// Keys are checked in an else-if chain, so at most one key is handled per frame. Key 1
			// maps to mode 0, and key 4 maps to mode 3.
			if(Input.GetKeyDown(KeyCode.Alpha1)){
                CameraMode = 0;
            }else if(Input.GetKeyDown(KeyCode.Alpha2)){
                CameraMode = 1;
            }else if(Input.GetKeyDown(KeyCode.Alpha3)){
                CameraMode = 2;
            }else if(Input.GetKeyDown(KeyCode.Alpha4)){
                Placed = false;
                CameraMode = 3;
            }else if(Input.GetKeyDown(KeyCode.Alpha0)){
                Canvas c =  GameObject.Find("PauseCanvas").GetComponent<Canvas> ();
                c.enabled = !c.enabled;

                c =  GameObject.Find("HudCanvas").GetComponent<Canvas> ();
                c.enabled = !c.enabled;

                c =  GameObject.Find("ButtonsCanvas").GetComponent<Canvas> ();
                c.enabled = !c.enabled;
            }
		    
            // Mode numbers differ from the key numbers: 1 runs FrontCamera and 2 runs SideCamera.
            switch (CameraMode) {
                case 0:
                    NormalCamera();
                    break;
                case 1:
                    FrontCamera();
                    break;
                case 2:
                    SideCamera();
                    break;
                case 3:
                    PlacedCamera();
                    break;
            } 

		    // The shake is added after the mode has set the position, so the lerping modes pull it
		    // back on the next frame. For example, an intensity of 0.5 falls to zero in half a
		    // second.
		    transform.position += UnityEngine.Random.insideUnitSphere * ShakeIntensity;
		    ShakeIntensity = Mathf.MoveTowards(ShakeIntensity, 0, Time.deltaTime * 1);
        }
	}
    //======================
    // Normal Camera 0
    //======================
	private void NormalCamera()
	{
        // Leaving the placed mode clears the flag, so returning to it re-places the camera.
        Placed = false;
		transform.eulerAngles = new Vector3(defaultTilt, 0f, 0f);

		List<float> listOfMaxX = new List<float>();
		List<float> listOfMaxY = new List<float>();

		foreach(Transform target in focusTargetSet)
		{
			listOfMaxX.Add(target.position.x);
			// The one-unit lift shifts every vertical bound, so the framing aims above each
			// target's pivot.
			listOfMaxY.Add(target.position.y + 1);
		}

		maxX = Mathf.Max(listOfMaxX.ToArray());
		maxY = Mathf.Max(listOfMaxY.ToArray());

		minX = Mathf.Min(listOfMaxX.ToArray());
		minY = Mathf.Min(listOfMaxY.ToArray());

		float camX = 0;
		float camY = 0;

		// With one target, min and max are equal, so the goal is that target's x and y + 1 + 2 at
		// the fixed z. For example, a target at (4, 0) gives a goal of (4, 3, -13).
		if(focusTargetSet.Count == 1)
		{

			camX = (minX + maxX) / 2;
			camY = (minY + maxY) / 2;
			camY += 2;

			transform.position = Vector3.Lerp(transform.position, new Vector3(camX, camY, defaultCamZ), Time.deltaTime * cameraSpeed);

		}else{
			camX = (minX + maxX) / 2;

			// For example, with minY 0, maxY 2 and Ythreshold 1.5, the height is (0 + 3.5) / 1.75
			// = 2. It is clamped to Ylimits, then raised by heightAboveCharacters to 3.5.
			camY = Mathf.Clamp(((minY + (maxY + Ythreshold)) / 1.75f), Ylimits.x, Ylimits.y);
			camY += heightAboveCharacters;

			currentAngle = Vector3.Lerp(currentAngle,  new Vector3((minX + maxX) / 2, (minY + maxY + YrotOffset) /tiltThreshold, focusTargetSet[0].position.z), Time.deltaTime * angleSpeed);
			// The floor is clamped before the spread is measured, so a target below Ylimits.x does
			// not widen the zoom.
			minY = Mathf.Clamp(minY, Ylimits.x, Ylimits.y);

			// Vertical spread counts double. For example, x values 0 and 43 with no vertical
			// spread give 43 / 215 = 0.2, and Mathf.Lerp(-6, -100, 0.2) gives -24.8. Mathf.Lerp
			// clamps t, so any spread beyond 215 stays at -maxZ.
			float distance = (GetDistance(minX, maxX) + GetDistance(minY, maxY) * 2) / zoomFactor;
			float newZ = Mathf.Lerp(-minZ, -maxZ, distance);


			// Each frame the camera covers a fraction deltaTime * cameraSpeed of the remaining
			// gap, for example about 0.12 at 60 fps. The approach therefore eases in and depends
			// on frame timing.
			transform.position = Vector3.Lerp(transform.position, new Vector3(camX, camY, newZ), Time.deltaTime * cameraSpeed);
		}
	}

	/// <summary>
	/// Returns the absolute difference of its two arguments.
	/// </summary>
	float GetDistance(float x, float y)
	{
		float ret = x - y;

		if(ret < 0)
			ret *= -1;

		return ret;
	}
    
    /**
    * Add the transform that should be tracked in this camera.
    */
	public void AddTarget(Transform t)
	{
		// No duplicate check is made, so adding the same transform twice tracks it twice.
		focusTargetSet.Add(t);
	}
    /**
     * Remove the transform that should not be tracked in this camera anymore.
     */
	public void RemoveTarget(Transform t)
	{
		// List.Remove drops only the first matching entry and does nothing if the transform is
		// absent.
		focusTargetSet.Remove(t);
	}
    //======================
    // Side Camera 2
    //======================
    private void SideCamera()
    {
        Placed = false;
        transform.eulerAngles = new Vector3(7.5f, 0, 0);

        // The offset is subtracted from the target position, so its sign decides which side of the
        // target the camera sits on.
        Vector3 camTargetPos = focusTargetSet[0].position;
        camTargetPos -= CamOffsetSide;

        transform.position = Vector3.Lerp(transform.position, camTargetPos, Time.deltaTime * cameraSpeed);
        
    }
    //======================
    // Front Camera 1
    //======================
    private void FrontCamera()
    {
        Placed = false;
        transform.eulerAngles = CamAngleFrontCamera;

        Vector3 camTargetPos = focusTargetSet[0].position;
        camTargetPos -= CamOffsetFrontCamera;
        transform.position = Vector3.Lerp(transform.position, camTargetPos, Time.deltaTime * cameraSpeed);
        
    }
    //======================
    // Placed Camera 3
    //======================
    private void PlacedCamera()
    {
        if (!Placed)
        {
            // The x offset is subtracted while y and z are added. The camera moves here only on
            // the first frame after entering the mode.
            transform.position = new Vector3(focusTargetSet[0].position.x - CamOffsetPlacedCamera.x, focusTargetSet[0].position.y + CamOffsetPlacedCamera.y, focusTargetSet[0].position.z + CamOffsetPlacedCamera.z);
            Placed = true;
        }
        // Runs every frame, so the fixed camera keeps turning to face a point one unit above the
        // first target.
        transform.LookAt(new Vector3(focusTargetSet[0].position.x, focusTargetSet[0].position.y + 1, focusTargetSet[0].position.z));
    }

}
