using UnityEngine;
using System.Collections;

public class CreateProjectile : MonoBehaviour {

	public GameObject ProjectileObj;
	public float time;
	InputManager _inputManager;
	// Use this for initialization
	void Start () {
		// An object named "GameManager" with an InputManager must exist when Start runs.
		_inputManager = GameObject.Find ("GameManager").GetComponent<InputManager> ();
	}
	
	// Update is called once per frame
	void Update () {
		if(_inputManager.GetInputStatus() == InputManager.InputStatus.capturingSwing)
		{
			StartCoroutine (createProjectile ());
		}
	}

	IEnumerator createProjectile()
	{
		yield return new WaitForSeconds (time);
		// Uses this object's position when the delay ends, not when the swing began.
		Instantiate (ProjectileObj, transform.position, Quaternion.identity);
	}
}
