/*
 * Runs its actions one after another as a single action, starting each one when the previous one
 * is done.
 */
using UnityEngine;

public class CSequence : CAction {
	private CAction[] mActions;
	private int mIndex;

	public void actionWithActions (params CAction[] pActions) {
		mActions = pActions;
	}

	public override void startWithTarget () {
		mIndex = 0;
		mActions[0].startWithTarget();
	}

	public override void step (float pDelta) {
		while(mIndex < mActions.Length)
		{
			mActions[mIndex].step(pDelta);
			if(!mActions[mIndex].isDone())
				return;
			// Later actions get a zero step, so one frame's time goes to a single action, yet
			// zero-duration ones such as CCallFunc finish in that same frame.
			pDelta = 0;
			mIndex++;
			if(mIndex < mActions.Length)
				mActions[mIndex].startWithTarget();
		}
	}

	public override bool isDone () {
		return mIndex >= mActions.Length;
	}
}
