/*
 * Routes each popup kind to the screen manager and screen name that shows it. Open popups are
 * tracked in a list that other code fills through AddToList and RemoveFromList. HidePopUp hides
 * them all by moving their children onto the Hide layer, and EnableInput toggles input on the main
 * and shop screens together.
 */
using UnityEngine;
using System.Collections.Generic;
using FBKit;

/* ALL THE POP  MANAGER METHODS  ARE HERE*/

public class PopUpManager : MonoBehaviour {

	public static PopUpManager instance;

	public ScreenManager _screenmanager;

	public ScreenManager _shopscreen;

	public PopUpType _popUpType;

	public ScreenManager _powerUpsubScreenManager;

	
	public ScreenManager _ScoresubScreenManager;


	public ScreenManager _multiplierScreenManager;
	
	
	
	public ScreenManager _timerScreenManager;

	public ScreenManager _roundUpScreenManager;


	public ScreenManager _NotenoughCoins;

	public List<GameObject> currentPopUps = new List<GameObject>();
	// Use this for initialization
	void Start () {
		// Assigned in Start rather than Awake, so instance is null for any script that reads it
		// before this Start runs.
		instance = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void CreatePopUp (PopUpType popUpType)
	{
		switch (popUpType) {
		

		case PopUpType.great:
			_powerUpsubScreenManager.LoadScreen("great");
			break;
		case PopUpType.good:
			_powerUpsubScreenManager.LoadScreen("good");
			break;
		case PopUpType.notenoughCoins:
			// Loads only when no NotEnoughCoins clone exists, so repeated requests do not stack
			// copies.
			if(GameObject.Find("NotEnoughCoins(Clone)") == null)
			{
			_NotenoughCoins.LoadScreen("NotEnoughCoins");
			}
			break;
		case PopUpType.awesome:
			_powerUpsubScreenManager.LoadScreen("Awesome");
			break;
		case PopUpType.go:
			_powerUpsubScreenManager.LoadScreen("3");
			break;
			
		case PopUpType.scoreincreaser:
			_ScoresubScreenManager.LoadScreen("ScoreIncreaser");
			break;

		case PopUpType.multiplierIncreaser:
			_multiplierScreenManager.LoadScreen("MultiplierIncreaser");
			break;

		case PopUpType.timeIncreaser:
			_timerScreenManager.LoadScreen("TimeIncreaser");
			break;

		case PopUpType.levelup:
			_powerUpsubScreenManager.LoadScreen("LevelUp");
			break;

		case PopUpType.roundUp:
			_roundUpScreenManager.LoadScreen("RoundUpPopUp");
			break;
		}
	}

	public void AddToList(GameObject obj)
	{
		currentPopUps.Add(obj);
	}

	public void RemoveFromList(GameObject obj)
	{
		currentPopUps.Remove(obj);
	}
	public void HidePopUp()
	{
		int 
		tCount;
		tCount = currentPopUps.Count;
		// Only direct children are moved. Entries already destroyed compare equal to null in Unity
		// and are skipped, and the list itself is left unchanged.
		for(int i = 0; i< tCount;i++)
		{
			if(currentPopUps[i] != null)
			{
				foreach(Transform child in currentPopUps[i].transform)
				{
					child.gameObject.layer = LayerMask.NameToLayer("Hide");
				}
			}
		}
	}

	public void EnableInput(bool istrue)
	{
		if(istrue)
		{
			_screenmanager.EnableInput();
			_shopscreen.EnableInput();
		}
		else
		{
			_screenmanager.DisableInput();
			_shopscreen.DisableInput();
		}
	}
}
