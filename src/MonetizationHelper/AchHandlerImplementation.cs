/*
 * Keeps achievement progress as one JSON document whose top-level fields are achievement names,
 * each holding a numeric "Percentage" field. On Awake it loads the string saved in PlayerPrefs, or
 * else the bundled text resource "AchievementData". Each change to a registered achievement clamps
 * its percentage to 0–100, reprints the JSON and writes it back to PlayerPrefs. ClearAchievements
 * wipes the saved copy and reloads the resource.
 */
using UnityEngine;
using FBKit;

namespace MonetizationHelper{
	public class AchHandlerImplementation : MonoBehaviour
	{
		string 		mAchievementData;
		JSONObject 	mJSONObject;
		string 		mFileName = "AchievementData";

		/// <summary>
		/// Runs while AchHandler.Instance adds this component, so loading is finished before the
		/// instance is returned to the caller.
		/// </summary>
		void Awake()
		{
			string fileData = string.Empty;

			if (PlayerPrefs.HasKey ("AchievementHandlerData")) 
			{
				fileData = PlayerPrefs.GetString ("AchievementHandlerData");
			}

			// An empty saved string counts as no save, so the resource defaults are used instead.
			if (fileData != string.Empty) 
			{
				InitializeAllAchievements (fileData);
			} 
			else 
			{
				TextAsset tTextAsset = (TextAsset)Resources.Load(mFileName, typeof(TextAsset));

				if (tTextAsset != null) 
				{
					fileData = tTextAsset.text;
					InitializeAllAchievements (fileData);
				}
				else
				{
					Debug.Log ("Missing achievement initializer file");
				}
			}
		}

		public void InitializeAllAchievements(string pAchievementData)
		{		
			mAchievementData = pAchievementData;
			mJSONObject = new JSONObject (mAchievementData);
			// Saving right after parsing means a default loaded from the resource is stored at
			// once, so later launches read PlayerPrefs instead.
			SaveData ();
		}

		public string AchievementData {
			get {
				return mAchievementData;
			}
		}

		public void SetPercentageAchieved(string pAchievementName, float pfPercentage)
		{
			JSONObject resultField = mJSONObject.GetField (pAchievementName);

			if (resultField != null) 
			{
				// Clamps the stored value: 150 becomes 100 and -5 becomes 0.
				if (pfPercentage >= 100) 
				{
					pfPercentage = 100;
				} 
				else if (pfPercentage <= 0) 
				{
					pfPercentage = 0;
				} 

				resultField.GetField ("Percentage").n = pfPercentage;
				mAchievementData = mJSONObject.print ();
				SaveData ();
			}
			else
			{
				Debug.Log ("This achievement has yet to be registered");
			}
		}

		public void AddPercentageAchieved(string pAchievementName, float pfPercentage)
		{

			JSONObject resultField = mJSONObject.GetField(pAchievementName);

			if (resultField != null) 
			{
				float resultPercentage = (float)resultField.GetField ("Percentage").n;

				// Clamping uses the sum. At 90, adding 25 gives 115, which is stored as 100. At
				// 10, adding -30 gives -20, which is stored as 0.
				if (resultPercentage + pfPercentage >= 100) 
				{
					resultPercentage = 100;
				} 
				else if (resultPercentage + pfPercentage <= 0) 
				{
					resultPercentage = 0;
				} 
				else 
				{
					resultPercentage += pfPercentage;
				}

				resultField.GetField ("Percentage").n = resultPercentage;
				SaveData ();
			} 
			else 
			{
				Debug.Log ("This achievement has yet to be registered");
			}
		}

		/// <summary>
		/// Reprints the JSON tree when one exists, so the string and PlayerPrefs follow in-memory
		/// edits; otherwise the last raw string is written.
		/// </summary>
		void SaveData()
		{

			if (mJSONObject != null) 
			{
				mAchievementData = mJSONObject.print ();
			}

			PlayerPrefs.SetString ("AchievementHandlerData", mAchievementData);
		}

		public void ClearAchievements()
		{
			// With the key gone, the HasKey check below finds nothing, so the resource defaults
			// are reloaded and saved again.
			PlayerPrefs.DeleteKey ("AchievementHandlerData");

			string fileData = string.Empty;

			if (PlayerPrefs.HasKey ("AchievementHandlerData")) 
			{
				fileData = PlayerPrefs.GetString ("AchievementHandlerData");
			}

			if (fileData != string.Empty) 
			{
				InitializeAllAchievements (fileData);
			} 
			else 
			{
				TextAsset tTextAsset = (TextAsset)Resources.Load(mFileName, typeof(TextAsset));

				if (tTextAsset != null) 
				{
					fileData = tTextAsset.text;
					InitializeAllAchievements (fileData);
				}
				else
				{
					Debug.Log ("Missing achievement initializer file");
				}
			}
		}

		void OnDestroy()
		{
			AchHandler.InstanceDestroyed();
		}
	}
}
