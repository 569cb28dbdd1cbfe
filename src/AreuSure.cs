/*
 * Confirmation popup for leaving M_Sports mode, which disables the main menu's BackToModes button
 * while it is open. Yes deinitializes MSports and loads StartScene. No or Escape re-enables that
 * button, shows the clock again, clears the back-button state and destroys the popup.
 */
using UnityEngine;

public class AreuSure : GUIItemsManager {
	public MainScreenGUIItemsManager 
	_MainScreenGUIItemsManager;

	public GameObject
	_Reference;
	// Use this for initialization
	void Start () {
	
		Init ();

		// Start needs an object named MainMenu(Clone) to exist, because Find returns null
		// otherwise and this chained call throws.
		_Reference = GameObject.Find("MainMenu(Clone)").GetComponent<MainScreenGUIItemsManager>().ClockBtn.gameObject;
		if(GameObject.Find("MainMenu(Clone)/BackToModes") != null)
		{
			GameObject.Find("MainMenu(Clone)/BackToModes").GetComponent<GUIItemButton>().enabled = false;
		}
	

		_MainScreenGUIItemsManager =  GameObject.Find("MainMenu(Clone)").GetComponent<MainScreenGUIItemsManager>();
	}
	
	// Update is called once per frame
	void Update () {

		if (Input.GetKeyDown(KeyCode.Escape))
		{

			if(GameObject.Find("MainMenu(Clone)/BackToModes") != null)
			{
				GameObject.Find("MainMenu(Clone)/BackToModes").GetComponent<GUIItemButton>().enabled = true;
			}

			
			// The clock button is shown again only while _GUILoad is set.
			if (MSportsConstants._GUILoad) 
			{
				if (GameObject.Find ("MainMenu(Clone)")!=null)
				{
										
					GameObject.Find ("MainMenu(Clone)").GetComponent<MainScreenGUIItemsManager> ().ClockBtn.gameObject.SetActive (true);
				}
			}
			if(GameSceneHandler.Instance._eGameStates == GameSceneHandler.eGameStates.M_Sports_Mode)
			{
			}

			_MainScreenGUIItemsManager._eBackButtonStates = MainScreenGUIItemsManager.eBackButtonStates.None;
			Destroy(this.gameObject);
		}


	}
	
	public override void OnSelectedEvent(GUIItem item)
	{
				
		if(item.name=="Yes")
		{
			MSportsHandler.Instance.DeInit();
			     // The flag is cleared before StartScene loads, so the next MSportsHandler.Start
			     // in M_Sports mode runs Init and Show again.
			     MSportsConstants._GUILoad = false;
			Application.LoadLevel("StartScene");
		}
		if(item.name=="No")
		{
			if(GameObject.Find("MainMenu(Clone)/BackToModes") != null)
			{
				GameObject.Find("MainMenu(Clone)/BackToModes").GetComponent<GUIItemButton>().enabled = true;
			}

			if (MSportsConstants._GUILoad) {
				if(GameObject.Find("MainMenu(Clone)")!=null)
				{
					GameObject.Find("MainMenu(Clone)").GetComponent<MainScreenGUIItemsManager>().ClockBtn.gameObject.SetActive(true);
				}
			}
			if(GameSceneHandler.Instance._eGameStates == GameSceneHandler.eGameStates.M_Sports_Mode)
			{
			}
	
			_MainScreenGUIItemsManager._eBackButtonStates = MainScreenGUIItemsManager.eBackButtonStates.None;
			Destroy(this.gameObject);
		}
	}
}
