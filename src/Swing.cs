/*
 * Each frame, currentSwing moves toward InputManager's target swing at one unit per second. While
 * it is still short of the target, a sideways push is added to the ball's velocity, scaled by
 * currentSwing and set at right angles to its flat velocity.
 */
using UnityEngine;

public class Swing : MonoBehaviour {
	private InputManager _inputManager;
	
	
	private GameObject ball;
	
	
	private float currentSwing;
	void Start () {
		_inputManager = GameObject.Find("GameManager").GetComponent<InputManager>();
		_inputManager.ReSetTargetSwing();
		ball = _inputManager.GetRefOfBall();
		
	}
	void Update () {
		currentSwing = Mathf.MoveTowards( currentSwing, _inputManager.GetTargetSwing(), Time.deltaTime);
		// The push stops once the target is reached, so a target of 0.5 gives about half a second
		// of push.
		if(Mathf.Abs(currentSwing) < Mathf.Abs(_inputManager.GetTargetSwing())){
			Vector3 velocity = ball.GetComponent<Rigidbody>().velocity;
			velocity.y = 0;
			Vector3 sideway = Quaternion.AngleAxis(90,Vector3.up) * velocity;
			sideway = currentSwing * sideway.normalized;
			velocity = velocity + sideway;
			// The vertical speed is put back so that the swing changes only horizontal motion.
			velocity.y = ball.GetComponent<Rigidbody>().velocity.y;
			ball.GetComponent<Rigidbody>().velocity = velocity;
		}
	}
}
