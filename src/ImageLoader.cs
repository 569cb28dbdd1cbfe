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
		//loads the item from the URL; a failed download keeps the current texture
		if (string.IsNullOrEmpty(www.error))
			this.gameObject.GetComponent<GUITexture>().texture = www.texture;
		else
			Debug.Log(www.error);
		www.Dispose();
	}
}
