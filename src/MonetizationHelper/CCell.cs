/*
 * Defines inspector-serialized layout records for text and image fields, plus a base table cell
 * component that stores the JSON row it is given. The two-argument initializer records the table
 * camera and then forwards to the one-argument virtual. A subclass override of that method
 * therefore still runs when CTableView.addCellOfType creates a cell. refreshData is an empty
 * virtual that subclasses can override.
 */
using System;

using UnityEngine;
using FBKit;

namespace MonetizationHelper{

	[Serializable]
	public class CellTextFieldData
	{
		public GameObject _TextFieldPrefab;
		public Vector3 _LocalPosition;
		public Vector3 _LocalScale;
		public Color _TextFieldColor;
		public string _TextFieldString;
		public TextAlignment _TextFieldAlignment;
		public TextAnchor _TextFieldAnchor;
	}

	[Serializable]
	public class CellImageData
	{
		public GameObject _CellImagePrefab;
		public string _DownloadUrl;
		public Texture _PredefinedTexture;
		public bool _IsButton;
	}

	public class CCell : MonoBehaviour
	{	
		public TextMesh _Textfield1;
		public TextMesh _Textfield2;
		public TextMesh _Textfield3;
		public TextMesh _Textfield4;
		public GameObject _ImageField1;
		public GameObject _ImageField2;

		public string _UserData;

		public Color _TextField1Color;
		public Color _TextField2Color;
		public Color _TextField3Color;
		public Color _TextField4Color;
		public Texture _ImageFieldTexture2;

		public string _CellUserId;
		public string _CellUserImgUrl;
		public GameObject _TableViewCam;
	
		// Use this for initialization
		void Start ()
		{
		}

		/// <summary>
		/// Only stores the raw string; it is not parsed here.
		/// </summary>
		public virtual void initializeWithJSONString(string pJSONString)
		{
			_UserData = pJSONString;
		}

		public virtual void initializeWithJSONString(string pJSONString, GameObject pTableViewCam)
		{
			_TableViewCam = pTableViewCam;
			initializeWithJSONString(pJSONString);
		}

		public virtual void refreshData()
		{
		}

		// Update is called once per frame
		void Update ()
		{
	
		}
	}
}
