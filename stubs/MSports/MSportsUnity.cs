// Stand-in for the M-Sports overlay service: logs what it is asked; its answers are sent by the example's host.
using UnityEngine;

public static class MSportsUnity
{
	public static void Init ()
	{
		Debug.Log ("MSportsUnity: Init");
	}

	public static void Show ()
	{
		Debug.Log ("MSportsUnity: Show");
	}

	public static void GameStarted ()
	{
		Debug.Log ("MSportsUnity: GameStarted");
	}

	public static void PostScore (double pScore)
	{
		Debug.Log ("MSportsUnity: PostScore " + pScore);
	}

	public static void DeInit ()
	{
		Debug.Log ("MSportsUnity: DeInit");
	}
}
