using UnityEngine;

public class WingRotation : MonoBehaviour {

	public GameObject _wing;
	public float rotationSpeed;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Spins _wing about the world forward axis each frame.
		_wing.transform.RotateAround(Vector3.forward, rotationSpeed * Time.deltaTime);
	}
}
