/*
 * Stores the ball position; FreeKickCommands.Report prints it as ball spot.
 */
using UnityEngine;

public class BallHandler : MonoBehaviour {
	public Vector3 _ballPos;

	public void SetballPos (Vector3 pPos) {
		_ballPos = pPos;
	}
}
