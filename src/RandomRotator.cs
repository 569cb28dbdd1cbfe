/*
 * Gives the rigidbody one random spin, of magnitude up to tumble.
 */
using UnityEngine;

public class RandomRotator : MonoBehaviour {

	public float tumble;

	void Start ()
	{
		GetComponent<Rigidbody>().angularVelocity = Random.insideUnitSphere * tumble;
	}
}
