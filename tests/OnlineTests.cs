/*
 * Drives the Online scene through simulated clicks on its IMGUI buttons and through messages sent
 * to the OnlineSocialHandler object, then checks the handler's user lists, PlayerPrefs, the score
 * server and the engine log. The constructor writes a JSON account to the temp folder, hands it to
 * FB.UseAccount, loads the scene and waits, so each test starts with the scene running and the
 * account available but not yet logged in. Click turns GUI coordinates into screen coordinates and
 * steps the engine after the press and after the release. SetScores maps array positions to user
 * ids 1 upward, and TableRows reads back the table that the score buttons build.
 */
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

// The online requests through the Online scene's IMGUI buttons, signed in with a test account.
public class OnlineTests : EngineTest
{
	const string Url = "http:\\/\\/127.0.0.1:9\\/";

	public OnlineTests ()
	{
		// Ann (id 1) with app friends 2-7 (Bob's picture URL is long, Cid's short, Noé's has an escaped "&"), Ivy with no id and two friends without the app.
		string tFriends = string.Join (",", Friend ("2", "Bob", "true", Url + "pics\\/big\\/bob.png"), Friend ("3", "Cid", "true", "c\\/cid.png"),
			Friend ("4", "Dee", "true", Url + "d.png"), Friend ("5", "Eve", "true", Url + "e.png"), Friend ("6", "Fay", "true", Url + "f.png"),
			Friend ("7", "No\\u00e9 Gil", "true", Url + "g.png?a=1\\u0026b=2"), Friend ("", "Ivy", "true", Url + "j.png"), Friend ("8", "Gus", "false", Url + "h.png"), Friend ("9", "Hal", null, Url + "i.png"));
		string tPath = Path.Combine (Path.GetTempPath (), "online-tests-account.json");
		File.WriteAllText (tPath, "{\"id\":\"1\",\"name\":\"Ann\",\"picture\":{\"data\":{\"url\":\"" + Url + "ann.png\"}},\"friends\":{\"data\":[" + tFriends + "]}}");
		// The account is set again for every test instance, so a test that calls UseAccount(null)
		// leaves the next test's account unchanged.
		FB.UseAccount (tPath);
		Load ("Online");
		Wait (0.1f);
	}

	static string Friend (string pId, string pName, string pInstalled, string pUrl)
	{
		// A null pInstalled drops the "installed" key altogether, which is how Hal gets no flag;
		// other values go in unquoted as JSON booleans, e.g. Friend("8", "Gus", "false", u) gives
		// {"id":"8","name":"Gus","installed":false,"picture":{"data":{"url":u}}}.
		return "{\"id\":\"" + pId + "\",\"name\":\"" + pName + "\"," + (pInstalled == null ? "" : "\"installed\":" + pInstalled + ",")
			+ "\"picture\":{\"data\":{\"url\":\"" + pUrl + "\"}}}";
	}

	// A click released inside a TestOnline button (GUI y runs down from the top).
	static void Click (float pX, float pGuiY)
	{
		// Screen y counts up from the bottom, so on a 600-pixel-high screen a GUI y of 25 becomes
		// 575.
		Vector2 tPoint = new Vector2 (pX, Screen.height - pGuiY);
		EngineHost.MouseDown (tPoint);
		// Stepping after each event lets a frame handle the press before the release arrives.
		EngineHost.Step ();
		EngineHost.MouseUp (tPoint);
		EngineHost.Step ();
	}

	/// <summary>
	/// The buttons sit at x 50 and 155, in rows at GUI y 25, 76, 127, 178, 229 and 280, each 51
	/// below the one above; (155, 25) is logout.
	/// </summary>
	static void Login () { Click (50, 25); }

	static OnlineSocialHandler Social ()
	{
		// Looked up on every call rather than cached, so tests that reload the scene read the
		// object that exists at that moment.
		return Find ("OnlineSocialHandler").GetComponent<OnlineSocialHandler> ();
	}

	// Scores under "Score" for Ann (id 1) and her app friends 2-7.
	static void SetScores (params int[] pScores)
	{
		// Position i goes to user id i + 1, so SetScores(50, 10) gives Ann 50 and Bob 10; ids past
		// the array keep whatever the server already holds.
		for (int i = 0; i < pScores.Length; i++)
			ScoreServer.SetValue ((i + 1).ToString (), "Score", pScores [i].ToString ());
	}

	static string[] TableRows ()
	{
		// Passing false skips inactive cells, so only the rows on show are returned.
		return Find ("TableView(Clone)").GetComponentsInChildren<CFBCell> (false).Select (c => c._Textfield3.text + " " + c._Textfield1.text + " " + c._Textfield2.text).ToArray ();
	}

	[Fact]
	public void LoginMakesTheAccountUserCurrentAndSplitsTheFriends ()
	{
		Login ();
		Assert.Equal ("Ann", Social ().GetCurrentUserData ()._UserName);
		// Ivy counts as an app friend despite her empty id and comes last, in file order; Gus
		// (installed false) and Hal (no flag) both end up among the non-app friends.
		Assert.Equal (new[] { "2", "3", "4", "5", "6", "7", "" }, Social ().GetAppFriendsData ().Select (u => u._UserId));
		Assert.Equal (new[] { "8", "9" }, Social ().GetNonAppFriendsData ().Select (u => u._UserId));
		Assert.Equal ("http://127.0.0.1:9/pics/big/bob.png", Social ().GetAppFriendsData () [0]._UserImageURL);
		// A relative picture URL is kept exactly as given.
		Assert.Equal ("c/cid.png", Social ().GetAppFriendsData () [1]._UserImageURL);
		Assert.Equal ("http://127.0.0.1:9/i.png", Social ().GetNonAppFriendsData () [1]._UserImageURL);
		// Status 2 is what lets a later scene start skip the login, as the next test shows.
		Assert.Equal (2, PlayerPrefs.GetInt ("LoggedInStatus"));
		Assert.True (Logged ("Test CallBackLogged In"));
	}

	[Fact]
	public void LoginWithoutAnAccountFailsAndSaysSo ()
	{
		FB.UseAccount (null);
		Login ();
		Assert.True (Logged ("Test CallBackLogin failed"));
		Assert.Null (Social ().GetCurrentUserId ());
		Assert.Equal (0, PlayerPrefs.GetInt ("LoggedInStatus"));
	}

	[Fact]
	public void ASecondStartWithStatusTwoSkipsTheLogin ()
	{
		Login ();
		// The reload keeps the stored status 2, so the second click logs "==Log In==" no second
		// time, yet the logged-in callback still fires again.
		Load ("Online");
		Wait (0.1f);
		Login ();
		Assert.Single (EngineHost.Logged, l => l.Contains ("==Log In=="));
		Assert.Equal (2, EngineHost.Logged.Count (l => l.Contains ("Test CallBackLogged In")));
		Assert.Equal ("Ann", Social ().GetCurrentUserData ()._UserName);
	}

	[Fact]
	public void LogoutEmptiesBothListsAndResetsTheStatus ()
	{
		Login ();
		Click (155, 25);
		Assert.Equal (0, PlayerPrefs.GetInt ("LoggedInStatus"));
		Assert.Empty (Social ().GetAppFriendsData ());
		Assert.Empty (Social ().GetNonAppFriendsData ());
		Assert.True (Logged ("Test CallBackLogged Out"));
	}

	[Fact]
	public void InviteSendsTheAppRequestOnceThePingAnswers ()
	{
		// The invite is sent only after the ping answers; 2.5 s covers the 2-second limit that the
		// next test brackets.
		Click (50, 76);
		Wait (2.5f);
		string tRequest = EngineHost.Logged.Single (l => l.StartsWith ("FB.AppRequest"));
		foreach (string tPart in new[] { "title=Invitation", "message=Play this game", "filters=[\"all\",\"app_users\",\"app_non_users\"]", "data={\"Life\":\"10\"}", "maxRecipients=150" })
			Assert.Contains (tPart, tRequest);
		Assert.False (Logged ("Check ur Internet Connection"));
	}

	[Fact]
	public void InviteWithNoPingAnswerInTwoSecondsReportsNoConnection ()
	{
		// An empty address is never pinged, so no answer comes.
		Social ().PingAddress = string.Empty;
		Click (50, 76);
		// Nothing is reported at 1.8 s, but by 2.2 s the no-connection result is logged, so the
		// limit falls between the two.
		Wait (1.8f);
		Assert.False (Logged ("Check ur Internet Connection"));
		Wait (0.4f);
		Assert.True (Logged ("Online Result NO_INTERNET_CONNECTION: ====Check ur Internet Connection===="));
		Assert.False (Logged ("FB.AppRequest"));
	}

	[Fact]
	public void ShareOnWallPostsTheFeedOnceThePingAnswers ()
	{
		Click (50, 127);
		Wait (2.5f);
		string tFeed = EngineHost.Logged.Find (l => l.StartsWith ("FB.Feed "));
		// Only the caption and the start of the description are fixed; the link and its name may
		// be any text.
		Assert.Matches ("^FB.Feed link=https://\\S+ linkName=.+ linkCaption=Check out this cool Game linkDescription=Online Interface Handler .+$", tFeed);
	}

	[Fact]
	public void ShareScreenShotUploadsThePngWithItsMessage ()
	{
		Login ();
		// No button triggers the screenshot share, so it is sent as a message once the user is
		// logged in.
		Send ("OnlineSocialHandler", "ShareScreenShot");
		Wait (0.1f);
		string tUpload = EngineHost.Logged.Single (l => l.StartsWith ("FB.API POST me/photos"));
		Assert.Contains ("message=herp derp.  I did a thing!  Did I do this right?", tUpload);
		Assert.Contains ("image=InteractiveConsole.png", tUpload);
		Assert.EndsWith ("bytes, PNG)", tUpload);
	}

	[Fact]
	public void SaveScoreStoresForTheUserAndGetCurrentScoreReadsTheNamedUser ()
	{
		Login ();
		SetScores (0);
		// GetCurrentScore reads this id rather than the logged-in id 1, so 777 can only come from
		// it.
		ScoreServer.SetValue ("100000000000001", "Score", "777");
		Click (50, 178);
		Assert.Equal ("12345", ScoreServer.GetValue ("1", "Score"));
		Click (50, 229);
		Assert.True (Logged ("Online Result GET_VALUE_FOR_KEY_FROM_SERVER: 777"));
	}

	[Fact]
	public void FriendsScoreTablesTheUserAndEveryAppFriendBestFirst ()
	{
		Login ();
		// By id: Ann 50, Bob 10, Cid 70, Dee 30, Eve 90, Fay 20, Noé 60; Ivy has no id and so no
		// row.
		SetScores (50, 10, 70, 30, 90, 20, 60);
		Click (50, 280);
		Wait (0.1f);
		Assert.Equal (new[] { " 1 Eve Score:90", " 2 Cid Score:70", " 3 Noé Gil Score:60", " 4 Ann Score:50", " 5 Dee Score:30", " 6 Fay Score:20", " 7 Bob Score:10" }, TableRows ());
		Assert.Equal ("http://127.0.0.1:9/g.png?a=1&b=2", Social ().GetAppFriendsData () [5]._UserImageURL);
	}

	[Fact]
	public void FriendCellsShowTheTableRowsWhoseButtonsPrintTheirIds ()
	{
		Login ();
		// Only Ann and Bob get scores; Cid shows 0.
		SetScores (50, 10);
		Click (50, 280);
		Send ("OnlineSocialHandler", "FriendCells");
		EngineHost.Step ();
		CFBFriendListCell[] tCells = Find ("TableView(Clone)").GetComponentsInChildren<CFBFriendListCell> (false);
		Assert.Equal (new[] { "Ann50", "Bob10", "Cid0" }, tCells.Take (3).Select (c => c._Textfield1.text + c._Textfield2.text));
		// The press lands on the second cell's button: that cell's id is logged and the first
		// cell's is not.
		EngineHost.MouseDown (new Vector2 (592, 374));
		EngineHost.Step ();
		Assert.Contains (tCells [1]._CellUserId, EngineHost.Logged);
		Assert.DoesNotContain (tCells [0]._CellUserId, EngineHost.Logged);
	}

	[Fact]
	public void FriendsNScoreKeepsTheTopFiveOrTheTopTwoAndTheRowsAroundALowerUser ()
	{
		Login ();
		// Ann ranks 4th, inside the top five, so the table is exactly the top five.
		SetScores (50, 10, 70, 30, 90, 20, 60);
		Click (155, 280);
		Wait (0.1f);
		Assert.Equal (new[] { " 1 Eve Score:90", " 2 Cid Score:70", " 3 Noé Gil Score:60", " 4 Ann Score:50", " 5 Dee Score:30" }, TableRows ());

		// Ann at 15 falls to 6th (below Eve, Cid, Noé, Dee and Fay), so the table keeps ranks 1-2
		// and then Fay, Ann and Bob, the rows on either side of her.
		SetScores (15);
		Click (155, 280);
		Wait (0.1f);
		Assert.Equal (new[] { " 1 Eve Score:90", " 2 Cid Score:70", " 5 Fay Score:20", " 6 Ann Score:15", " 7 Bob Score:10" }, TableRows ());

		// Ivy, ranked 7 as "0" but given no row, puts Ann's row before index rank-1.
		SetScores (0);
		Click (155, 280);
		Wait (0.1f);
		Assert.Equal (new[] { " 1 Eve Score:90", " 2 Cid Score:70", " 6 Bob Score:10", " 8 Ann Score:0" }, TableRows ());
	}

	[Fact]
	public void CurrentUserRankAndTopRankerReachTheReceiver ()
	{
		Login ();
		// Ann at 15 ranks 6th here, as in the previous test.
		SetScores (15, 10, 70, 30, 90, 20, 60);
		Send ("OnlineSocialHandler", "CurrentUserRank");
		Assert.True (Logged ("Online Result GET_CURRENT_USER_RANK: 6"));
		Send ("OnlineSocialHandler", "TopRanker");
		Assert.True (Logged ("Online Result GET_TOP_RANKER: 6"));
		Assert.True (Logged ("Rank 1 Eve 90"));
	}

	[Fact]
	public void CheckInternetReportsOnlyAnUnansweredPing ()
	{
		// With the default address the ping answers within 2.5 s, which logs "--InterNet--" and no
		// warning; an empty address gets no answer, so the no-connection result follows.
		Send ("OnlineSocialHandler", "CheckInternet");
		Wait (2.5f);
		Assert.True (Logged ("--InterNet--"));
		Assert.False (Logged ("Check ur Internet Connection"));

		Social ().PingAddress = string.Empty;
		Send ("OnlineSocialHandler", "CheckInternet");
		Wait (2.5f);
		Assert.True (Logged ("Online Result NO_INTERNET_CONNECTION"));
	}
}
