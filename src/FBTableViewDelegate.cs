/*
 * Caches table JSON in PlayerPrefs under _StorageName when _OfflineCapability is on, and Init
 * replays the cache into the table. FBTableViewDelegate runs Init in Awake and turns a JSON array
 * into one cell per element. Mode 0 builds leaderboard cells of type 0 and mode 1 builds friend
 * cells of type 1, renaming source fields to the ones the cells read. An empty array produces six
 * placeholder rows of type 0.
 */
using System;
using System.Collections;
using UnityEngine;
using FBKit;
using MonetizationHelper;

/// <summary>
/// [Serializable] lets Unity save and show these fields in the Inspector when a component holds
/// them.
/// </summary>
[Serializable]
public class Maskdata
{
	public GameObject 	_MaskPrefab;
	public Vector3 		_MaskScale;
	public Vector3		_MaskRelativePosition;
}
	
[Serializable]
public class CellDataStruct
{
	public GameObject	_CellPrefab; 
	public float		_CellSpacingTop;
	public float		_CellSpacingBottom;
	public Vector2		_CellSize;
	public Vector3		_Offset;
}

public class CTableViewDelegate : MonoBehaviour 
{
	public CTableView	_TableView;
	public bool			_OfflineCapability;
	
	protected string	_TableViewData;
	public string	_StorageName=string.Empty;

	public CTableViewDelegate(){}
		
	// Use this for initialization
	void Start () 
	{
		
	}
	
	public void Init()
	{
		if(_TableView == null)
		{
			_TableView =  this.GetComponent<CTableView>();
		}
		
		if(_TableView == null)
		{
			Debug.Log("TableView Component Missing");
		}
		bool _HasData = false;
		// An empty _StorageName turns off both the load here and the write in Save.
		if(_StorageName != string.Empty)
			_HasData =  PlayerPrefs.HasKey(_StorageName);
		
		if(_OfflineCapability && _HasData)
		{
			
			_TableViewData = PlayerPrefs.GetString(_StorageName);
			
			if(_TableViewData != null)
			{				
				// Cached data is always replayed with mode 0, so FBTableViewDelegate rebuilds it
				// as leaderboard cells.
				FillTableViewWithData(_TableViewData,0);	
			}
		}
	}

	public void Clear()
	{
		_TableView.Clear();
	}

	public virtual void FillTableViewWithData(string pString,int val)
	{
		if(pString == null || pString == string.Empty ){
			return;
		}
		if(_TableView!= null)
		{
			// The table is cleared before the new data is stored and saved, so each fill replaces
			// the rows instead of appending to them.
			Clear();
			_TableViewData = pString;
			Save();  
		}
	}
	
	public void Save()
	{
		if(_StorageName != string.Empty && _OfflineCapability)
		{			
			PlayerPrefs.SetString(_StorageName,_TableViewData);
		}
	}

	// Update is called once per frame
	void Update () 
	{
        
	}
}
	
public class FBTableViewDelegate : CTableViewDelegate 
{
	public string JSONString=string.Empty;
	public FBTableViewDelegate (){}

	void Awake()
	{
		Init();
	}
	/// <summary>
	/// A null or empty payload falls back to JSONString, which can be set in the Inspector.
	/// </summary>
	public void OnReceivedData(string pString,int val)
	{
		if(pString == null || pString == string.Empty)
		{
			pString = JSONString;
		}
		Debug.Log("Received Data");
		
		Debug.Log(pString);
		FillTableViewWithData(pString,val);
	}

	public override void FillTableViewWithData(string pString,int val)
	{     
		Debug.Log("FillTableViewWithData---");
		Debug.Log(pString);
		if(pString == null || pString == string.Empty ){
			return;
		}
		
		if(_TableView!= null)
		{
			this.Clear();

			_TableViewData = pString;
			Save();  

			FBKit.JSONObject jsonObject = new FBKit.JSONObject(pString);		
			// These are the elements of the top-level array. Each row must contain every field
			// read below, because GetField is used without HasField.
			ArrayList jsonArray = jsonObject.list;
			Debug.Log("=======1");
			if(jsonArray.Count>0)
			{
				Debug.Log("=======2");
				// With a non-empty array, any val other than 0 or 1 leaves the table cleared with
				// no cells.
				if(val==0)///////高分榜
				{
					Debug.Log("=======3");
					foreach(FBKit.JSONObject row in jsonArray)
					{
						FBKit.JSONObject rowJSONObject = new FBKit.JSONObject();
						rowJSONObject.type   =FBKit.JSONObject.Type.OBJECT;
						rowJSONObject.AddField("Name", row.GetField("Name").str); 
						rowJSONObject.AddField("Score", row.GetField("Score").str); 
						rowJSONObject.AddField("UserId", row.GetField("UserId").str);
						// The source field Image becomes Picture, the field the cells use as the
						// download URL.
						rowJSONObject.AddField("Picture", row.GetField("Image").str); 
						rowJSONObject.AddField("Rank", row.GetField("Rank").str);
						
						this._TableView.addCellOfType(0,rowJSONObject.print());
					}
				}
				else if(val==1)////好友列表
				{
					Debug.Log("=======4");
					foreach(FBKit.JSONObject row in jsonArray)
					{
						Debug.Log("=======5");
	
						FBKit.JSONObject rowJSONObject = new FBKit.JSONObject();
						rowJSONObject.type   =FBKit.JSONObject.Type.OBJECT;

						rowJSONObject.AddField("Name", row.GetField("Name").str); 
						// Friend rows store Score under Message, which CFBFriendListCell shows as
						// its second text.
						rowJSONObject.AddField("Message",row.GetField("Score").str);
						rowJSONObject.AddField("UserId", row.GetField("UserId").str);
						rowJSONObject.AddField("Picture", row.GetField("Image").str); 

						this._TableView.addCellOfType(1,rowJSONObject.print());
					}
				}
			}
			else////////没有好友，没有高分
			{
				FBKit.JSONObject rowJSONObject = new FBKit.JSONObject();
				rowJSONObject.type   =FBKit.JSONObject.Type.OBJECT;
				// CFBCell's refreshData reads only Name from this placeholder; the other fields
				// are ignored, and the empty Picture skips the image download.
				rowJSONObject.AddField("Name",  "NO STATS TODAY"); 
				rowJSONObject.AddField("Rounds",  0); 
				rowJSONObject.AddField("textField2", string.Empty ); 
				rowJSONObject.AddField("textField4", string.Empty ); 
				rowJSONObject.AddField("Scored",  0); 
				rowJSONObject.AddField("textField3", string.Empty);
				rowJSONObject.AddField("Picture", string.Empty);
				
				// The same placeholder is added six times, giving six identical rows.
				this._TableView.addCellOfType(0,rowJSONObject.print());
				this._TableView.addCellOfType(0,rowJSONObject.print());
				this._TableView.addCellOfType(0,rowJSONObject.print());
				this._TableView.addCellOfType(0,rowJSONObject.print());
				this._TableView.addCellOfType(0,rowJSONObject.print());
				this._TableView.addCellOfType(0,rowJSONObject.print());
			}
		}
	}
	
	void Update () 
	{
	}
	                                                                                       
}
