/*
 * Copies the Horizontal and Vertical input axes into globalValues.inputVelocity each frame,
 * disabling itself where touch input is expected.
 */
using UnityEngine;
using UnityEngine.UI;

public class JoystickController : MonoBehaviour {

	public Text xLabel;
	public Text yLabel;
	public bool inputEnabled = true;
	Vector3 inputVelocity;

	void Start(){
		// Outside the editor on a mobile platform it always turns off; otherwise the RASettings
		// flag decides.
		if (!Application.isEditor && Application.isMobilePlatform) {
			enabled = false;
		} else if (!RASettings.EnableJoystickInEditor) {
			enabled = false;
		}
	}

	void Update ()
    {
        var xAxis_Input = Input.GetAxis("Horizontal");
        var yAxis_Input = Input.GetAxis("Vertical");

        // Assigns the whole vector, replacing both axes every frame.
        globalValues.inputVelocity = new Vector2(xAxis_Input, yAxis_Input);
	}
}
