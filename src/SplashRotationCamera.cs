/*
 * Turns the camera sideways by summing the device's sideways tilt each physics step, held between
 * -35 and 35 degrees.
 */
using UnityEngine;

public class SplashRotationCamera : MonoBehaviour {

	float rotationActual =0;

	void Start () {
		
	}
	
	void FixedUpdate () {

		// This adds up, so a held tilt keeps turning the camera until it reaches a limit.
		rotationActual += Input.acceleration.x;
		if(rotationActual>35){
			rotationActual = 35;
		} else if(rotationActual<-35){
			rotationActual = -35;
		}

		transform.eulerAngles = new Vector3(22,rotationActual,0);
	}
}
