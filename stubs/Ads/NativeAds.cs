// Stand-in for the native ads layer (the platform's ads SDK): keeps its state and logs each request; shows no ads.
using UnityEngine;

public static class NativeAds
{
	public static bool Initialized;
	public static bool BannerHidden;

	public static string Request (string pType, string pData)
	{
		Debug.Log ("NativeAds: " + pType + " " + pData);
		switch (pType) {
		case "Initialize":
			Initialized = true;
			break;
		case "DInitExternalAdsSDK":
			Initialized = false;
			break;
		case "Hide_Banner_Ads":
			BannerHidden = true;
			break;
		default:
			return "unknown request";
		}
		return "ok";
	}
}
