/*
 * On start, every object in _gActivateObject is switched on when the screen's shorter side is over
 * 320 pixels, and off otherwise.
 */
using UnityEngine;

public class QuqlityHandler : MonoBehaviour
{
    public GameObject[] _gActivateObject;

    void Start ()
    {
        ChangeQuality();
    }

    void Update ()
    {
    }

    public void ChangeQuality ()
    {
        float res;

        for (int i = 0; i < _gActivateObject.Length; i++)
        {
            if (Screen.height > Screen.width)
                res = Screen.width;

            else
                res = Screen.height;

            // For example, 480x800 gives res 480 and activates the objects, while 320x480 gives
            // 320 and deactivates them.
            if (res > 320)
            {
                _gActivateObject[i].SetActive(true);
            }
            else
            {
                _gActivateObject[i].SetActive(false);
            }
        }
    }
}
