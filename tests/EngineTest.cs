using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test starts from a fresh engine with the example's scenes registered.
public abstract class EngineTest
{
	protected EngineTest ()
	{
		EngineHost.Reset ();
		Scenes.RegisterAll ();
	}

	protected static void Load (string pScene)
	{
		EngineHost.LoadScene (pScene);
	}

	protected static void Wait (float pSeconds)
	{
		EngineHost.Run (pSeconds);
	}

	protected static GameObject Find (string pName)
	{
		return GameObject.Find (pName);
	}

	protected static void Send (string pObject, string pMethod, object pArg = null)
	{
		GameObject tObject = GameObject.Find (pObject);
		Assert.True (tObject != null, pObject + " not found");
		if (pArg == null)
			tObject.SendMessage (pMethod);
		else
			tObject.SendMessage (pMethod, pArg);
	}

	// Scene objects of that name (each found one is renamed till none is left).
	protected static int Count (string pName)
	{
		var tFound = new List<GameObject> ();
		for (GameObject g; (g = Find (pName)) != null; g.name = "")
			tFound.Add (g);
		tFound.ForEach (g => g.name = pName);
		return tFound.Count;
	}

	protected static bool Logged (string pPart)
	{
		return EngineHost.Logged.Any (l => l.Contains (pPart));
	}
}
