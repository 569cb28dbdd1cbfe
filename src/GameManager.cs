/*
 * Exposes the most recently awoken instance statically, with its main screen manager.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	public static GameManager instance;
	public ScreenManager mainScreenManager;

	void Awake () {
		instance = this;
	}
}
