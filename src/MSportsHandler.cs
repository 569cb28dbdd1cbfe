/*
 * Bridges the game to MSportsUnity. Outgoing calls are thin logged wrappers. The public MSports*
 * handlers react to its events by muting or restoring camera audio, toggling menu and game-over
 * buttons, and choosing between reloading the level and offering a replay. The static _GUILoad
 * flag makes Init and Show run once per M_Sports session, and leaving the mode or MSportsError
 * clears it.
 */
using UnityEngine;

public class MSportsHandler : MonoBehaviour {

	public static MSportsHandler
	Instance;

	/// <summary>
	/// Static, so the last posted score outlives scene loads; the int total is widened to double
	/// for PostScore.
	/// </summary>
	private static double score = 0;

	private bool 
	mLowScoreReplayOption;

	public bool
	_PlayAgainLoad;

	void Awake()
	{
		Debug.Log("Script is loaded. Setting delegate");
		Instance = this;
	}

	// Use this for initialization
	void Start () {


		if (GameSceneHandler.Instance._eGameStates == GameSceneHandler.eGameStates.M_Sports_Mode) {
			
			if(!MSportsConstants._GUILoad)
			{
				mSportsInit ();
			}
		} else {
			
			DeInit();
			MSportsConstants._GUILoad = false;
		}

		if (GameSceneHandler.Instance._eGameStates == GameSceneHandler.eGameStates.M_Sports_Mode) {
		
			if(!MSportsConstants._GUILoad)
				mSportsShow();
			// Set after Show, so later scene loads in this mode skip both Init and Show.
			MSportsConstants._GUILoad = true;
		}

		
	}

	public void mSportsInit()
	{
		Debug.Log("Calling MSportsUnity.Init");
		MSportsUnity.Init();
	}

	public void mSportsShow()
	{
		Debug.Log("Calling MSportsUnity.Show");
		MSportsUnity.Show();
	}

	public void mSportsGameStarted()
	{
		Debug.Log("Calling MSportsUnity.GameStarted");
		MSportsUnity.GameStarted();
	}
	
	public void mSportsPostScore(int pTotalScore)
	{
		Debug.Log("Calling MSportsUnity.PostScore");
		score = pTotalScore;
		MSportsUnity.PostScore(score);
	}

	public void MSportsPlay()
	{
		Debug.Log("MSportsDelegate: MSportsPlay");
		if(GameSceneHandler.Instance._eGameStates == GameSceneHandler.eGameStates.M_Sports_Mode)
		{
		}

		LoadScene();

	}

	public void MSportsShown()
	{


		Debug.Log("MSportsDelegate: MSportsShown");
		Debug.Log ("Jordan Vale MSportsShown");
		// Camera.main must carry an AudioSource, which is muted while the MSports UI is shown and
		// restored to full volume when it is hidden.
		Camera.main.GetComponent<AudioSource> ().volume = 0f;

		if(GameObject.Find("MainMenu(Clone)"))
		{
			GameObject.Find("MainMenu(Clone)").GetComponent<MainScreenGUIItemsManager>().PlayButtonDisable();
		}
		if(mLowScoreReplayOption)
		{
			GameObject.Find("TimeAttackGameOver(Clone)").GetComponent<TimeAttackOverGUIItemsManager>().DisableButton();
			_PlayAgainLoad = false;
		}
	}

	public void MSportsHidden()
	{
		Debug.Log("MSportsDelegate: MSportsHidden");


		Debug.Log ("Jordan Vale MSportsHidden");
		Camera.main.GetComponent<AudioSource> ().volume = 1f;

		if(mLowScoreReplayOption)
		{
			GameObject.Find("TimeAttackGameOver(Clone)").GetComponent<TimeAttackOverGUIItemsManager>().PlayButtonEnable();
			_PlayAgainLoad = true;
		}
	}
	
	public void DeInit()
	{
		MSportsUnity.DeInit();
	}

	public void LoadScene()
	{
		if(GameObject.Find("MainMenu(Clone)"))
		{
			GameObject.Find("MainMenu(Clone)").GetComponent<MainScreenGUIItemsManager>().PlayButtonEnable();
		}
		// With a zero load count and no main menu, nothing further happens, so the game-over
		// branch is reached only when the count is nonzero and no main menu exists.
		if(MSportsConstants._MSportsMenuLoadCount == 0)
		{
			if(GameObject.Find("MainMenu(Clone)"))
			{
				GameObject.Find("MainMenu(Clone)").GetComponent<MainScreenGUIItemsManager>().PlayButtonEnable();
			}
		}
		else if(GameObject.Find("MainMenu(Clone)"))
		{
			GameObject.Find("MainMenu(Clone)").GetComponent<MainScreenGUIItemsManager>().PlayButtonEnable();
		}
		else if(GameObject.Find("TimeAttackGameOver(Clone)"))
		{
			// Example: a game over at 10 s of real time and play at 15 s gives 5 > 4, so the level
			// reloads; play at 12 s enables the replay button instead.
			if(Time.realtimeSinceStartup - GameObject.Find("TimeAttackGameOver(Clone)").GetComponent<TimeAttackOverGUIItemsManager>()._GameOverTime > 4.0f)
			{
				CancelInvoke();
				Application.LoadLevel(Application.loadedLevel);
			}
			else
			{
				mLowScoreReplayOption = true;
				_PlayAgainLoad = true;
				GameObject.Find("TimeAttackGameOver(Clone)").GetComponent<TimeAttackOverGUIItemsManager>().EnableButtton();
			}
		}
	}

	public void ShowGUI()
	{
		mSportsShow();
	}

	public void MSportsPostScore()
	{
		Debug.Log("MSportsDelegate: MSportsPostScore");
		Debug.Log ("Jordan Vale MSportsPostScore");
		GameManager.instance.mainScreenManager.LoadScreen("TimeAttackGameOver");
	}

	public void MSportsError(string pStates)
	{
		Debug.Log ("pStates  " + pStates + "End");
		MSportsConstants._GUILoad = false;
		DeInit();
		// On error the flag is cleared and MSports is deinitialized before build index 1 loads, so
		// the next M_Sports Start initializes afresh.
		Application.LoadLevel (1);
	}
}
