/*
 * Static helpers shared across the game: the selected player plane, UI alpha fades, child removal
 * and the pause-menu hints. Each fade calls CrossFadeAlpha twice: first it snaps to a start alpha
 * with zero duration, then it animates to the target.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Utils : MonoBehaviour {

    public static GameObject chosenPlane;
    /// <summary>
    /// In seconds. GameController also uses it as the Invoke delay that deactivates an element
    /// after fading, which keeps the two in step.
    /// </summary>
    public static float defaultAnimationDuration = 1;

    public static bool RemoveAllChildren(GameObject parentObj)
    {
        // Children are collected first and destroyed afterwards, rather than destroyed while the
        // transform is being enumerated; the method always returns true.
        List<GameObject> list = new List<GameObject>();
        foreach (Transform child in parentObj.transform)
        {
            list.Add(child.gameObject);
        }
        list.ForEach(child => Destroy(child));
        return true;
    }

    public static void FadeUiComponentAndAllChildren(GameObject component, float targetAlpha, float duration)
    {
        // Without a Graphic on the object itself, nothing fades, not even its children.
        Graphic graphic = component.GetComponent<Graphic>();
        if (graphic == null)
        {
            Debug.Log("UI is not a valid Graphic object.");
            return;
        }

        // Fade parent
        graphic.CrossFadeAlpha(targetAlpha, duration, true);

        // Fade each child
        foreach (Transform child in component.transform)
        {
            // Only direct children are faded; grandchildren keep their alpha.
            Graphic childGraphic = child.gameObject.GetComponent<Graphic>();
            if (childGraphic == null)
            {
                continue;
            }
            // The true argument ignores Time.timeScale, so fades also run while the game is
            // stopped.
            childGraphic.CrossFadeAlpha(targetAlpha, duration, true);
        }
    }

    public static void FadeOut(GameObject component)
    {
        //start directly
        FadeUiComponentAndAllChildren(component, 1f, 0f);
        // Fades to 0.01 rather than 0, and callers deactivate the object afterwards.
        FadeUiComponentAndAllChildren(component, 0.01f, defaultAnimationDuration);
    }

    public static void FadeIn(GameObject component)
    {
        FadeUiComponentAndAllChildren(component, 0.01f, 0f);
        // The fade-in takes a fixed 0.2 s, independent of defaultAnimationDuration.
        FadeUiComponentAndAllChildren(component, 1f, 0.2f);
    }

    public static void FadeOut(GameObject component, float duration)
    {
        //start directly
        FadeUiComponentAndAllChildren(component, 1f, 0f);
        FadeUiComponentAndAllChildren(component, 0.01f, duration);
    }

    public static void FadeIn(GameObject component, float duration)
    {
        FadeUiComponentAndAllChildren(component, 0.01f, 0f);
        FadeUiComponentAndAllChildren(component, 1f, duration);
    }

    /// <summary>
    /// Builds a new array on each call; callers pick an entry with a random index.
    /// </summary>
    public static string[] GetAvailableHints()
    {
        string[] availableHints = {
            "Hint: Your weapon can be upgraded 2 times",
            "Hint: The more enemies you destroy, the faster you reach your weapon upgrade!",
            "Hint: Bosses get stronger after certain waves - make sure you reach your weapon upgrade by then!",
            "Hint: Your bullets can cancel out enemies' bullets if aimed properly",
            "Hint: Normal enemies will only shoot at you once",
            "Hint: Higher waves last longer, and spawn more enemies",
            "Hint: Enemy planes on the right tend to move towards their left, and vice versa",
            "Hint: After Wave 15, the game gets exponentially harder after every wave - be prepared!"
        };
        return availableHints;
    }


    
}
