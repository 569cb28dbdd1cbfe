/*
 * Builds the start scene and the menu screen prefabs that the free-kick scene reuses. Each screen
 * is a prefab whose buttons are children carrying GUIItemButton, and a ScreenManager on
 * GameManager holds the three prefabs.
 */
using UnityEngine;

public static partial class Scenes
{
	// The game-over screen prefab of a time-attack round, with its play button.
	public static GameObject MakeTimeAttackGameOverScreen ()
	{
		GameObject tScreen = EngineHost.CreatePrefab ("TimeAttackGameOver");
		TimeAttackOverGUIItemsManager tManager = tScreen.AddComponent<TimeAttackOverGUIItemsManager> ();
		tManager._PlayButton = AddMenuButton (tScreen, "Play");
		return tScreen;
	}

	// The main menu with its play, clock and back-to-modes buttons.
	public static GameObject MakeMainMenuScreen ()
	{
		GameObject tMainMenu = EngineHost.CreatePrefab ("MainMenu");
		MainScreenGUIItemsManager tMain = tMainMenu.AddComponent<MainScreenGUIItemsManager> ();
		tMain._PlayButton = AddMenuButton (tMainMenu, "Play");
		tMain.ClockBtn = AddMenuButton (tMainMenu, "ClockBtn");
		// BackToModes, like Yes and No below, is created but kept in no field.
		AddMenuButton (tMainMenu, "BackToModes");
		return tMainMenu;
	}

	// The quit dialog with its Yes and No buttons.
	public static GameObject MakeAreuSureScreen ()
	{
		GameObject tAreuSure = EngineHost.CreatePrefab ("AreuSure");
		tAreuSure.AddComponent<AreuSure> ();
		AddMenuButton (tAreuSure, "Yes");
		AddMenuButton (tAreuSure, "No");
		return tAreuSure;
	}

	public static void AddGameSceneHandlerAndMSports (GameSceneHandler.eGameStates mode, bool ads)
	{
		GameSceneHandler tHandler = new GameObject ("GameSceneHandler").AddComponent<GameSceneHandler> ();
		tHandler._eGameStates = mode;
		// The free-kick scene passes M_Sports_Mode with ads on; the start scene passes NormalMode
		// with ads off.
		tHandler._AdsEnable = ads;
		new GameObject ("MSportsHandler").AddComponent<MSportsHandler> ();
	}

	static GUIItemButton AddMenuButton (GameObject pParent, string pName)
	{
		// Each button is a child named after its pName, so the name is how Find and Show reach it.
		return Child (pParent, pName).AddComponent<GUIItemButton> ();
	}

	public static void BuildStartScene ()
	{
		AddGameSceneHandlerAndMSports (GameSceneHandler.eGameStates.NormalMode, false);

		GameObject tGameManager = new GameObject ("GameManager");
		ScreenManager tScreens = tGameManager.AddComponent<ScreenManager> ();
		tScreens._ScreenPrefabs = new GameObject[] { MakeMainMenuScreen (), MakeAreuSureScreen (), MakeTimeAttackGameOverScreen () };
		// Chosen by name, matching the prefab name MainMenu given in MakeMainMenuScreen.
		tScreens._StartScreen = "MainMenu";
		// GameManager is given the same ScreenManager that sits beside it on this object.
		tGameManager.AddComponent<GameManager> ().mainScreenManager = tScreens;

		new GameObject ("BlankScreen").AddComponent<BlankScreen> ();

		GameObject tCamera = new GameObject ("Main Camera");
		tCamera.tag = "MainCamera";
		tCamera.AddComponent<Camera> ();
		tCamera.AddComponent<AudioSource> ();
	}
}
