/*
 * Game-over screen manager: on Start it links its items and records Time.realtimeSinceStartup. Its
 * methods set the play button's enabled flag, which GUIItem checks before forwarding a click.
 */
using UnityEngine;

public class TimeAttackOverGUIItemsManager : GUIItemsManager {

	public float
	_GameOverTime;

	public GUIItemButton
	_PlayButton;

	void Start () {
		Init ();
		_GameOverTime = Time.realtimeSinceStartup;
	}

	public void DisableButton()
	{
		_PlayButton.enabled = false;
	}

	public void PlayButtonEnable()
	{
		_PlayButton.enabled = true;
	}

	public void EnableButtton()
	{
		_PlayButton.enabled = true;
	}
}
