// Stand-in for the Facebook sign-in SDK: answers from an account file the host gives it and logs each request.
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json.Nodes;
using UnityEngine;

namespace Facebook.Unity {

	public delegate void InitDelegate ();
	public delegate void HideUnityDelegate (bool isUnityShown);
	public delegate void FacebookDelegate (FBResult result);

	public enum HttpMethod { GET, POST }

	public class FBResult {
		public string Error;
		public string Text;
	}

	public static class FB {

		static JsonObject mAccount;
		static bool mLoggedIn;

		// The account file holds id, name, picture.data.url and friends.data[] (id, name, installed, picture.data.url).
		public static void UseAccount (string jsonFilePathOrNull) {
			mAccount = jsonFilePathOrNull == null ? null : JsonNode.Parse (File.ReadAllText (jsonFilePathOrNull)).AsObject ();
			mLoggedIn = false;
		}

		public static void Init (InitDelegate onInitComplete, HideUnityDelegate onHideUnity) {
			Debug.Log ("FB.Init");
			// Calls onInitComplete at once and never calls onHideUnity, which the SDK calls when
			// its own UI hides or shows the game.
			onInitComplete ();
		}

		public static void Login (string scope, FacebookDelegate callback) {
			Debug.Log ("FB.Login scope=" + scope);
			// Logs in whenever an account file is loaded, ignoring scope and showing no login
			// dialog, unlike the SDK.
			mLoggedIn = mAccount != null;
			FBResult tResult = new FBResult ();
			if (!mLoggedIn)
				tResult.Error = "Login failed: no account";
			callback (tResult);
		}

		// A GET of "me?fields=a,b" answers those fields of the account, with "/" written "\/" as the Graph API does.
		public static void API (string query, HttpMethod method, FacebookDelegate callback, WWWForm formData = null) {
			Debug.Log ("FB.API " + method + " " + query + (formData == null ? "" : " form:" + FormText (formData)));
			FBResult tResult = new FBResult ();
			if (!mLoggedIn) {
				tResult.Error = "Not logged in";
			} else if (method == HttpMethod.GET && query.Contains ("fields=")) {
				JsonObject tAnswer = new JsonObject ();
				string tFields = query.Substring (query.IndexOf ("fields=") + 7);
				foreach (string tField in tFields.Split (','))
					tAnswer [tField] = mAccount [tField] == null ? null : mAccount [tField].DeepClone ();
				tResult.Text = tAnswer.ToJsonString ().Replace ("/", "\\/");
			}
			if (callback != null)
				callback (tResult);
		}

		/// <summary>
		/// Only logs here; the SDK opens a request dialog, and its Feed opens a share dialog.
		/// </summary>
		public static void AppRequest (string message, string[] to, string filters, int? maxRecipients, string data, string title) {
			Debug.Log ("FB.AppRequest title=" + title + " message=" + message + " filters=" + filters + " data=" + data
				+ " maxRecipients=" + maxRecipients + " to=" + (to == null ? "" : string.Join (",", to)));
		}

		public static void Feed (string link, string linkName, string linkCaption, string linkDescription) {
			Debug.Log ("FB.Feed link=" + link + " linkName=" + linkName + " linkCaption=" + linkCaption + " linkDescription=" + linkDescription);
		}

		public static void LogOut () {
			Debug.Log ("FB.LogOut");
			mLoggedIn = false;
		}

		static string FormText (WWWForm pForm) {
			HttpContent tContent = pForm.Content ();
			if (!(tContent is MultipartContent))
				return " " + tContent.ReadAsStringAsync ().Result;
			string tText = string.Empty;
			foreach (HttpContent tPart in (MultipartContent)tContent) {
				ContentDispositionHeaderValue tDisposition = tPart.Headers.ContentDisposition;
				byte[] tBytes = tPart.ReadAsByteArrayAsync ().Result;
				bool tIsPNG = tBytes.Length > 3 && Encoding.ASCII.GetString (tBytes, 1, 3) == "PNG";
				tText += " " + tDisposition.Name.Trim ('"') + "=" + (tDisposition.FileName == null ? Encoding.UTF8.GetString (tBytes)
					: tDisposition.FileName.Trim ('"') + " (" + tBytes.Length + " bytes" + (tIsPNG ? ", PNG)" : ")"));
			}
			return tText;
		}
	}
}
