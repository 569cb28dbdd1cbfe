/*
 * Passes a click to the owning manager unless this item is disabled, has no manager, or its
 * screen's input is off.
 */
using UnityEngine;

public class GUIItem : MonoBehaviour {

	public GUIItemsManager
	_Manager;

	void OnMouseUpAsButton()
	{
		if(!enabled || _Manager == null)
		{
			return;
		}
		if(_Manager._screenManager != null && !_Manager._screenManager.IsInputEnabled())
		{
			return;
		}
		_Manager.OnSelectedEvent(this);
	}
}
