/*
 * While _ismovement is set, this object slides along its local forward axis at movementSpeed. It
 * turns around whenever world x passes rightRestriction or leftRestriction.
 */
using UnityEngine;

public class WingMovement : MonoBehaviour {
	public enum MovementType
	{
		right,
		left
	}
	public MovementType movementType  = MovementType.right;
	public bool _ismovement = false;
	public float movementSpeed;
	public float rightRestriction,leftRestriction;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(_ismovement == true){
			switch(movementType){
			case MovementType.right:
				// Moving right means stepping along local -forward, and the world direction that
				// results depends on the object's rotation.
				gameObject.transform.Translate(-Vector3.forward*Time.deltaTime*movementSpeed);
				break;
			case MovementType.left:
				gameObject.transform.Translate(Vector3.forward*Time.deltaTime*movementSpeed);
				break;		
			}
		}
		// If both conditions hold at once, the later check wins and the object is set to move
		// right.
		if(gameObject.transform.position.x >= rightRestriction)
			movementType = MovementType.left;
		
		if(gameObject.transform.position.x <= leftRestriction)
			movementType = MovementType.right;
	}
}
