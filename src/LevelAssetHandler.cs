using UnityEngine;

public class LevelAssetHandler : MonoBehaviour {
	public bool iscleared;
	public LevelAssetHandler(){
		
	}
	
	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Returns the stored flag as is.
	/// </summary>
	public bool IsAssetCleared ()
	{
		return iscleared;
	}

	public void SetAssetCleared (bool x)
	{
		if(x == true)
		{
			iscleared = true;
		}
		else
			iscleared = false;
	}

	// Update is called once per frame
	void Update () {
	
	}
}
