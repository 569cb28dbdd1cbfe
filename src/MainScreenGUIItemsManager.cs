using UnityEngine;

public class MainScreenGUIItemsManager : GUIItemsManager {

	public enum eBackButtonStates
	{
		None,
		AreuSure
	}

	public eBackButtonStates
	_eBackButtonStates;

	public GUIItemButton
	ClockBtn;

	public GUIItemButton
	_PlayButton;

	void Start () {
		Init ();
	}

	// The back key opens the quit dialog; AreuSure puts the state back to None when it closes.
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape) && _eBackButtonStates == eBackButtonStates.None)
		{
			_eBackButtonStates = eBackButtonStates.AreuSure;
			if(MSportsConstants._GUILoad)
			{
				ClockBtn.gameObject.SetActive(false);
			}
			_screenManager.LoadScreen("AreuSure");
		}
	}

	public void PlayButtonDisable()
	{
		_PlayButton.enabled = false;
	}

	public void PlayButtonEnable()
	{
		_PlayButton.enabled = true;
	}
}
