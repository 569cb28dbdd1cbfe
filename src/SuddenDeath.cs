/*
 * Exposes the last-awoken instance statically and reports the power type set on it.
 */
using UnityEngine;

public class SuddenDeath : MonoBehaviour {
	public enum PowerType
	{
		none,
		x2,
		x3,
		x4
	}

	public static SuddenDeath instance;
	public PowerType _powerType;

	void Awake () {
		instance = this;
	}

	public PowerType GetPowerType () {
		return _powerType;
	}
}
