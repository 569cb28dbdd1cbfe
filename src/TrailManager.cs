using UnityEngine;

public class TrailManager : MonoBehaviour {
	
	public GameObject swipeTrailPrefab;
	private Transform swipeObjInScene;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0)) {
			// Each press spawns a new trail 10 units along the camera ray under the pointer.
			Instantiate(swipeTrailPrefab, Camera.main.ScreenPointToRay(Input.mousePosition).GetPoint(10), Quaternion.identity);
		}
	}
}
