using System;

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
