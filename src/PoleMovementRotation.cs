/*
 * Each frame, this script spins the object named "Poles" and can also slide it back and forth
 * along x. It turns around at the fixed world bounds 7 and -15, and Start publishes the component
 * through a static instance.
 */
using UnityEngine;

public class PoleMovementRotation : MonoBehaviour {
	public enum MovementType
	{
		right=0,
		left= 1,
	}
	public bool _isRotation,
	            _ismovement;
	public float movingBarSpeed,
		rotaionSpeed;
	public GameObject _pole;
	/// <summary>
	/// Starts as right, so the pole first moves toward +x.
	/// </summary>
	MovementType movementType = MovementType.right;

	public static PoleMovementRotation instance;
	// Use this for initialization
	void Start () {
		// The pole is found by name, so this replaces any _pole set in the inspector, and Update
		// relies on the lookup having found it.
		_pole = GameObject.Find ("Poles");
		instance = this;
	}
	
	// Update is called once per frame
	void Update () {
		if(_isRotation == true)
			_pole.transform.Rotate(Vector3.forward * Time.deltaTime * rotaionSpeed);
		
		if(_ismovement == true)
		{
			switch(movementType){
			case MovementType.right:
				_pole.transform.Translate(Vector3.right * Time.deltaTime * movingBarSpeed);
				break;
			case MovementType.left:
				_pole.transform.Translate(-Vector3.right * Time.deltaTime * movingBarSpeed);
				break;		
			}
		}
		// The bounds are checked even when movement is off. At x 7.2 the pole switches to left,
		// and it switches back only once x reaches -15.
		if(_pole.transform.position.x >= 7.0f)
			movementType = MovementType.left;
		
		if(_pole.transform.position.x <= -15.0f)
			movementType = MovementType.right;
	}

	public void ReSet()
	{
		// Only the orientation is restored, while position and the current direction stay as they
		// are.
		_pole.transform.eulerAngles = new Vector3(270,0,0);
	}
	public void Enable()
	{
		this.enabled = true;
	}
}
