using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using FBKit;

namespace MonetizationHelper{
	[Serializable]
	public class Maskdata{
		public GameObject _MaskPrefab;
		public Vector3 _MaskScale;
		public Vector3 _MaskRelativePosition;
	}

	[Serializable]
	public class CellDataStruct
	{
		public GameObject _CellPrefab;
		public float _CellSpacingTop;
		public float _CellSpacingBottom;
		public Vector2 _CellSize;
		public Vector3 _Offset;
	}

	public class CTableView : MonoBehaviour
	{
		public CellDataStruct[] _CellTypes;
		public GameObject _TableViewCam;

		List<GameObject> mCells = new List<GameObject>();
		float mHeight;

		/// <summary>
		/// Adds a cell of that type below the others and hands it its JSON row and the table camera.
		/// </summary>
		public void addCellOfType(int pType, string pJSONString)
		{
			CellDataStruct tCellData = _CellTypes[pType];
			GameObject tCell = Instantiate(tCellData._CellPrefab);
			tCell.transform.parent = transform;
			mHeight += tCellData._CellSpacingTop;
			tCell.transform.localPosition = tCellData._Offset + new Vector3(0, -mHeight, 0);
			mHeight += tCellData._CellSize.y + tCellData._CellSpacingBottom;
			mCells.Add(tCell);
			tCell.GetComponent<CCell>().initializeWithJSONString(pJSONString, _TableViewCam);
		}

		public void Clear()
		{
			foreach (GameObject tCell in mCells)
			{
				Destroy(tCell);
			}
			mCells.Clear();
			mHeight = 0;
		}
	}

	public class CTableViewDelegate: MonoBehaviour{

		public CTableView _TableView;

		public bool _OfflineCapability;

		public string _StorageName = string.Empty;

		protected string _TableViewData;

		void Start()
		{
		}

		/// <summary>
		/// Falls back to the CTableView on this GameObject when none is assigned. Cached data is
		/// loaded only with offline capability on and a saved key under a non-empty storage name.
		/// </summary>
		public void Init()
		{
			if (_TableView == null) 
			{
				_TableView = GetComponent<CTableView>();
			}

			if (_TableView == null) 
			{
				Debug.Log ("TableView Component Missing");
			}

			bool bCanLoadFromCache = false;

			if (_StorageName != string.Empty) 
			{
				bCanLoadFromCache = PlayerPrefs.HasKey (_StorageName);
			}

			//if there's data in the player prefs, the table will be initialized 
			//With the PlayerPref data instead of the Json data passed in;
			if (_OfflineCapability && bCanLoadFromCache) 
			{
				_TableViewData = PlayerPrefs.GetString (_StorageName);
				if (_TableViewData != null) {
					FillTableViewWithData (_TableViewData);
				}
			}
		}

		public void Clear()
		{
			_TableView.Clear ();
		}

		/// <summary>
		/// Null or empty input is ignored, leaving current rows and cache untouched. The base
		/// version clears rows and caches the string but builds no rows.
		/// </summary>
		public virtual void FillTableViewWithData(string pString)
		{
			//TableView data cannot be empty
			if (pString == null || pString == string.Empty)
				return;

			if (_TableView != null) 
			{
				//Clear Out the tableview first
				Clear();

				//Cache Table data
				_TableViewData = pString;
				Save ();
			}
		}

		/// <summary>
		/// Writes only when a storage name is set and offline capability is on.
		/// </summary>
		public void Save()
		{
			if (_StorageName != string.Empty && _OfflineCapability) 
			{
				PlayerPrefs.SetString (_StorageName, _TableViewData);
			}
		}

		// Update is called once per frame
		void Update()
		{
		}
	}
}
