/*
 * SendRequest records the request type and callback, then dispatches on the type. The two
 * score-server cases finish at once and pass their result to Receiver. The login, logout, invite
 * and share cases only call into OnlineSocialHandler. The four ranking cases read each app
 * friend's stored score and give the sorted list to OnlineSocialHandler without calling Receiver.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

// Carries out each online request through OnlineSocialHandler or the score server, and hands
// every result to the callback of the last request.
public class OnlineInterfaceHandler : MonoBehaviour {

	/// <summary>
	/// The user list is null for both score-server results.
	/// </summary>
	public delegate void ResultCallBack(string strResult, eONLINE_REQ_TYPE eRequestType, IList<UserData> data);

	eONLINE_REQ_TYPE mRequestType;
	ResultCallBack mCallBack;
	int mNoofUserListNeeded;

	/// <summary>
	/// Builds a GameObject holding this component on first access and reuses it after that.
	/// </summary>
	public static OnlineInterfaceHandler Instance {
		get {
			if (mInstance == null) {
				GameObject pOnlineInterfaceObj = new GameObject ();
				pOnlineInterfaceObj.name = "OnlineInterfaceHandler Instance";

				mInstance = pOnlineInterfaceObj.AddComponent<OnlineInterfaceHandler> ();
			}

			return mInstance;
		}
	}

	static OnlineInterfaceHandler mInstance = null;

	public void SendRequest(eONLINE_REQ_TYPE eRequestType, string data, ResultCallBack callBack, string key) {
		// Set before the switch because the score-server cases call Receiver, which reads
		// mCallBack, before SendRequest returns.
		mRequestType = eRequestType;
		mCallBack = callBack;
		OnlineSocialHandler tSocialHandler = OnlineSocialHandler.Instance;

		switch (eRequestType) {
		case eONLINE_REQ_TYPE.LOGIN:
			tSocialHandler.CallFBInit ();
			break;
		case eONLINE_REQ_TYPE.LOGOUT:
			tSocialHandler.CallLogOut ();
			break;
		case eONLINE_REQ_TYPE.INVITE_FRIENDS:
			tSocialHandler.InviteBtnClick (data);
			break;
		case eONLINE_REQ_TYPE.SHARE_ON_WALL:
			tSocialHandler.ShareBtnClick (data);
			break;
		case eONLINE_REQ_TYPE.UPDATE_VALUE_TO_SERVER:
			// Writes data under the current user's id and the given key, then echoes data back as
			// the result.
			ScoreServer.SetValue (tSocialHandler.GetCurrentUserId (), key, data);
			Receiver (data, eRequestType, null);
			break;
		case eONLINE_REQ_TYPE.GET_VALUE_FOR_KEY_FROM_SERVER:
			Receiver (ScoreServer.GetValue (data, key), eRequestType, null);
			break;
		case eONLINE_REQ_TYPE.GET_TOP_RANKING_LIST:
		case eONLINE_REQ_TYPE.GET_TOP_N_RANKING_LIST:
		case eONLINE_REQ_TYPE.GET_CURRENT_USER_RANK:
		case eONLINE_REQ_TYPE.GET_TOP_RANKER:
			// int.Parse throws on text that is not a whole number, such as "ten"; the other
			// ranking types ignore data.
			if (eRequestType == eONLINE_REQ_TYPE.GET_TOP_N_RANKING_LIST)
				mNoofUserListNeeded = int.Parse (data);

			// A user with no value on the server counts as 0; the best score comes first.
			IList<ScoreData> tScores = new List<ScoreData> ();
			foreach (string tUserId in tSocialHandler.GetAppFriendsIdsWithCurrentUserId ()) {
				ScoreData tScore = new ScoreData ();
				tScore._ScoreUserId = tUserId;
				int.TryParse (ScoreServer.GetValue (tUserId, key), out tScore._Score);
				tScores.Add (tScore);
			}
			// OrderByDescending is stable, so equal scores keep the friend-list order: scores 5,
			// 0, 9, 5 for users a, b, c, d sort to c, a, d, b.
			tSocialHandler.SetSortedListofAppFriends (tScores.OrderByDescending (s => s._Score).ToList ());
			break;
		}
	}

	public void Receiver(string strResult, eONLINE_REQ_TYPE eRequestType, IList<UserData> data) {
		Debug.Log ("Online Result " + eRequestType + ": " + strResult);
		if (data != null) {
			foreach (UserData tUser in data)
				Debug.Log ("Rank " + tUser._UserRank + " " + tUser._UserName + " " + tUser._UserScore);
		}

		if (mCallBack != null)
			mCallBack (strResult, eRequestType, data);
	}

	public eONLINE_REQ_TYPE GetRequestType() {
		return mRequestType;
	}

	public int GetNoofUserListNeeded() {
		return mNoofUserListNeeded;
	}
}
