/*
 * Follows the ball taken from InputManager at Start, keeping the offset measured then and copying
 * its rotation once. Once the ball is destroyed, this object destroys itself.
 */
using UnityEngine;

public class BallFollowParticle : MonoBehaviour {
	GameObject target;

	public Vector3 localPos;
	Vector3 refDir;
	InputManager _inputManager;
	// Use this for initialization
	void Start () {
		_inputManager =  GameObject.Find ("GameManager").GetComponent<InputManager> ();
		target = _inputManager.GetRefOfBall ();
		transform.rotation =  target.transform.rotation;
		transform.parent = target.transform;
		transform.parent = null;
		refDir = target.transform.position - transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		if(target != null){
        transform.position = target.transform.position - refDir;
      }
      else {
      Destroy (gameObject);
      }
	}
}
