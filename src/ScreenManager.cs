/*
 * Instantiates screens from prefabs by name and holds the input flag that GUIItem checks before
 * passing clicks on. LoadScreen takes the first prefab whose name matches and gives the root's
 * GUIItemsManager, if it has one, a link back here. Start loads _StartScreen unless it is empty.
 */
using UnityEngine;

public class ScreenManager : MonoBehaviour {

	public GameObject[]
	_ScreenPrefabs;

	// The screen loaded when the scene starts (MainMenu on the menu scene); empty for none.
	public string
	_StartScreen;

	private bool
	mInputEnabled = true;

	void Start () {
		if(!string.IsNullOrEmpty(_StartScreen))
		{
			LoadScreen(_StartScreen);
		}
	}

	public void LoadScreen(string pScreenName)
	{
		foreach(GameObject tPrefab in _ScreenPrefabs)
		{
			if(tPrefab.name == pScreenName)
			{
				GameObject tScreen = Instantiate(tPrefab);
				GUIItemsManager tManager = tScreen.GetComponent<GUIItemsManager>();
				if(tManager != null)
				{
					tManager._screenManager = this;
				}
				return;
			}
		}
		// An unknown name loads nothing and only logs.
		Debug.Log("No screen named " + pScreenName);
	}

	public void EnableInput()
	{
		mInputEnabled = true;
	}

	public void DisableInput()
	{
		mInputEnabled = false;
	}

	public bool IsInputEnabled()
	{
		return mInputEnabled;
	}
}
