/*
 * Drives online requests from a column of immediate-mode GUI buttons, each sending one
 * OnlineInterfaceHandler request. Login, Logout and the two ranking buttons pass CallBack, which
 * rebuilds a table view from the returned user list or removes it on logout. The other buttons
 * send without a callback. Invite and Share build their dialog fields as a JSON object and send
 * its printed text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using FBKit;

public class TestOnline : MonoBehaviour {


	/// <summary>
	/// Prefab instantiated for each ranking result; mTableview holds the live copy.
	/// </summary>
	public GameObject _TableView;

	private GameObject mTableview;
	// Use this for initialization
	void Start () {
	
	}

	void CallBack(string strResult,eONLINE_REQ_TYPE eRequestType,IList<UserData> data=null)
	{
		Debug.Log ("Test CallBack" + strResult);

		if (eRequestType == eONLINE_REQ_TYPE.GET_TOP_RANKING_LIST || eRequestType == eONLINE_REQ_TYPE.GET_TOP_N_RANKING_LIST) {
			Debug.Log("==Create Table View==");
			// Any earlier table is destroyed first, so each ranking response replaces the table on
			// screen.
			if (mTableview != null) {
				Destroy(mTableview);
				mTableview = null;
			}

			if (mTableview == null) {
				mTableview = Instantiate (_TableView);
			}
			FBKit.JSONObject tData = new JSONObject ();
			tData.type = JSONObject.Type.ARRAY;

			// data must be non-null for ranking requests, because its Count is read. Each user
			// becomes an object whose image URL, score and rank are stored as strings, with
			// Installed always true.
			for (int i = 0; i < data.Count; i++) {


				FBKit.JSONObject tListData = new JSONObject ();				
				tListData.AddField("Name",data[i]._UserName);
				tListData.AddField("Image", data[i]._UserImageURL.ToString ());
				tListData.AddField("UserId",data[i]._UserId);
				tListData.AddField("Score",data[i]._UserScore.ToString ());
				tListData.AddField("Installed",true);
				tListData.AddField("Rank",data[i]._UserRank.ToString ());
				
				tData.list.Add(tListData);

			}
			// The array is printed to JSON text and handed over with 0 as the second argument.
			mTableview.GetComponent<FBTableViewDelegate>().FillTableViewWithData (tData.print (), 0);
		}
		else if (eRequestType == eONLINE_REQ_TYPE.LOGOUT) {
			if (mTableview != null) {
				Destroy(mTableview);
				mTableview = null;
			}
			
		}
	}

	void Invite()
	{
		string title = "Invitation";
		string message = "Play this game";
		// filters and data are JSON text stored as plain string fields, so they nest as quoted
		// strings rather than as arrays or objects.
		string filter = "[\"all\",\"app_users\",\"app_non_users\"]";
		string data = "{\"Life\":\"10\"}";
		string maxRecipients = "150";
		string ids = "";
		
		FBKit.JSONObject tDialogData = new JSONObject ();
		tDialogData.AddField ("message", message);
		tDialogData.AddField ("filters", filter);
		tDialogData.AddField ("maxRecipients", maxRecipients);
		tDialogData.AddField ("title", title);
		tDialogData.AddField ("data", data);
		tDialogData.AddField ("id", ids);
		OnlineInterfaceHandler.Instance.SendRequest (eONLINE_REQ_TYPE.INVITE_FRIENDS, tDialogData.print (),null,null);
	}

	void Share()
	{
		string url = "https://www.dumadugames.example";
		string name = "Melvinor Games";
		string caption = "Check out this cool Game";
		string description = "Online Interface Handler from melvinor games.";
		FBKit.JSONObject tDialogData = new JSONObject ();
		tDialogData.AddField ("link", url);
		tDialogData.AddField ("linkName", name);
		tDialogData.AddField ("linkCaption", caption);
		tDialogData.AddField ("linkDescription", description);
		OnlineInterfaceHandler.Instance.SendRequest (eONLINE_REQ_TYPE.SHARE_ON_WALL, tDialogData.print (),null,null);
	}

	void OnGUI()
	{
		// GUI.Button returns true only on the pass that registers the click, and the else-if chain
		// sends at most one request per OnGUI call.
		if (GUI.Button (new Rect (0, 0, 100, 50), "Login")) {
			Debug.Log("Login");
			OnlineInterfaceHandler.Instance.SendRequest(eONLINE_REQ_TYPE.LOGIN,string.Empty,CallBack,null);
		} else if (GUI.Button (new Rect (105, 0, 100, 50), "Logout")) {
			Debug.Log("Login");
			OnlineInterfaceHandler.Instance.SendRequest(eONLINE_REQ_TYPE.LOGOUT,string.Empty,CallBack,null);
		} else if (GUI.Button (new Rect (0, 51, 100, 50), "Invite")) {
			Debug.Log("Invite");
			Invite();
		} else if (GUI.Button (new Rect (0, 102, 100, 50), "Share")) {
			Debug.Log("Share");
			Share();
		} else if (GUI.Button (new Rect (0, 153, 100, 50), "SaveScore")) {
			Debug.Log("SaveScore");
			// Sends the value as text under the Score key, with no callback.
			OnlineInterfaceHandler.Instance.SendRequest(eONLINE_REQ_TYPE.UPDATE_VALUE_TO_SERVER,"12345",null,"Score");
		} else if (GUI.Button (new Rect (0, 204, 100, 50), "GetCurrentScore")) {
			Debug.Log("GetCurrentScore");
			OnlineInterfaceHandler.Instance.SendRequest(eONLINE_REQ_TYPE.GET_VALUE_FOR_KEY_FROM_SERVER,"100000000000001",null,"Score");


		} else if (GUI.Button (new Rect (0, 255, 100, 50), "FriendsScore")) {
			Debug.Log("FriendsScore");
			OnlineInterfaceHandler.Instance.SendRequest(eONLINE_REQ_TYPE.GET_TOP_RANKING_LIST,string.Empty,CallBack,"Score");
		} else if (GUI.Button (new Rect (105, 255, 100, 50), "FriendsNScore")) {
			Debug.Log("FriendsNScore");
			// "5" is passed as the request data for the top-N list.
			OnlineInterfaceHandler.Instance.SendRequest(eONLINE_REQ_TYPE.GET_TOP_N_RANKING_LIST,"5",CallBack,"Score");
		}
	
	}
}
