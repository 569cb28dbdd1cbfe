/*
 * Serializable holder of a power-up type, embedded in Ball through its field.
 */
using UnityEngine;

[System.Serializable]
public class BallProperty {

	public PowerUpType _powerType;


}
