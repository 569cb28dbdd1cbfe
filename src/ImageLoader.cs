using UnityEngine;
using System.Collections;

/// <summary>
/// Needs a GUITexture on the same object; the download replaces its texture.
/// </summary>
public class ImageLoader: MonoBehaviour
{
	public ImageLoader()
	{}

	public void LoadFromURL (string url)
	{
		StartCoroutine(LoadImageFromURL(url));
	}
	
	IEnumerator LoadImageFromURL(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		//loads the item from the URL
		this.gameObject.GetComponent<GUITexture>().texture = www.texture;
		
	}
}
