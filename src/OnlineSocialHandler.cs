/*
 * Wraps the Facebook SDK for login, the user's profile and friends, invites, wall shares, a
 * screenshot upload, a ping-based connection check and friend leaderboards built from sorted
 * scores. CallFBInit starts a chain of callbacks. Init either logs in or reuses a saved login,
 * then fetches the user, then the friends, and finally reports "Logged In". Results and errors go
 * back through OnlineInterfaceHandler.Instance.Receiver tagged with a request type.
 * SetSortedListofAppFriends and the getters read the friend lists and current user that this chain
 * fills, and SetSortedListofAppFriends answers according to the interface handler's current
 * request type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using FBKit;
using Facebook.Unity;

public class OnlineSocialHandler : MonoBehaviour {

	/// <summary>
	/// Set once the friends are sorted into lists and cleared on logout. It is read through
	/// GetIsLoginDetails.
	/// </summary>
	bool mbLoginDetails;
	/// <summary>
	/// Set in Start. Instance reads through it, so Instance works only after this object's Start
	/// has run.
	/// </summary>
	static GameObject mgoOnlineSocialHandler;
	bool isInit;
	/// <summary>
	/// Both lists are emptied in place and never replaced, so references handed out by the getters
	/// see every refresh.
	/// </summary>
	public IList<UserData> Non_App_FriendsList_Data = new List<UserData> ();
	public IList<UserData> App_FriendsList_Data = new List<UserData> ();
	public UserData Current_User_Data = new UserData ();
	/// <summary>
	/// Comma-separated permissions requested by FB.Login.
	/// </summary>
	string mstrPermissions = "email,publish_actions";
	public string ApiQuery = string.Empty;
	// The address pinged to check the connection.
	public string PingAddress = "74.125.224.72";

	void Start() {
		mgoOnlineSocialHandler = this.gameObject;	

		mbLoginDetails = false;
	}

	public static OnlineSocialHandler Instance {
		get {

			return mgoOnlineSocialHandler.GetComponent<OnlineSocialHandler> ();
		}
	}

	public void CallFBInit() {
		FB.Init (OnInitComplete, OnHideUnity);
	}

	/// <summary>
	/// PlayerPrefs.GetInt returns 0 for a missing key, so a first run opens the login dialog. A
	/// value of 2 marks a saved login and goes straight to fetching user info, and any other value
	/// does nothing further.
	/// </summary>
	void OnInitComplete() {
		isInit = true;

		if (PlayerPrefs.GetInt ("LoggedInStatus") == 0) {
			CallFBLogin ();
		}
		else if (PlayerPrefs.GetInt ("LoggedInStatus") == 2) {
			GetUserInfo ();
		}
	}

	void OnHideUnity(bool isGameShown) {
		Debug.Log("Is game showing? " + isGameShown);
	}

	void CallFBLogin() {
		Debug.Log ("==Log In==");
		FB.Login (mstrPermissions, LoginCallBack);
	}	

	/// <summary>
	/// On error the message goes to the receiver and nothing is saved. On success the status
	/// becomes 2, so the next init skips the login dialog.
	/// </summary>
	void LoginCallBack(FBResult result) {
		if (result.Error != null) {
			OnlineInterfaceHandler.Instance.Receiver (result.Error, eONLINE_REQ_TYPE.LOGIN, null);
			return;
		}
		PlayerPrefs.SetInt ("LoggedInStatus", 2);
		GetUserInfo ();
	}

	public void GetUserInfo() {
		ApiQuery = "me?fields=id,name,picture";
		FB.API (ApiQuery, HttpMethod.GET, delegate (FBResult result) {
			JSONObject j = new JSONObject (result.Text);
			Current_User_Data._UserId = j.GetField ("id").str;
			Current_User_Data._UserName = j.GetField ("name").str;
			Current_User_Data._UserImageURL = j.GetField ("picture").GetField ("data").GetField ("url").str;
			GetFriendsInfo ();
		});
	}

	public void GetFriendsInfo() {
		ApiQuery = "me?fields=friends";
		FB.API (ApiQuery, HttpMethod.GET, delegate (FBResult result) {
			SetFriendsCategorization (result.Text);
		});
	}

	void SetFriendsCategorization(string friendList) {
		JSONObject j = new JSONObject (friendList);
		var l = j.GetField ("friends").GetField ("data").list;


		// Emptied first so that a repeated fetch does not duplicate friends.
		while (App_FriendsList_Data.Count > 0) {
			App_FriendsList_Data.RemoveAt (0);
		}
		while (Non_App_FriendsList_Data.Count > 0) {
			Non_App_FriendsList_Data.RemoveAt (0);
		}

		if (l.Count > 0) {
			foreach (JSONObject s in l) {

				UserData LocalFriendData = new UserData ();
				bool blnInstalled = false;
				// A friend without an "installed" field counts as not using the app.
				JSONObject blnInstalledObj = s.GetField ("installed");
				if (blnInstalledObj != null) {
					blnInstalled = blnInstalledObj.b;
				}

				if (blnInstalled) {
					LocalFriendData._UserId = s.GetField ("id").str;
					LocalFriendData._UserName = s.GetField ("name").str;
					LocalFriendData._UserImageURL = s.GetField ("picture").GetField ("data").GetField ("url").str;

					// Drops any backslash from the URL, e.g. "a\b" becomes "ab".
					string[] urlParts = LocalFriendData._UserImageURL.Split('\\');
					LocalFriendData._UserImageURL = string.Concat (urlParts);
					LocalFriendData._UserScore = 0;
					App_FriendsList_Data.Add (LocalFriendData);
				}
				else {
					LocalFriendData._UserId = s.GetField ("id").str;
					LocalFriendData._UserName = s.GetField ("name").str;
					LocalFriendData._UserImageURL = s.GetField ("picture").GetField ("data").GetField ("url").str;

					string[] urlParts = LocalFriendData._UserImageURL.Split('\\');
					LocalFriendData._UserImageURL = string.Concat (urlParts);
					LocalFriendData._UserScore = 0;
					Non_App_FriendsList_Data.Add (LocalFriendData);
				}
			}
		}

		// Login counts as complete only here, after both lists are built.
		mbLoginDetails = true;
		OnlineInterfaceHandler.Instance.Receiver ("Logged In", eONLINE_REQ_TYPE.LOGIN, null);
	}

	public bool GetIsLoginDetails() {
		return mbLoginDetails;
	}


	/// <summary>
	/// Status 0 makes the next OnInitComplete open the login dialog again. Receivers hear of the
	/// logout before the lists are emptied.
	/// </summary>
	public void CallLogOut() {
		PlayerPrefs.SetInt ("LoggedInStatus", 0);
		FB.LogOut ();
		mbLoginDetails = false;
		OnlineInterfaceHandler.Instance.Receiver ("Logged Out", eONLINE_REQ_TYPE.LOGOUT , null);

		while (App_FriendsList_Data.Count > 0) {
			App_FriendsList_Data.RemoveAt (0);
		}
		while (Non_App_FriendsList_Data.Count > 0) {
			Non_App_FriendsList_Data.RemoveAt (0);
		}
	}

	string mInviteStr = string.Empty;



	public void InviteBtnClick(string str) {
		// Kept in a field for the coroutine, so a second click before the check finishes replaces
		// the text that is sent.
		mInviteStr = str;

		StartCoroutine( CheckInternetConnectionInvite() );
	}

	/// <summary>
	/// Each frame adds deltaTime while the ping is pending. Past 2 s the check reports no
	/// connection; otherwise it sends the invite. Both outcomes break, so the outer loop runs once.
	/// For example, a ping done after 0.5 s leaves timeTaken at 0.5 and the invite goes out.
	/// </summary>
	IEnumerator CheckInternetConnectionInvite() {
		float timeTaken = 0;
		float maxTime = 2;
		bool thereIsConnection = true;
		while (thereIsConnection) {
			Ping testPing = new Ping (PingAddress);
			timeTaken = 0;
			while (!testPing.isDone) {
				timeTaken += Time.deltaTime;
				if (timeTaken > maxTime) {
					thereIsConnection = false;
					Debug.Log ("--No InterNet--" + timeTaken);
					break;
				}
				yield return null;
			}
			if (timeTaken <= maxTime) {
				thereIsConnection = true;
				Debug.Log ("--InterNet--");
				CallInvite (mInviteStr);
				break;
			}
			if (thereIsConnection == false) {
				CallNoInternetConnection ();
				break;
			}
			yield return null;
		}
	}

	string mShareStr = string.Empty;
	public void ShareBtnClick(string str) {
		mShareStr = str;

		StartCoroutine(CheckInternetConnectionShare());
	}

	/// <summary>
	/// Same timing as the invite check, but it ends in CallShareOnWall with the stored share text.
	/// </summary>
	IEnumerator CheckInternetConnectionShare() {
		float timeTaken = 0;
		float maxTime = 2;
		bool thereIsConnection = true;
		while (thereIsConnection) {
			Ping testPing = new Ping (PingAddress);
			timeTaken = 0;
			while (!testPing.isDone) {
				timeTaken += Time.deltaTime;
				if (timeTaken > maxTime) {
					thereIsConnection = false;
					Debug.Log ("--No InterNet--" + timeTaken);
					break;
				}
				yield return null;
			}
			if (timeTaken <= maxTime) {
				thereIsConnection = true;
				Debug.Log ("--InterNet--");
				CallShareOnWall(mShareStr);
				break;
			}
			if (thereIsConnection == false) {
				CallNoInternetConnection ();
				break;
			}
			yield return null;
		}
	}

	public void CallInvite(string str) {
		try {
			// The receiver is told of the invite before the JSON is read, so it hears of it even
			// when parsing then throws. Any exception is only logged.
			OnlineInterfaceHandler.Instance.Receiver ("Invite", eONLINE_REQ_TYPE.INVITE_FRIENDS, null);

			JSONObject j = new JSONObject (str);
			string title = j.GetField("title").str;
			string msg = j.GetField("message").str;
			string filter = j.GetField("filters").str;
			string dataStr = j.GetField("data").str; 
			string maxRecipients = j.GetField("maxRecipients").str;
			string toFriends = string.Empty;
			string prePopFriendID = j.GetField("id").str;
			// toFriends stays empty, so friendIds is null here.
			string[] friendIds = toFriends == string.Empty ? null : toFriends.Split(',');
			int? maxRecipientsInt = null;

			// maxRecipients is parsed only when it is non-empty, so "5" gives 5. An empty string
			// leaves the cap null, and non-numeric text throws into the catch.
			if (j.GetField ("maxRecipients").str != string.Empty) {
				maxRecipientsInt = int.Parse (maxRecipients);
			}
			FB.AppRequest (msg, friendIds, filter, maxRecipientsInt, dataStr, title);
		}
		catch (System.Exception e) {
			Debug.Log (e.ToString());
		}
	}


	public void CallShareOnWall(string str) {
		try {
			// As with invites, the receiver is notified first. The link, name, caption and
			// description then come from the JSON, and errors are only logged.
			OnlineInterfaceHandler.Instance.Receiver ("Share", eONLINE_REQ_TYPE.SHARE_ON_WALL, null);

			JSONObject j = new JSONObject (str);
			FB.Feed (j.GetField ("link").str, j.GetField ("linkName").str, j.GetField ("linkCaption").str, j.GetField ("linkDescription").str);
		}
		catch (System.Exception e) {
			Debug.Log (e.ToString());
		}
	}

	public void ShareScreenShot() {
		StartCoroutine( TakeScreenshot() );

		Debug.Log ("ShareScreenShot");
	}

	IEnumerator TakeScreenshot() {
		// Waiting for the end of the frame lets rendering finish before ReadPixels copies the
		// screen.
		yield return new WaitForEndOfFrame ();
		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D (width, height, TextureFormat.RGB24, false);

		// Read screen contents into the texture
		tex.ReadPixels (new Rect (0, 0, width, height), 0, 0);
		tex.Apply ();
	
		byte[] screenshot = tex.EncodeToPNG();
		// The PNG bytes are already encoded, so the texture can be freed before the upload.
		Destroy (tex);
		var wwwForm = new WWWForm();
		wwwForm.AddBinaryData("image", screenshot, "InteractiveConsole.png");
		wwwForm.AddField("message", "herp derp.  I did a thing!  Did I do this right?");
		// Posted as a form upload to the user's photos with no callback, so the outcome goes to no
		// receiver.
		FB.API ("me/photos", HttpMethod.POST, null, wwwForm);
	}


	public void CheckInternet() {
		StartCoroutine( TestConnection() );
	}

	/// <summary>
	/// Same timing as the invite and share checks. Success only logs, and failure still goes to
	/// CallNoInternetConnection.
	/// </summary>
	IEnumerator TestConnection() {
		float timeTaken = 0;
		float maxTime = 2;
		bool thereIsConnection = true;
		while (thereIsConnection) {
			Ping testPing = new Ping (PingAddress);
			timeTaken = 0;
			while (!testPing.isDone) {
				timeTaken += Time.deltaTime;
				if (timeTaken > maxTime) {
					thereIsConnection = false;
					Debug.Log ("--No InterNet--" + timeTaken);
					break;
				}
				yield return null;
			}
			if (timeTaken <= maxTime) {
				thereIsConnection = true;
				Debug.Log ("--InterNet--");
				break;
			}
			if (thereIsConnection == false) {
				CallNoInternetConnection ();
				break;
			}
			yield return null;
		}
	}

	public void CallNoInternetConnection() {
		Debug.Log ("====Check ur Internet Connection====");
		OnlineInterfaceHandler.Instance.Receiver ("====Check ur Internet Connection====" , eONLINE_REQ_TYPE.NO_INTERNET_CONNECTION , null);
	}

	public string GetCurrentUserId() {
		return Current_User_Data._UserId;
	}

	/// <summary>
	/// Returns the app friends' ids in list order, with the current user's id last. A null or empty
	/// id becomes "0", so friends "a" and "" with user "u" give ["a","0","u"].
	/// </summary>
	public IList<string> GetAppFriendsIdsWithCurrentUserId() {

		IList<string> alltheFriendIds = new List<string> ();

		for (int iFD = 0; iFD < App_FriendsList_Data.Count; iFD++) {
			if (App_FriendsList_Data [iFD]._UserId == null || App_FriendsList_Data [iFD]._UserId == string.Empty)
				alltheFriendIds.Add ("0");
			else
				alltheFriendIds.Add (App_FriendsList_Data [iFD]._UserId);
		}

		if (Current_User_Data._UserId == null || Current_User_Data._UserId == string.Empty)
			alltheFriendIds.Add ("0");
		else
			alltheFriendIds.Add (Current_User_Data._UserId);
		
		return alltheFriendIds;
	}

	/// <summary>
	/// Returns the live list, so a later fetch or logout changes what callers hold.
	/// </summary>
	public IList<UserData> GetAppFriendsData() {
		return App_FriendsList_Data;
	}

	public IList<UserData> GetNonAppFriendsData() {
		return Non_App_FriendsList_Data;
	}

	public UserData GetCurrentUserData() {
		return Current_User_Data;
	}

	/*Set the Sorted List of Friend's data*/
	public void SetSortedListofAppFriends(IList<ScoreData> Sorted_List_of_Friends) {

		// Walks the sorted scores and ranks each entry by its index plus one. Entries that match
		// neither the user nor an app friend are dropped but still use up a rank. For example,
		// [friend A, user, stranger, friend B] gives A rank 1, the user 2 and B 4. A friend id
		// that appears twice in the app list yields two rows.
		IList<UserData> TopFriendData = new List<UserData> ();
		// A ranking without the user leaves no rank from an earlier one.
		Current_User_Data._UserRank = 0;

		for (int iSorted = 0; iSorted < Sorted_List_of_Friends.Count; iSorted++) {

			if (Sorted_List_of_Friends [iSorted]._ScoreUserId != Current_User_Data._UserId) {

				for (int iFD = 0; iFD < App_FriendsList_Data.Count; iFD++) {

					if (Sorted_List_of_Friends [iSorted]._ScoreUserId == App_FriendsList_Data [iFD]._UserId) {

						UserData ListData = new UserData ();

						ListData._UserId = App_FriendsList_Data [iFD]._UserId;
						ListData._UserImageURL = App_FriendsList_Data [iFD]._UserImageURL;
						ListData._UserScore = Sorted_List_of_Friends [iSorted]._Score;
						ListData._UserName = App_FriendsList_Data [iFD]._UserName;
						ListData._UserRank = (iSorted + 1);

						TopFriendData.Add ( ListData );

					}
				}
			}
			else {
				UserData ListData = new UserData ();
				ListData._UserId = Current_User_Data._UserId;
				ListData._UserImageURL = Current_User_Data._UserImageURL;
				ListData._UserScore = Sorted_List_of_Friends [iSorted]._Score;
				ListData._UserName = Current_User_Data._UserName;
				ListData._UserRank = (iSorted + 1);
				// Stored on the user so SetCurrentUserRank and SetTopRanker can read it.
				Current_User_Data._UserRank = (iSorted + 1);
				TopFriendData.Add ( ListData );
			}
		}

		// The built list goes out according to the interface handler's current request type. Any
		// other type gets no reply.
		if (OnlineInterfaceHandler.Instance.GetRequestType () == eONLINE_REQ_TYPE.GET_TOP_RANKING_LIST) {
			OnlineInterfaceHandler.Instance.Receiver ( string.Empty , eONLINE_REQ_TYPE.GET_TOP_RANKING_LIST , TopFriendData );
		}  
		else if (OnlineInterfaceHandler.Instance.GetRequestType () == eONLINE_REQ_TYPE.GET_TOP_N_RANKING_LIST) {
			Set_List_of_N_Users (OnlineInterfaceHandler.Instance.GetNoofUserListNeeded(), TopFriendData);
		}
		else if (OnlineInterfaceHandler.Instance.GetRequestType () == eONLINE_REQ_TYPE.GET_CURRENT_USER_RANK) {
			SetCurrentUserRank ();
		}
		else if (OnlineInterfaceHandler.Instance.GetRequestType () == eONLINE_REQ_TYPE.GET_TOP_RANKER) {
			// The top-ranker reply is sent only when at least one entry matched.
			if (TopFriendData.Count > 0)
				SetTopRanker (TopFriendData);
		}

	}
	/// <summary>
	/// Sends the rank set by the last ranking, which is "0" if the user was absent from it.
	/// </summary>
	void SetCurrentUserRank() {
		OnlineInterfaceHandler.Instance.Receiver ( Current_User_Data._UserRank.ToString() , eONLINE_REQ_TYPE.GET_CURRENT_USER_RANK , null );
	}

	void SetTopRanker(IList<UserData> TopFriendData) {
		Debug.Log ("SetTopRanker");
		OnlineInterfaceHandler.Instance.Receiver ( Current_User_Data._UserRank.ToString() , eONLINE_REQ_TYPE.GET_TOP_RANKER , TopFriendData );
	}
		
	/// <summary>
	/// The user's row is looked up by id (-1 if none): each ID skipped above the user puts it one
	/// before index rank-1. If the row is at most N-2, the board is the top N. Otherwise it is the
	/// top N-3 plus the rows before, at and after the user's (when present). For N=10 and row 14
	/// that is rows 0–6, 13, 14 and 15.
	/// </summary>
	void Set_List_of_N_Users(int N, IList<UserData> Sorted_List_of_Friends) {
		Debug.Log ("N == " + N);
		IList<UserData> TopFriendData = new List<UserData> ();
		// Scanning from the end means the last row with the user's id is the one found.
		int UserRow = Sorted_List_of_Friends.Count - 1;
		while (UserRow >= 0 && Sorted_List_of_Friends [UserRow]._UserId != Current_User_Data._UserId)
			UserRow--;

		if (UserRow <= (N - 2)) {
			for (int iRow = 0; iRow < N && iRow < Sorted_List_of_Friends.Count; iRow++) {
				TopFriendData.Add (Sorted_List_of_Friends [iRow]);
			}
		} else {
			for (int iRow = 0; iRow < (N - 3) && iRow < Sorted_List_of_Friends.Count; iRow++) {
				TopFriendData.Add (Sorted_List_of_Friends [iRow]);
			}
			TopFriendData.Add (Sorted_List_of_Friends [UserRow - 1]);
			TopFriendData.Add (Sorted_List_of_Friends [UserRow]);
			// The row after the user is added only if it exists, so a user in last place yields
			// N-1 rows.
			if (Sorted_List_of_Friends.Count > UserRow + 1)
				TopFriendData.Add (Sorted_List_of_Friends [UserRow + 1]);
		}
		OnlineInterfaceHandler.Instance.Receiver ( string.Empty , eONLINE_REQ_TYPE.GET_TOP_N_RANKING_LIST , TopFriendData );
	}
}
