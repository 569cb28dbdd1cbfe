/*
 * Scales a target's x and y from their values at start to a given pair over the duration, leaving
 * z untouched.
 */
using UnityEngine;

public class CScaleTo : CAction {
	private GameObject mTarget;
	private Vector2 mStartScale;
	private Vector2 mEndScale;

	public void actionWith (GameObject pTarget, Vector2 pScale, float pDuration) {
		mTarget = pTarget;
		mEndScale = pScale;
		mDuration = pDuration;
	}

	public override void startWithTarget () {
		base.startWithTarget();
		mStartScale = mTarget.transform.localScale;
	}

	public override void update (float pTime) {
		Vector3 tScale = mTarget.transform.localScale;
		// Example: start x 1, end x 2 and pTime 0.5 give 1.5; eased values above 1 overshoot the
		// end.
		tScale.x = mStartScale.x + (mEndScale.x - mStartScale.x) * pTime;
		tScale.y = mStartScale.y + (mEndScale.y - mStartScale.y) * pTime;
		mTarget.transform.localScale = tScale;
	}
}
