using UnityEngine;

// Base of the timed actions. runAction steps it every frame until it is done; an action inside
// another one is stepped by that one instead.
public class CAction : MonoBehaviour {
	public float mDuration;
	protected float mElapsed;
	private bool mRunning;

	public void runAction () {
		startWithTarget();
		mRunning = true;
	}

	void Update () {
		if(mRunning)
		{
			step(Time.deltaTime);
			mRunning = !isDone();
		}
	}

	public virtual void startWithTarget () {
		mElapsed = 0;
	}

	public virtual void step (float pDelta) {
		mElapsed += pDelta;
		update(mDuration > 0 ? Mathf.Clamp01(mElapsed / mDuration) : 1);
	}

	// pTime runs from 0 to 1 over the duration.
	public virtual void update (float pTime) {
	}

	public virtual bool isDone () {
		return mElapsed >= mDuration;
	}
}
