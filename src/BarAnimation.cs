/*
 * Animates a bar's vertical scale with elastic easing: EntryAnimation grows the height to 57 over
 * 0.3 s, and ExitAnimation shrinks it and then removes the bar. Each animation lives on a new
 * helper GameObject that carries scale, ease, callback and sequence components, and the sequence
 * runs the eased scale before the callback. Each animation calls StopActions before it builds a
 * new helper, so starting either one cancels one that is still running.
 */
using UnityEngine;

public class BarAnimation : MonoBehaviour {

	/// <summary>
	/// Set in Start, so it refers to whichever bar started last.
	/// </summary>
	public static BarAnimation barAnimation; 
	/// Animation data
	GameObject mAnimationObject;
	/// End of Animation Stuff
	
	void Start () {
		barAnimation = this;
	}

	void Update () {
	}
	
	/// <summary>
	/// Elastically shrinks the y scale to 0 over 0.2 s. StopActionsAndDestroy then destroys the helper and
	/// the bar itself, so a bar cannot be shown again after it exits.
	/// </summary>
	public void ExitAnimation() {
		StopActions();
		mAnimationObject = new GameObject ();
		mAnimationObject.name = "Trial animation";
		Vector3 scale = gameObject.transform.localScale;
		CScaleTo scaleTo = mAnimationObject.AddComponent<CScaleTo>();
		// The x scale is passed back unchanged, so only the height animates.
		scaleTo.actionWith(gameObject, new Vector2(scale.x, 0), 0.2f);
		
		CEaseElastic _elastic = mAnimationObject.AddComponent<CEaseElastic>();
		_elastic.actionWithAction(scaleTo, EaseType.EaseInOut);

		CCallFunc _callSelf = mAnimationObject.AddComponent<CCallFunc>();
		_callSelf.actionWithCallBack(StopActionsAndDestroy);

		CSequence _seq = mAnimationObject.AddComponent<CSequence>();
		_seq.actionWithActions(_elastic, _callSelf);
		
		_seq.runAction();
	}
	
	public void EntryAnimation() {
		StopActions();
		mAnimationObject = new GameObject ();
		mAnimationObject.name = "Trial animation";
		Vector3 scale = gameObject.transform.localScale;
		CScaleTo scaleTo = mAnimationObject.AddComponent<CScaleTo>();
		scaleTo.actionWith(gameObject, new Vector2(scale.x, 57f), 0.3f);
		
		CEaseElastic _elastic = mAnimationObject.AddComponent<CEaseElastic>();
		_elastic.actionWithAction(scaleTo, EaseType.EaseInOut);

		CCallFunc _callStop = mAnimationObject.AddComponent<CCallFunc>();
		// Once the bar has grown, the callback frees the helper and leaves the bar at full height.
		_callStop.actionWithCallBack(StopActions);

		CSequence _seq = mAnimationObject.AddComponent<CSequence>();
		_seq.actionWithActions(_elastic, _callStop);
		
		_seq.runAction();
	}
	
	void StopActions () {
		if (mAnimationObject != null)
		{	
			GameObject.Destroy(mAnimationObject);
			mAnimationObject = null;
		}	
	}

	void StopActionsAndDestroy () {
		if (mAnimationObject != null)
		{	
			GameObject.Destroy(mAnimationObject);
			mAnimationObject = null;
		}	
		GameObject.Destroy (gameObject);
	}
}
