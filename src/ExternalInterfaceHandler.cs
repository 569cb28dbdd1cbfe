using UnityEngine;

public enum eEXTERNAL_REQ_TYPE
{
	Hide_Banner_Ads,
	Initialize,
	DInitExternalAdsSDK
}

// Passes requests to the native ads layer.
public class ExternalInterfaceHandler : MonoBehaviour {

	// First access creates a GameObject carrying the component; later calls return the same one.
	public static ExternalInterfaceHandler Instance
	{
		get
		{
			if(mInstance == null)
			{
				GameObject tObj = new GameObject();
				tObj.name = "ExternalInterfaceHandler Instance";
				mInstance = tObj.AddComponent<ExternalInterfaceHandler>();
			}
			return mInstance;
		}
	}

	static ExternalInterfaceHandler mInstance = null;

	public void SendRequest(eEXTERNAL_REQ_TYPE pType, string pData, System.Action<string> pCallback)
	{
		string tAnswer = NativeAds.Request(pType.ToString(), pData);
		if(pCallback != null)
		{
			pCallback(tAnswer);
		}
	}
}
