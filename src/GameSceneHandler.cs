/*
 * Holds the scene's mode, set in the Inspector, behind a static Instance. On Awake it adjusts ads
 * and a shared menu load counter to match that mode. Other scripts read Instance in their Start,
 * which Unity runs after every Awake.
 */
using UnityEngine;
using FBKit;

public class GameSceneHandler : MonoBehaviour {

	public enum eGameStates
	{
		None,
		NormalMode,
		M_Sports_Mode
	}

	public eGameStates
	_eGameStates;

	public static GameSceneHandler
	Instance;

	public bool 
	_AdsEnable;

	void Awake () {
		Instance = this;

		if (GameSceneHandler.Instance._eGameStates == GameSceneHandler.eGameStates.M_Sports_Mode) {
			ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Hide_Banner_Ads,string.Empty,null);
		}	

		if(GameSceneHandler.Instance._eGameStates != GameSceneHandler.eGameStates.M_Sports_Mode)
		{		
			MSportsConstants._MSportsMenuLoadCount = 0;
		}
	
		if (GameSceneHandler.Instance._eGameStates == GameSceneHandler.eGameStates.M_Sports_Mode) {
			
			Invoke("UpdateValue",1f);
		}

		// _AdsLoaded is static, so ads are initialized or torn down once across scene loads rather
		// than on every Awake, and scene index 0 never triggers initialization.
		if (Instance._AdsEnable) {
			if(!MSportsConstants._AdsLoaded && Application.loadedLevel!=0)
			{
				MSportsConstants._AdsLoaded = true;
				ExternalInterfaceHandler.Instance.SendRequest (eEXTERNAL_REQ_TYPE.Initialize,string.Empty,null);
				
				Debug.Log("Unity Initialize");
			}
		} else {
			if(MSportsConstants._AdsLoaded)
			{
				MSportsConstants._AdsLoaded = false;
				ExternalInterfaceHandler.Instance.SendRequest (eEXTERNAL_REQ_TYPE.DInitExternalAdsSDK,string.Empty,null);
				Debug.Log("Unity DiInitialize");
			}
		}
	}

	// Use this for initialization
	void Start () {
		// Delayed so that the score reset runs after the Start calls of the same frame.
		Invoke ("ResetScore", 0.1f);
	}

	void UpdateValue()
	{
		MSportsConstants._MSportsMenuLoadCount ++;
	}	
	// Update is called once per frame
	void Update () {
	}

	void ResetScore()
	{
		if (Instance._eGameStates == GameSceneHandler.eGameStates.M_Sports_Mode) {
			ScoreManager.instance.currentScore = 0;
			ScoreManager.instance.ScoreOfCurrentShot = 0;
			ScoreManager.instance.modeScore = 0;
		}
	}
	
}
