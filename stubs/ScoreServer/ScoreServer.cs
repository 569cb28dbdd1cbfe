// Stand-in for the game's score server: values kept in memory per user id and key.
using System.Collections.Generic;
using UnityEngine;

public static class ScoreServer {

	static Dictionary<string, string> mValues = new Dictionary<string, string> ();

	public static void SetValue(string pUserId, string pKey, string pValue) {
		Debug.Log ("ScoreServer set " + pUserId + " " + pKey + " = " + pValue);
		mValues [pUserId + "/" + pKey] = pValue;
	}

	public static string GetValue(string pUserId, string pKey) {
		string tValue;
		mValues.TryGetValue (pUserId + "/" + pKey, out tValue);
		return tValue;
	}
}
