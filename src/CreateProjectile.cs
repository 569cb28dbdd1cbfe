using UnityEngine;
using System.Collections;

public class CreateProjectile : MonoBehaviour {

	public GameObject ProjectileObj;
	public float time;
	InputManager _inputManager;
	bool _isSwinging;
	// Use this for initialization
	void Start () {
		// An object named "GameManager" with an InputManager must exist when Start runs.
		_inputManager = GameObject.Find ("GameManager").GetComponent<InputManager> ();
	}
	
	// Update is called once per frame
	void Update () {
		// One projectile a swing: only the first frame of the capture starts it.
		if(_inputManager.GetInputStatus() == InputManager.InputStatus.capturingSwing)
		{
			if(!_isSwinging)
				StartCoroutine (createProjectile ());
			_isSwinging = true;
		}
		else
			_isSwinging = false;
	}

	IEnumerator createProjectile()
	{
		yield return new WaitForSeconds (time);
		// Uses this object's position when the delay ends, not when the swing began.
		Instantiate (ProjectileObj, transform.position, Quaternion.identity);
	}
}
