/*
 * Keeps local leaderboards as one JSON object, persisted as a string in PlayerPrefs under
 * ScoreHandlerData. Awake loads the saved string or, failing that, a bundled text resource of the
 * same name. InitializeLeaderboards parses that text and saves at once, and PostScore inserts a
 * ranked entry into one board, trims it to size and saves again. SaveData keeps mScoreData in step
 * with mJSONObject by reprinting the object.
 */
using UnityEngine;
using System;
using System.Reflection;
using FBKit;


/// <summary>
/// MonetizationHelper ScoreHandlerImplementation.cs
/// </summary>
namespace MonetizationHelper
{
     /// <summary>
     /// MonetizationHelper ScoreHandlerImplementation.cs class does all the functions for local highscores like load,save,send.
     /// </summary> 
    public class ScoreHandlerImplementation : MonoBehaviour
    {
        private string 
        mScoreData;
        
        /// <summary>
        /// This one string serves as both the Resources asset name and the PlayerPrefs key, which
        /// the code also writes as a literal.
        /// </summary>
        private string 
        mFileName="ScoreHandlerData";

        private FBKit.JSONObject 
        mJSONObject;

        /// <summary>
        /// Loads the saved leaderboards, or the bundled default.
        /// </summary> 
        private void Awake()
        {
            string tScoreData=string.Empty;

            if(PlayerPrefs.HasKey("ScoreHandlerData")==true)
            {
                tScoreData=PlayerPrefs.GetString("ScoreHandlerData");
            }

            // An absent key and an empty stored string both fall through to the bundled resource;
            // if that is missing too, mJSONObject stays null and later lookups on it throw.
            if(tScoreData!=string.Empty)
            {
                InitializeLeaderboards(tScoreData);
            }else
            {
                TextAsset tTextAsset=(TextAsset)Resources.Load(mFileName,typeof(TextAsset));
                if(tTextAsset != null)
                {
                    tScoreData=tTextAsset.text;
                    InitializeLeaderboards(tScoreData);
                }
                else
                {
                    Debug.Log("Missing leaderboard initializer file");
                }
            }
        }

    /// <summary>
    /// Replaces all leaderboards with the given data.
    /// </summary>
    public void InitializeLeaderboards(string pLeaderboardData)
    {
        this.mScoreData=pLeaderboardData;
        this.mJSONObject=new FBKit.JSONObject(this.mScoreData);

        this.SaveData();
    }
    /// <summary>
    /// Score Data returns the mScoreData.
    /// </summary>
    /// <returns>The data.</returns>
    public string ScoreData
    {
        get
        {
            return this.mScoreData;
        }
    }

    /// <summary>
    /// Returns the named leaderboard as printed JSON.
    /// </summary>
    public string GetScoreDataFor(string pLeaderBoard)
    {
        // Each top-level field is one leaderboard, keyed by name.
        FBKit.JSONObject tLeaderBoard=this.mJSONObject.GetField(pLeaderBoard);
        
        if(tLeaderBoard != null){
                        
            return tLeaderBoard.print();            
        }

        return string.Empty;
    }

    /// <summary>
    /// Posts the score to the named leaderboard.
    /// </summary>
    public void PostScore(int pScore,string pLeaderBoardName)
    {
        FBKit.JSONObject tLeaderBoard=this.mJSONObject.GetField(pLeaderBoardName);
        
        if(tLeaderBoard != null){
            // A board must hold a Data array, an EntryCount number (truncated to int) and a
            // Descending flag.
            FBKit.JSONObject tEntries=tLeaderBoard.GetField("Data");
            int tMaxEntries=(int)tLeaderBoard.GetField("EntryCount").n;
            bool tDecending=tLeaderBoard.GetField("Descending").b;
            
            FBKit.JSONObject tEntry=new FBKit.JSONObject(FBKit.JSONObject.Type.OBJECT);
            tEntry.AddField("Score",pScore);
            // Rank is always written as 0 here, and Date uses local time.
            tEntry.AddField("Rank",0);
            string tThisDate=System.DateTime.Now.ToString("HH:mm yyyy-MM-dd");
            tEntry.AddField("Date",tThisDate);

            // The index counts entries that strictly beat the new score, so a tie lands ahead of
            // the existing equal score. Example: descending [90, 70, 50] with 70; only 90 beats
            // it, so index 1 gives [90, 70, 70, 50].
            int tTargetIndex=0;
            
            foreach (FBKit.JSONObject lEntry in tEntries.list)
            {
                int tCurrentScore=(int)lEntry.GetField("Score").n;
                
                if(tDecending)
                {
                    if(pScore<tCurrentScore)
                    {
                        tTargetIndex++;
                    }
                }else
                {
                    if(tDecending==false)
                    {
                        if(pScore>tCurrentScore)
                        {
                            tTargetIndex++;
                        }
                    }
                }
            }
            
            if(tEntries.list.Count>0)
            {
                tEntries.list.Insert(tTargetIndex, tEntry);
            }else
            {
                tEntries.Add(tEntry);
            }
            
            // The list grows by at most one, so removing index EntryCount drops the last entry.
            // Example: EntryCount 10 with 10 entries and a new worst score inserts it at 10, then
            // removes it again.
            if(tEntries.list.Count>tMaxEntries)
            {
                tEntries.list.RemoveAt(tMaxEntries);
            }
            
            this.SaveData();
        }else
        {
            Debug.Log("This leaderBoard has yet to be registered");
        }
    }
    
    private void SaveData(){
                
        // If no object has been parsed, the current string is written back unchanged.
        if(this.mJSONObject!=null)
        {
            this.mScoreData=this.mJSONObject.print();
        }
        
        PlayerPrefs.SetString("ScoreHandlerData",this.mScoreData);
    }

    /// <summary>
    /// Clears all scores.
    /// </summary>
    public void ClearAllScores()
    {
        PlayerPrefs.DeleteKey("ScoreHandlerData");
        this.mJSONObject=null;
        
        // The key was just deleted, so this reload takes the bundled resource and resets every
        // board to its bundled contents.
        string tScoreData=string.Empty;
        
        if(PlayerPrefs.HasKey("ScoreHandlerData")==true)
        {
            tScoreData=PlayerPrefs.GetString("ScoreHandlerData");
        }
        
        if(tScoreData!=string.Empty)
        {
            this.InitializeLeaderboards(tScoreData);
        }else
        {
            TextAsset tTextAsset=(TextAsset)Resources.Load(mFileName,typeof(TextAsset));
            if(tTextAsset != null)
            {
                tScoreData=tTextAsset.text;
                InitializeLeaderboards(tScoreData);
            }
            else
            {
                Debug.Log("Missing leaderboard initializer file");
            }
        }
    }

    /// <summary>
    /// On destroy.
    /// </summary>
    void OnDestroy()
    {
        // Tells the static ScoreHandler that this instance is gone.
        ScoreHandler.InstanceDestroyed();
    }
    }

}
