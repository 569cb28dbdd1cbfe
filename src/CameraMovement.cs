/*
 * Turns the camera to face the given ball's current position.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour {
	public void ChangeCameraDirection (GameObject pBall) {
		transform.LookAt(pBall.transform.position);
	}
}
