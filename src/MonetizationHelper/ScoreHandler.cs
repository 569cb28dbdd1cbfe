/*
 * Follows the same lazy pattern as AchHandler: the first Instance read creates a GameObject named
 * "ScoreHandler Instance" with a ScoreHandlerImplementation, cached until InstanceDestroyed clears
 * it.
 */
using UnityEngine;
using FBKit;

namespace MonetizationHelper
{
    public class ScoreHandler
    {
        public static ScoreHandlerImplementation Instance
        {
            get
            {
                if (mInstance == null)
                {
                    GameObject pScoreHandlerObj = new GameObject();
                    pScoreHandlerObj.name = "ScoreHandler Instance";

                    mInstance = pScoreHandlerObj.AddComponent<ScoreHandlerImplementation>();
                }

                return mInstance;
            }
        }

        /// <summary>
        /// Clearing the cache makes the next Instance read build a new object instead of returning
        /// a destroyed one.
        /// </summary>
        public static void InstanceDestroyed()
        {
            // Release reference
            mInstance = null;
        }

        static ScoreHandlerImplementation mInstance = null;

    }
}
