/*
 * Base for screen managers. Init points every child item, inactive ones included, back at this
 * manager and marks it Settled. Subclasses override OnSelectedEvent to react to those clicks.
 */
using UnityEngine;

public enum eGUI_ITEMS_MANAGER_STATE
{
	Settling,
	Settled
}

public class GUIItemsManager : MonoBehaviour {

	public eGUI_ITEMS_MANAGER_STATE
	meState;

	// Set by the ScreenManager that loaded this screen.
	public ScreenManager
	_screenManager;

	public void Init()
	{
		foreach(GUIItem tItem in GetComponentsInChildren<GUIItem>(true))
		{
			tItem._Manager = this;
		}
		meState = eGUI_ITEMS_MANAGER_STATE.Settled;
	}

	public virtual void OnSelectedEvent(GUIItem item)
	{
	}
}
