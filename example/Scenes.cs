using UnityEngine;

// The scenes of the game in build order; each is built in code by its Build method.
public static partial class Scenes
{
	public static void RegisterAll ()
	{
		EngineHost.RegisterScene ("StartScene", BuildStartScene);
		EngineHost.RegisterScene ("FreeKick", BuildFreeKick);
		EngineHost.RegisterScene ("Main", BuildMain);
		EngineHost.RegisterScene ("Online", BuildOnline);
	}

	static GameObject Child (GameObject pParent, string pName)
	{
		GameObject tChild = new GameObject (pName);
		tChild.transform.parent = pParent.transform;
		return tChild;
	}
}
