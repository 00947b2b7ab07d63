using UnityEngine;

public class ReduceTimeScale : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// P switches between normal speed and one-tenth speed. Any scale other than exactly 1 goes
		// back to 1.
		if(Input.GetKeyDown(KeyCode.P)){
			if(Time.timeScale == 1.0f){
				Time.timeScale = 0.1f;
			}
			else{
				Time.timeScale = 1.0f;
			}
		}
	}
}
