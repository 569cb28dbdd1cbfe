/*
 * Builds the online scene. One object carries the social handler, the TestOnline buttons together
 * with the table prefab, and OnlineHostRequests. The table prefab holds an orthographic camera and
 * two cell types, and each cell is built from named TextMesh children and a picture child.
 */
using UnityEngine;
using MonetizationHelper;

// The online scene (build index 3): OnlineSocialHandler with TestOnline's buttons, and the ranking table prefab.
public static partial class Scenes
{
	public static void BuildOnline ()
	{
		var tOnline = new GameObject ("OnlineSocialHandler");
		tOnline.AddComponent<OnlineSocialHandler> ().PingAddress = "127.0.0.1";
		tOnline.AddComponent<TestOnline> ()._TableView = MakeTableView ();
		tOnline.AddComponent<OnlineHostRequests> ();
	}

	static GameObject MakeTableView ()
	{
		var tTable = EngineHost.CreatePrefab ("TableView");
		var tCam = Child (tTable, "TableViewCam");
		tCam.transform.localPosition = new Vector3 (0, -4, -10);
		var tCamera = tCam.AddComponent<Camera> ();
		tCamera.orthographic = true;
		tCamera.orthographicSize = 5;

		var tView = tTable.AddComponent<CTableView> ();
		tView._TableViewCam = tCam;
		// Order matters: index 0 is the high-score cell and index 1 the friend cell, which
		// OnlineHostRequests.FriendCells passes to FillTableViewWithData.
		tView._CellTypes = new MonetizationHelper.CellDataStruct[] { OnlineCellType (MakeHighScoreCell ()), OnlineCellType (MakeFriendCell ()) };
		tTable.AddComponent<FBTableViewDelegate> ()._TableView = tView;
		return tTable;
	}

	static MonetizationHelper.CellDataStruct OnlineCellType (GameObject pPrefab)
	{
		var tType = new MonetizationHelper.CellDataStruct ();
		tType._CellPrefab = pPrefab;
		tType._CellSize = new Vector2 (8, 1);
		tType._CellSpacingBottom = 0.2f;
		return tType;
	}

	static GameObject MakeHighScoreCell ()
	{
		var tCell = EngineHost.CreatePrefab ("HighScoreCell");
		var tFBCell = tCell.AddComponent<CFBCell> ();
		tFBCell._Textfield1 = OnlineText (tCell, "Name");
		tFBCell._Textfield2 = OnlineText (tCell, "Score");
		tFBCell._Textfield3 = OnlineText (tCell, "Rank");
		tFBCell._ImageField1 = Child (tCell, "Picture");
		tFBCell._ImageField1.AddComponent<MeshRenderer> ();
		return tCell;
	}

	static GameObject MakeFriendCell ()
	{
		var tCell = EngineHost.CreatePrefab ("FriendCell");
		var tFriendCell = tCell.AddComponent<CFBFriendListCell> ();
		tFriendCell._Textfield1 = OnlineText (tCell, "Name");
		tFriendCell._Textfield2 = OnlineText (tCell, "Message");
		tFriendCell._ImageField1 = Child (tCell, "Picture");
		tFriendCell._ImageField1.AddComponent<MeshRenderer> ();
		// The accept and invite buttons carry colliders and sit 2 and 4 units to the right of the
		// cell origin.
		Child (tCell, "AcceptBtn").AddComponent<BoxCollider> ().transform.localPosition = new Vector3 (2, 0, 0);
		Child (tCell, "InviteBtn").AddComponent<BoxCollider> ().transform.localPosition = new Vector3 (4, 0, 0);
		return tCell;
	}

	static TextMesh OnlineText (GameObject pParent, string pName)
	{
		var tText = Child (pParent, pName);
		// The MeshRenderer is added before the TextMesh, and the TextMesh is returned to fill the
		// cell's text fields.
		tText.AddComponent<MeshRenderer> ();
		return tText.AddComponent<TextMesh> ();
	}
}

// What the host asks of the online screen beyond TestOnline's buttons (sent by name): the rank
// requests a game screen makes, a ping address that never answers (an empty one is never sent),
// and the open table's rows again in the friend layout.
public class OnlineHostRequests : MonoBehaviour
{
	void UnansweredPing ()
	{
		GetComponent<OnlineSocialHandler> ().PingAddress = string.Empty;
	}

	void CurrentUserRank ()
	{
		// Data is empty and the callback is null, so nothing here handles the answer; "Score" goes
		// as the last argument.
		OnlineInterfaceHandler.Instance.SendRequest (eONLINE_REQ_TYPE.GET_CURRENT_USER_RANK, string.Empty, null, "Score");
	}

	void TopRanker ()
	{
		OnlineInterfaceHandler.Instance.SendRequest (eONLINE_REQ_TYPE.GET_TOP_RANKER, string.Empty, null, "Score");
	}

	void FriendCells ()
	{
		// The name carries the (Clone) suffix Unity gives instantiated copies, so this finds the
		// table only once the prefab has been instantiated. The row data is read by reflection
		// from the private _TableViewData field declared on CTableViewDelegate and fed back in
		// with cell type 1.
		var tTable = GameObject.Find ("TableView(Clone)").GetComponent<FBTableViewDelegate> ();
		var tRows = typeof (CTableViewDelegate).GetField ("_TableViewData", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		tTable.FillTableViewWithData ((string)tRows.GetValue (tTable), 1);
	}
}
