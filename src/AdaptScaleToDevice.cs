/*
 * Scales this object once at Start by the screen's physical diagonal, computed in inches from
 * pixel size and Screen.dpi, keeping the z scale at 1 and multiplying onto the existing x scale.
 */
using UnityEngine;

public class AdaptScaleToDevice : MonoBehaviour {

	float scaleFactor;
	float targetDPI;
	float widthInInch;
	float heightInInch;
	float diagonalInInsches;

	void Start () {
		scaleFactor = transform.localScale.x;
		AdaptScale ();
	}

	void AdaptScale() {

		targetDPI = Screen.dpi;

		widthInInch = Screen.width / targetDPI;
		heightInInch = Screen.height / targetDPI;

		diagonalInInsches = Mathf.Sqrt (Mathf.Pow (widthInInch, 2) + Mathf.Pow (heightInInch, 2));

		/**
         * Values of representative devices:
         *  - XPERIA TIPO:         3.2"
         *  - MG L70 (LITE L3):    4.5"
         *  - MotoG 2013:          4.6"
         *  - ZE B551:             5.0"
         *  - Samgung Galaxy J1:   4.5"
         *  - Alcatel Vodafone 975 3.5"
         */
        if ( diagonalInInsches < 3.5f ) {
			// Below 3.5 inches a fixed 0.725 is used, slightly under the 0.745 that the middle
			// band would give at exactly 3.5.
			scaleFactor = scaleFactor * 0.725f;
		}
		else if ( diagonalInInsches >= 3.5f && diagonalInInsches <= 5.64f ) {
			// A 4.7-inch diagonal leaves the scale unchanged and 5.0 inches gives about 1.064; at
			// 5.64 inches this reaches 1.2, matching the larger-screen branch.
			scaleFactor = scaleFactor * (diagonalInInsches / 4.7f);
		} else {
			scaleFactor =  scaleFactor * 1.2f;
		}

		// applying scale
		transform.localScale = new Vector3 (scaleFactor, scaleFactor, 1.0f);
	}
	
}
