/*
 * Shows one friend-list row from a JSON string, with Message as the second text. It also records
 * the picture URL and keeps the camera passed to initializeWithJSONString. On each frame,
 * LateUpdate uses that camera to raycast from the mouse when the button is pressed. It accepts the
 * click only inside a square around the camera, then handles hits on colliders named AcceptBtn or
 * InviteBtn by printing the user id of the cell that owns the button.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using FBKit;
using MonetizationHelper;

public class CFBFriendListCell : CCell
{
	string mImageURL=string.Empty;
	FBKit.JSONObject _jsonObject;
	public CFBFriendListCell()
	{}

	// Use this for initialization
	void Start () 
	{
		if(_Textfield1 != null)
		{
			_Textfield1.GetComponent<Renderer>().material.color	= _TextField1Color;
		}
		
		if(_Textfield2 != null)
		{
			_Textfield2.GetComponent<Renderer>().material.color	= _TextField2Color;
		}
		
		if(_ImageField2 != null)
		{	
			if(_ImageFieldTexture2 != null)
			{
				_ImageField2.GetComponent<Renderer>().material.mainTexture = _ImageFieldTexture2;
			}
		}
		
		if(_Textfield3 != null)
		{
			_Textfield3.GetComponent<Renderer>().material.color	= _TextField3Color;
		}
		
		if(_Textfield4  != null)
		{
			_Textfield4.GetComponent<Renderer>().material.color	= _TextField4Color;
		}

		refreshData();
	}	

	public override void initializeWithJSONString(string pJSONString,GameObject cam)
	{
		// LateUpdate reads _TableViewCam on every frame without a null check, so it must be set
		// here before the first LateUpdate.
		_TableViewCam =cam;
		Debug.Log(pJSONString);
		_jsonObject = new FBKit.JSONObject(pJSONString);		
		mImageURL=_jsonObject.GetField("Picture").str;
		refreshData(); 
		if(mImageURL!=string.Empty)
		StartCoroutine(LoadImageFromURL(mImageURL));
	}

	IEnumerator LoadImageFromURL(string url)
	{
		Debug.Log("initializeWithJSONString=="+url);
		WWW www = new WWW(url);
		yield return www;
		
		if (www.error == null)
		{
			
			Debug.Log("initializeWithJSONString22");
			Texture2D texture = new Texture2D(256, 256, TextureFormat.RGB24, false);	
			Debug.Log("Got texture");
			www.LoadImageIntoTexture(texture);
			texture.wrapMode  = TextureWrapMode.Clamp;
			texture.anisoLevel =9;
			texture.filterMode = FilterMode.Bilinear;
			_ImageField1.GetComponent<Renderer>().material.mainTexture = texture;
		}else
		{
			Debug.Log("initializeWithJSONString33"+www.error);
		}
	}

	public override void refreshData()
	{
		if(_jsonObject != null)
		{
			if(_jsonObject.HasField("Name"))
			{
				if(_Textfield1 != null)
					_Textfield1.text	= _jsonObject.GetField("Name").str;
			}
			
			if(_jsonObject.HasField("Message"))
			{
				if(_Textfield2 != null)
					_Textfield2.text	= _jsonObject.GetField("Message").str;
			}
			
			if(_jsonObject.HasField("UserId"))
			   _CellUserId = _jsonObject.GetField("UserId").str;
			
			if(_jsonObject.HasField("Picture"))
			   _CellUserImgUrl = _jsonObject.GetField("Picture").str;
		}
	}

	void loadPhotoFromNet()
	{}
	
	// Update is called once per frame
	void LateUpdate () 
	{
		// orthographicSize is half the view height in world units, and it is used as the
		// half-width of the accepted region on both axes. With the camera at (0,0) and size 5, a
		// click counts only when x and y are both strictly between -5 and 5.
		float detectRange=_TableViewCam.GetComponent<Camera>().orthographicSize;

		RaycastHit hit;
		Ray ray =_TableViewCam.GetComponent<Camera>().ScreenPointToRay (Input.mousePosition);
		// Every friend cell runs this same raycast, so a single click is tested by all cells; the
		// UserId comparison below limits the output to the owning cell.
		if( Physics.Raycast(ray,out hit, 1000)  &&  Input.GetMouseButtonDown(0))
		{		
			// Input.mousePosition has z of 0; for an orthographic camera the resulting x and y do
			// not depend on z.
			Vector3 clickPosition=_TableViewCam.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,Input.mousePosition.z));

			if(clickPosition.x>_TableViewCam.GetComponent<Camera>().transform.position.x-detectRange
			   &&clickPosition.x<_TableViewCam.GetComponent<Camera>().transform.position.x+detectRange
			   &&clickPosition.y>_TableViewCam.GetComponent<Camera>().transform.position.y-detectRange
			   &&clickPosition.y<_TableViewCam.GetComponent<Camera>().transform.position.y+detectRange )
			{
				if(hit.collider.name=="AcceptBtn")
				{
					GameObject hitGo=hit.collider.gameObject;
					// The button collider must be a direct child of the cell object, because the
					// cell component is looked up on its parent.
					hitGo=hitGo.transform.parent.gameObject;
					// The cell that was hit prints only when its UserId matches this cell's, so
					// the id is printed once rather than once per cell.
					if(hitGo.GetComponent<CFBFriendListCell>()._CellUserId==this._CellUserId)
						print (hitGo.GetComponent<CFBFriendListCell>()._CellUserId);
                }
				else if(hit.collider.name=="InviteBtn")
				{
					GameObject hitGo=hit.collider.gameObject;	
					hitGo=hitGo.transform.parent.gameObject;
					if(hitGo.GetComponent<CFBFriendListCell>()._CellUserId==this._CellUserId)
						print (hitGo.GetComponent<CFBFriendListCell>()._CellUserId);
				}			
			}
		}
	}
}
