/*
 * Runs its callback once when started; with no duration set, it finishes at its first step.
 */
using UnityEngine;

public class CCallFunc : CAction {
	private System.Action mCallBack;

	public void actionWithCallBack (System.Action pCallBack) {
		mCallBack = pCallBack;
	}

	public override void startWithTarget () {
		base.startWithTarget();
		mCallBack();
	}
}
