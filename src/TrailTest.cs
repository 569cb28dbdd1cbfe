using UnityEngine;

/// <summary>
/// Makes this trail follow the pointer for a single press, then removes itself.
/// </summary>
public class TrailTest : MonoBehaviour {
	
	Ray ray;
	Transform myTransform;
	
	Transform mainCamera; 	//Reference to the main camera transform
	
	TrailRenderer trail;	//Reference to our trailRenderer Component
	
	// Use this for initialization
	void Start () {
		myTransform = transform;
		mainCamera = Camera.main.transform;
		// Needs a TrailRenderer on this object; it is switched on when the press starts.
		trail = GetComponent<TrailRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		//When the user presses the mouse button...
		if(Input.GetMouseButtonDown(0)) {
			//Get a ray from the main camera at the current mouse position
			ray = mainCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
			
			//Set the position and rotation of our trail gameobject
			myTransform.position = ray.GetPoint(10);	//This will move the gameobject to 10 meters away from the camera along the ray in the direction of what we pressed
			
			//Enable the trail render
			trail.enabled = true;
		}
		
		//While the user is holding down the mouse button...
		if(Input.GetMouseButton(0)) {
			// Same 10-unit depth as the press point, so the trail stays at a fixed distance from
			// the camera.
			ray = mainCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
			
			myTransform.position = ray.GetPoint(10);	
		}
		
		//When the user releases the mouse button...
		if(Input.GetMouseButtonUp(0)) {
			//Disable this script to prevent the GameObject from following the mouse when the button is lifted
			this.enabled = false;
			
			//Destroy the gameobject after one second
			Destroy(gameObject, 1);	
		}
	}
}
