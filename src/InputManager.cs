/*
 * Reads the primary mouse button each frame. While the button is held, the status is
 * capturingSwing and the target swing is the sideways drag from the press point scaled by
 * _swingPerPixel; otherwise the status is holdingTheBall. The swing keeps its last value after
 * release until ReSetTargetSwing zeroes it.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {
	public enum InputStatus
	{
		holdingTheBall,
		rotationInput,
		capturingSwing
	}

	public GameObject _ball;
	public GameObject _camera;
	// Target swing for each pixel dragged sideways from the press point.
	public float _swingPerPixel = 0.001f;

	private InputStatus mInputStatus = InputStatus.holdingTheBall;
	private float mTargetSwing;
	private float mPressX;

	void Update () {
		if(Input.GetMouseButtonDown(0))
			mPressX = Input.mousePosition.x;

		if(Input.GetMouseButton(0))
		{
			mInputStatus = InputStatus.capturingSwing;
			// Press at x=300 and hold at x=500: 200 × 0.001 gives 0.2, and a drag to the left
			// gives a negative swing.
			mTargetSwing = (Input.mousePosition.x - mPressX) * _swingPerPixel;
		}
		else
			mInputStatus = InputStatus.holdingTheBall;
	}

	public InputStatus GetInputStatus () {
		return mInputStatus;
	}

	public GameObject GetRefOfBall () {
		return _ball;
	}

	public GameObject GetCameraref () {
		return _camera;
	}

	public void ReSetTargetSwing () {
		mTargetSwing = 0;
	}

	public float GetTargetSwing () {
		return mTargetSwing;
	}
}
