/*
 * Shows one leaderboard row built from a JSON string. initializeWithJSONString parses and keeps
 * the object, then fills the text fields through refreshData. When the Picture URL is not empty,
 * it also starts a coroutine that downloads the image into the first image field. Start tints the
 * text fields, applies the preset texture to the second image field and calls refreshData again,
 * so a cell initialized before Start still shows its text.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using FBKit;
using MonetizationHelper;

public class CFBCell : CCell 
{
	string mImageURL=string.Empty;
	FBKit.JSONObject _jsonObject;
	public CFBCell()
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
		
		if(_Textfield3 != null)
		{
			_Textfield3.GetComponent<Renderer>().material.color	= _TextField3Color;
		}
		
		if(_Textfield4  != null)
		{
			_Textfield4.GetComponent<Renderer>().material.color	= _TextField4Color;
		}

		if(_ImageField2 != null)
		{	
			if(_ImageFieldTexture2 != null)
			{
				_ImageField2.GetComponent<Renderer>().material.mainTexture = _ImageFieldTexture2;
			}
		}

		refreshData();
	}
	
	public override void initializeWithJSONString(string pJSONString,GameObject cam)
	{
		Debug.Log(pJSONString);
		_jsonObject = new FBKit.JSONObject(pJSONString);		
		// Picture is read without a HasField check, so the JSON must contain it. Every row
		// FBTableViewDelegate builds includes one, and an empty value skips the download below.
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
			// 256x256 is only the starting size; LoadImageIntoTexture resizes the texture to the
			// downloaded image's dimensions.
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

			// A Score of "120" is displayed as "Score:120".
			if(_jsonObject.HasField("Score"))
			{
				if(_Textfield2 != null)
					_Textfield2.text	= "Score:"+_jsonObject.GetField("Score").str;
			}

			// UserId is stored in _CellUserId and is not displayed.
			if(_jsonObject.HasField("UserId"))
				_CellUserId = _jsonObject.GetField("UserId").str;
			
			if(_jsonObject.HasField("Rank"))
			{
				if(_Textfield3 != null)
					_Textfield3.text	= " "+_jsonObject.GetField("Rank").str;
			}
		}
	}
	
	void loadPhotoFromNet()
	{}

	// Update is called once per frame
	void Update () {
	
	}

}
