/*
 * Covers the local score and achievement stores, the JSON helpers and the Facebook table view.
 * ScoreHandler and AchHandler keep their boards as JSON text in PlayerPrefs, so the tests check
 * the stored string after each change and reload from it. The table tests load the Online scene,
 * change the table prefab so that it caches to the Board key, and then instantiate it. Filling
 * with rows and stepping one frame then gives the cells; pictures load over time, and clicks go
 * through the table's own camera.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FBKit;
using MonetizationHelper;
using UnityEngine;
using Xunit;

public class LocalScoreTests : EngineTest
{
	/// <summary>
	/// Board D holds up to 3 entries in descending order and already contains a 70 dated old; board
	/// A holds up to 2 in ascending order and starts empty.
	/// </summary>
	const string Boards = "{\"D\":{\"Data\":[{\"Score\":70,\"Rank\":0,\"Date\":\"old\"}],\"EntryCount\":3,\"Descending\":true},"
		+ "\"A\":{\"Data\":[],\"EntryCount\":2,\"Descending\":false}}";

	static int[] Scores (string pBoard, out JSONObject pData)
	{
		// The out parameter gives the board's Data list so that a test can also read fields other
		// than Score.
		pData = new JSONObject (ScoreHandler.Instance.GetScoreDataFor (pBoard)).GetField ("Data");
		return pData.list.Cast<JSONObject> ().Select (e => (int)e.GetField ("Score").n).ToArray ();
	}

	[Fact]
	public void DefaultLoadsAndIsSavedSavedCopyWinsClearGoesBack ()
	{
		ScoreHandler.InstanceDestroyed ();
		Assert.Contains ("\"HighScores\"", ScoreHandler.Instance.ScoreData);
		// The default data is written to PlayerPrefs as soon as the handler is created.
		Assert.Equal (ScoreHandler.Instance.ScoreData, PlayerPrefs.GetString ("ScoreHandlerData"));

		PlayerPrefs.SetString ("ScoreHandlerData", Boards);
		Object.Destroy (ScoreHandler.Instance.gameObject);
		// One step lets the destroy take effect, so the next Instance access creates a handler
		// that reads the saved Boards text.
		EngineHost.Step ();
		// The saved copy replaces the defaults completely, so HighScores no longer exists and D
		// does.
		Assert.Equal (string.Empty, ScoreHandler.Instance.GetScoreDataFor ("HighScores"));
		Assert.NotEqual (string.Empty, ScoreHandler.Instance.GetScoreDataFor ("D"));

		ScoreHandler.Instance.ClearAllScores ();
		Assert.Equal (string.Empty, ScoreHandler.Instance.GetScoreDataFor ("D"));
		// ClearAllScores removes board D and saves the default data again.
		Assert.Contains ("\"HighScores\"", PlayerPrefs.GetString ("ScoreHandlerData"));
	}

	[Fact]
	public void PostScoreOrdersCapsAndSaves ()
	{
		ScoreHandler.InstanceDestroyed ();
		ScoreHandler.Instance.InitializeLeaderboards (Boards);
		JSONObject tData;
		foreach (int tScore in new[] { 50, 90, 70 })
			ScoreHandler.Instance.PostScore (tScore, "D");
		// D goes [70], then [70,50], then [90,70,50]; the new 70 is placed before the old equal
		// one and the 50 is dropped to keep 3 entries.
		Assert.Equal (new[] { 90, 70, 70 }, Scores ("D", out tData));
		// The third entry still has the date old, which shows that the new 70 went in ahead of it.
		Assert.Equal ("\"old\"", ((JSONObject)tData.list[2]).GetField ("Date").print ());

		foreach (int tScore in new[] { 5, 3, 9 })
			ScoreHandler.Instance.PostScore (tScore, "A");
		// A goes [5], then [3,5]; 9 is worse than both in ascending order, so it is not added to
		// the full board.
		Assert.Equal (new[] { 3, 5 }, Scores ("A", out tData));
		Assert.Equal (ScoreHandler.Instance.ScoreData, PlayerPrefs.GetString ("ScoreHandlerData"));

		ScoreHandler.Instance.PostScore (1, "Nope");
		// A board that is not registered gets a log line.
		Assert.True (Logged ("This leaderBoard has yet to be registered"));
	}

	[Fact]
	public void AchievementsClampSaveAndReset ()
	{
		AchHandler.InstanceDestroyed ();
		AchHandlerImplementation tAch = AchHandler.Instance;
		// The value is read again from PlayerPrefs on every call, so each check shows what was
		// saved.
		System.Func<double> tSaved = () => new JSONObject (PlayerPrefs.GetString ("AchievementHandlerData")).GetField ("FirstGoal").GetField ("Percentage").n;

		tAch.SetPercentageAchieved ("FirstGoal", 130);
		// 130 is capped at 100; adding -150 gives -50, which is clamped to 0; adding 40 then gives
		// 40.
		Assert.Equal (100, tSaved ());
		tAch.AddPercentageAchieved ("FirstGoal", -150);
		Assert.Equal (0, tSaved ());
		tAch.AddPercentageAchieved ("FirstGoal", 40);
		Assert.Equal (40, tSaved ());
		tAch.SetPercentageAchieved ("Nope", 5);
		Assert.True (Logged ("This achievement has yet to be registered"));

		tAch.ClearAchievements ();
		Assert.Equal (0, tSaved ());
	}

	[Fact]
	public void JSONObjectExtEncodesAndDecodes ()
	{
		string tOdd = "say \"hi\" C:\\dir\\\nNoé";
		// The odd key and value contain quotes, backslashes, a newline and a non-ASCII letter, and
		// the char value is included to check how it is encoded.
		var tDict = new Dictionary<string, object> { { "s", "hi" }, { "b", true }, { "n", 1.5 }, { "l", new ArrayList { 2, "two", false } }, { tOdd, tOdd }, { "c", 'x' } };
		string tText = JSONObjectExt.encode (tDict);
		// Entries are written in insertion order, so the first four can be checked as a fixed
		// prefix.
		Assert.StartsWith ("{\"s\":\"hi\",\"b\":true,\"n\":1.5,\"l\":[2,\"two\",false],", tText);
		JSONObject tBack = JSONObjectExt.decode (tText);
		Assert.Equal ("hi", tBack.GetField ("s").str);
		Assert.Equal (1.5, tBack.GetField ("n").n);
		Assert.Equal (2, ((JSONObject)tBack.GetField ("l").list[0]).n);
		Assert.Equal (tOdd, tBack.GetField (tOdd).str);
		// The char x comes back as the number 120.
		Assert.Equal ('x', tBack.GetField ("c").n);
		Assert.Null (tBack.GetField ("x"));
	}

	[Fact]
	public void JSONStringsAreDecodedAndPrintedEscaped ()
	{
		JSONObject tParsed = new JSONObject ("{\"u\":\"https:\\/\\/a?x=1\\u0026y=\\\"2\\\"\\t\"}");
		Assert.Equal ("https://a?x=1&y=\"2\"\t", tParsed.GetField ("u").str);
		JSONObject tDialog = new JSONObject ();
		tDialog.AddField ("bs", "C:\\dir\\");
		// Each backslash is doubled when printed, and parsing the printed text gives the original
		// value back.
		Assert.Equal ("{\"bs\":\"C:\\\\dir\\\\\"}", tDialog.print ());
		Assert.Equal ("C:\\dir\\", new JSONObject (tDialog.print ()).GetField ("bs").str);
		// A trailing comma inside an array throws FormatException.
		Assert.Throws<System.FormatException> (() => new JSONObject ("{\"a\":[1,}"));
	}
}

public class TableViewTests : EngineTest
{
	/// <summary>
	/// Scores and ranks are strings here, and Image is empty so that no picture is loaded.
	/// </summary>
	const string Rows = "[{\"Name\":\"Ann\",\"Score\":\"120\",\"UserId\":\"friend1\",\"Image\":\"\",\"Rank\":\"1\"},"
		+ "{\"Name\":\"Bob\",\"Score\":\"80\",\"UserId\":\"friend2\",\"Image\":\"\",\"Rank\":\"2\"}]";

	CTableView mTable;
	FBTableViewDelegate mDelegate;

	// The Online scene's table prefab, set to cache its data, then placed in the scene.
	void BuildTable (string pCached)
	{
		if (pCached != null)
			PlayerPrefs.SetString ("Board", pCached);
		Load ("Online");
		GameObject tPrefab = Find ("OnlineSocialHandler").GetComponent<TestOnline> ()._TableView;
		FBTableViewDelegate tDelegate = tPrefab.GetComponent<FBTableViewDelegate> ();
		tDelegate._OfflineCapability = true;
		tDelegate._StorageName = "Board";
		tDelegate.JSONString = "[]";
		// The prefab is changed before it is instantiated, so the clone takes on offline caching,
		// the Board key and the empty JSON.
		GameObject tTable = (GameObject)Object.Instantiate (tPrefab);
		mTable = tTable.GetComponent<CTableView> ();
		mDelegate = tTable.GetComponent<FBTableViewDelegate> ();
	}

	T[] Cells<T> () where T : CCell
	{
		// One step lets the table build its cells from the last fill before they are collected;
		// inactive cells are left out.
		EngineHost.Step ();
		return mTable.GetComponentsInChildren<T> (false);
	}

	[Fact]
	public void FillCachesAndBuildsEachKindOfRow ()
	{
		BuildTable (null);
		mDelegate.FillTableViewWithData (Rows, 0);
		// Filling the table caches the raw row text under the Board key.
		Assert.Equal (Rows, PlayerPrefs.GetString ("Board"));
		CFBCell[] tCells = Cells<CFBCell> ();
		Assert.Equal (2, tCells.Length);
		// The second row is placed below the first.
		Assert.True (tCells[1].transform.position.y < tCells[0].transform.position.y);

		mDelegate.FillTableViewWithData (Rows, 1);
		// Type 1 builds friend-list cells instead of score cells.
		Assert.Empty (Cells<CFBCell> ());
		Assert.Equal ("Bob", Cells<CFBFriendListCell> ()[1]._Textfield1.text);
		Assert.Equal ("80", Cells<CFBFriendListCell> ()[1]._Textfield2.text);

		mDelegate.FillTableViewWithData ("", 0);
		Assert.Equal (2, Cells<CFBFriendListCell> ().Length);
		// An empty fill keeps the earlier cells and the cache as they were.
		Assert.Equal (Rows, PlayerPrefs.GetString ("Board"));

		mDelegate.OnReceivedData ("", 0);
		// OnReceivedData with empty data shows 6 placeholder cells and caches an empty array.
		Assert.Equal (6, Cells<CFBCell> ().Count (c => c._Textfield1.text == "NO STATS TODAY"));
		Assert.Equal ("[]", PlayerPrefs.GetString ("Board"));
	}

	[Fact]
	public void InitRefillsFromCache ()
	{
		// Only the cache is set and no fill is made, so the two cells come from the stored rows.
		BuildTable (Rows);
		Assert.Equal (2, Cells<CFBCell> ().Length);
	}

	[Fact]
	public void ScoreCellShowsRowAndLoadsPictureOrKeepsOldOne ()
	{
		string tFile = Path.Combine (Path.GetTempPath (), "monetization-pic.png");
		File.WriteAllBytes (tFile, new Texture2D (3, 3).EncodeToPNG ());
		BuildTable (null);
		string tRows = "[{\"Name\":\"Ann\",\"Score\":\"120\",\"UserId\":\"friend1\",\"Image\":\"file://" + tFile + "\",\"Rank\":\"1\"},"
			+ "{\"Name\":\"Bob\",\"Score\":\"80\",\"UserId\":\"friend2\",\"Image\":\"file:///no/such/pic.png\",\"Rank\":\"2\"}]";
		mDelegate.FillTableViewWithData (tRows, 0);
		CFBCell[] tCells = Cells<CFBCell> ();
		Texture tOld = new Texture2D (1, 1);
		// A texture is set on Bob's cell so that the failed download can be seen to leave it in
		// place.
		tCells[1]._ImageField1.GetComponent<Renderer> ().material.mainTexture = tOld;
		Wait (1);

		Assert.Equal ("Ann", tCells[0]._Textfield1.text);
		Assert.Equal ("Score:120", tCells[0]._Textfield2.text);
		// Score is shown with a Score: prefix and the rank with a leading space.
		Assert.Equal (" 1", tCells[0]._Textfield3.text);
		// The downloaded 3 x 3 PNG becomes Ann's picture, read back through the stub's size-only
		// decoding.
		Assert.Equal (3, tCells[0]._ImageField1.GetComponent<Renderer> ().material.mainTexture.width);
		Assert.Same (tOld, tCells[1]._ImageField1.GetComponent<Renderer> ().material.mainTexture);
	}

	[Fact]
	public void FriendButtonClickPrintsThatRowsId ()
	{
		BuildTable (null);
		mDelegate.FillTableViewWithData (Rows, 1);
		Transform tCam = mTable._TableViewCam.transform;
		Vector3 tAccept = Cells<CFBFriendListCell> ()[1].transform.Find ("AcceptBtn").position;
		Vector3 tInvite = Cells<CFBFriendListCell> ()[0].transform.Find ("InviteBtn").position;

		// The table camera is moved over the button, and the test relies on a press at (400,240)
		// landing on it.
		tCam.position = new Vector3 (tAccept.x, tAccept.y, -10);
		EngineHost.MouseDown (new Vector2 (400, 240));
		EngineHost.Step ();
		// Pressing Bob's accept button logs only Bob's id.
		Assert.Contains ("friend2", EngineHost.Logged);
		Assert.DoesNotContain ("friend1", EngineHost.Logged);

		EngineHost.MouseUp (new Vector2 (400, 240));
		// Releasing and stepping before the next press lets the second press be seen as a new one.
		EngineHost.Step ();
		tCam.position = new Vector3 (tInvite.x, tInvite.y, -10);
		EngineHost.MouseDown (new Vector2 (400, 240));
		EngineHost.Step ();
		Assert.Contains ("friend1", EngineHost.Logged);
	}
}
