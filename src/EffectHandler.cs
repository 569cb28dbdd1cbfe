/*
 * Blinks a shared material between two textures, swapping them whenever more than _Timeinterval
 * seconds of game time have passed since the last swap.
 */
using UnityEngine;

public class EffectHandler : MonoBehaviour {

	public Material
	_mSportsBanner;

	public Texture2D
	_OnTexture;

	public Texture2D
	_OffTexture;

	public float
	_Timeinterval = 0.2f;

	private float
	mTime;

	private bool
	mStates;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.time - mTime > _Timeinterval)
		{
			mTime = Time.time;
			ChangeTexture();
		}
	}


	private void ChangeTexture()
	{
		// The first swap shows the off texture, and mStates records which texture comes next.
		switch (mStates) {
		case false:
			mStates = true;
			_mSportsBanner.mainTexture = _OffTexture;
			break;
		case true:
			mStates = false;
			_mSportsBanner.mainTexture = _OnTexture;
			break;
		default:
			break;
		}
	}
}
