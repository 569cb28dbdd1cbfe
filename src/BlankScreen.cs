/*
 * A screen built on GUIItemsManager that runs the base setup at start and handles item selections,
 * checking first that the manager is Settled.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BlankScreen : GUIItemsManager 
{
    public GameObject MainBackGround;
    public GameObject ring;
    public GameObject subscreenmanager;
    private ScreenManager subscreenitemmanager;
    public GameObject gametips;
    private GameObject gearbuttondeactivated;
    private bool tutorial_level;

    private void Start()
    {
        // Unity calls Start once, before the first frame update.
        Init();
    }

    public void OnSubScreenSelectedEvent(GUIItem item)
    {

        // Logging comes before the state check, so every selection is logged even while not
        // Settled.
        Debug.Log(item.name+"here");

        if (meState != eGUI_ITEMS_MANAGER_STATE.Settled)
        {
            return;
        }

    }

  

    public override void OnSelectedEvent(GUIItem item)
    {
        // Both checks must pass: the manager is Settled and _screenManager is set.
        if (meState == eGUI_ITEMS_MANAGER_STATE.Settled && _screenManager != null)
        {
    
        }
    }

}
