/*
 * Lazily builds one GameObject named "AchievementHandler Instance" that carries an
 * AchHandlerImplementation, and hands it out through a static property. The component reports its
 * own destruction, so the cached reference is dropped.
 */
using UnityEngine;
using FBKit;

namespace MonetizationHelper
{
    public class AchHandler
    {
        public static AchHandlerImplementation Instance
        {
            get
            { 
                if (mInstance == null)
                {
                    GameObject pAchHandlerObj = new GameObject();
                    pAchHandlerObj.name = "AchievementHandler Instance";

                    mInstance = pAchHandlerObj.AddComponent<AchHandlerImplementation >();
                }
                return mInstance;
            }
        }

        /// <summary>
        /// Called from the component's OnDestroy, so the next Instance read builds a new object
        /// instead of returning a destroyed one.
        /// </summary>
        public static void InstanceDestroyed()
        {
            // Release reference
            mInstance = null;
        }

        static AchHandlerImplementation mInstance = null;
    }
}
