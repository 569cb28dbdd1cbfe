/*
 * Pulses the object by growing or shrinking its uniform scale 0.01 per frame, so the speed follows
 * the frame rate.
 */
using UnityEngine;

public class AnimationManual : MonoBehaviour {



	private float scaleRate = 0.01f;
	private float minScale = 0.1f;
	private float maxScale = 0.5f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		Animate ();
	}

	public void ApplyScaleRate()
	{
		this.transform.localScale += Vector3.one * scaleRate;
	}

	public void Animate()
	{
		// The bounds are checked before the step is applied, so the scale can pass a bound by one
		// step before it turns back.
		if (this.transform.localScale.x < minScale) {
			scaleRate = Mathf.Abs (scaleRate);
		}
		else if (this.transform.localScale.x > maxScale) {
			scaleRate = -Mathf.Abs (scaleRate);
		}
		
		ApplyScaleRate ();
	}
}
