/*
 * Exposes the last-awoken instance statically with its current, shot and mode scores.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour {
	public static ScoreManager instance;
	public int currentScore,
	           ScoreOfCurrentShot,
	           modeScore;

	void Awake () {
		instance = this;
	}
}
