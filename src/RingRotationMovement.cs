/*
 * Each frame, this script can spin this transform and slide it along its local up axis at 2 units
 * per second. It flips direction when world x passes two bounds, and it can clamp local y to
 * between -5 and 4.
 */
using UnityEngine;

public class RingRotationMovement : MonoBehaviour {

	public enum MovementType
	{
		right=0,
		left= 1,
	}
	public bool _isRotation,
	        _ismovement;

	public MovementType movementType = MovementType.right;

	public float _rightRestriction = -3,
	       _leftRestriction = -5;

	public bool isrestriction = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(_isRotation == true)
		{
			transform.Rotate(new Vector3(0,1,1)*Time.deltaTime*40);
		}

		if(_ismovement == true)
		{
			switch(movementType)
			{
			case MovementType.right:
				// The direction is chosen from world x but the step is along local up, so the
				// bounds only take effect when local up has some x component.
				transform.Translate(-Vector3.up * Time.deltaTime * 2);
				break;
			case MovementType.left:
				transform.Translate(Vector3.up * Time.deltaTime * 2);
				break;				
			}
		}
		
		// With the default values, reaching x -3 sets left and reaching x -5 sets right.
		if(transform.position.x >= _rightRestriction)
			movementType = MovementType.left;
		
		if(transform.position.x <= _leftRestriction)
			movementType = MovementType.right;	

		// The clamp works on local position, while the direction bounds use world position.
		if (isrestriction == true) {
			if(transform.localPosition.y>4)
			{
				Vector3 temp = transform.localPosition;
				temp.y =4;
				transform.localPosition= temp;
			}
			
			if(transform.localPosition.y<-5)
			{
				Vector3 temp = transform.localPosition;
				temp.y =-5;
				transform.localPosition= temp;
			}
		}

	}
}
