/*
 * Wraps another action, taking over its duration and starting it together with itself, and hands
 * it an elastic curve of progress instead of linear time.
 */
using UnityEngine;

public class CEaseElastic : CAction {
	private CAction mAction;
	private float mPeriod = 0.45f;

	public void actionWithAction (CAction pAction, EaseType pEaseType) {
		mAction = pAction;
		mDuration = pAction.mDuration;
	}

	public override void startWithTarget () {
		base.startWithTarget();
		mAction.startWithTarget();
	}

	// Elastic in-out: springs away from the start, then overshoots and settles on the end.
	public override void update (float pTime) {
		float tTime = pTime;
		if(pTime > 0 && pTime < 1)
		{
			// At pTime 0.5, tShift is 0 and tWave is sin(-π/2) = -1, so tTime is 0.5.
			float tShift = pTime * 2 - 1;
			float tWave = Mathf.Sin((tShift - mPeriod / 4) * Mathf.PI * 2 / mPeriod);
			if(tShift < 0)
				tTime = -0.5f * Mathf.Pow(2, 10 * tShift) * tWave;
			else
				tTime = Mathf.Pow(2, -10 * tShift) * tWave * 0.5f + 1;
		}
		mAction.update(tTime);
	}
}
