using UnityEngine;

/// <summary>
/// Holds no state or behaviour; Unity creates the component itself.
/// </summary>
public class ConsecutiveShotsManager : MonoBehaviour {
	public ConsecutiveShotsManager(){
		
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
