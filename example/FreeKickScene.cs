/*
 * Builds the free-kick scene in code. Each object is created, given components and wired to the
 * others through public fields. The helpers below make the effect prefabs and the sub-screen
 * managers that the particle and pop-up managers receive. Objects a manager refers to are created
 * before that manager, so the references can be assigned directly. FreeKickCommands sits on the
 * object named Commands and gives the typed `send` command private methods for reaching
 * singletons, tinting effects and printing a status line for an object.
 */
using UnityEngine;

// The free-kick scene (build index 1): managers, the ball in flight, obstacles, effects and pop-ups; art is blank.
public static partial class Scenes
{
	public static void BuildFreeKick ()
	{
		EngineHost.AddLayer ("Hide");
		// Shared with the start scene: here the GameSceneHandler runs in M_Sports_Mode with ads
		// enabled, where the start scene uses NormalMode without ads.
		AddGameSceneHandlerAndMSports (GameSceneHandler.eGameStates.M_Sports_Mode, true);

		GameObject tCamera = new GameObject ("Main Camera");
		tCamera.tag = "MainCamera";
		tCamera.transform.position = new Vector3 (0, -16, 70);
		tCamera.AddComponent<Camera> ();
		tCamera.AddComponent<CameraMovement> ();
		tCamera.AddComponent<AudioSource> ();

		GameObject tBall = new GameObject ("Ball");
		tBall.transform.position = new Vector3 (0, -18.57f, 80);
		tBall.AddComponent<Ball> ()._ballProperty = new BallProperty ();
		// The velocity points along +z, toward the poles, rings, wing and bar, which all sit at
		// larger z (100 to 112) than the ball's 80.
		tBall.AddComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 10);
		tBall.AddComponent<Swing> ();
		tBall.AddComponent<AutoDestruct> ().time = 30;

		GameObject tPoles = new GameObject ("Poles");
		tPoles.transform.position = new Vector3 (0, -15, 110);
		tPoles.transform.eulerAngles = new Vector3 (270, 0, 0);
		PoleMovementRotation tPoleMovement = tPoles.AddComponent<PoleMovementRotation> ();
		tPoleMovement._isRotation = true;
		tPoleMovement._ismovement = true;
		tPoleMovement.movingBarSpeed = 5;
		tPoleMovement.rotaionSpeed = 10;
		// The PoleLeft and PoleRight objects carry the BoxColliders added here, and these same
		// objects are later handed to ParticleEffectManager as its pole colliders.
		GameObject tPoleLeft = Child (tPoles, "PoleLeft", new Vector3 (-4, -15, 110));
		tPoleLeft.AddComponent<BoxCollider> ();
		GameObject tPoleRight = Child (tPoles, "PoleRight", new Vector3 (4, -15, 110));
		tPoleRight.AddComponent<BoxCollider> ();

		GameObject tRings = new GameObject ("Rings");
		tRings.transform.position = new Vector3 (0, -15, 100);
		GameObject tRing = Child (tRings, "Ring", new Vector3 (-4, -15, 100));
		tRing.transform.eulerAngles = new Vector3 (0, 0, 90);
		RingRotationMovement tRingMovement = tRing.AddComponent<RingRotationMovement> ();
		tRingMovement._isRotation = true;
		tRingMovement._ismovement = true;
		tRingMovement.isrestriction = true;

		GameObject tWing = new GameObject ("Wing");
		tWing.transform.position = new Vector3 (6, -14, 105);
		WingRotation tWingRotation = tWing.AddComponent<WingRotation> ();
		tWingRotation._wing = tWing;
		tWingRotation.rotationSpeed = 2;

		GameObject tBar = new GameObject ("Bar");
		tBar.transform.position = new Vector3 (0, -12, 112);
		tBar.transform.localScale = new Vector3 (0.5f, 0, 0.5f);
		tBar.AddComponent<BarAnimation> ();

		GameObject tPulse = new GameObject ("Pulse");
		tPulse.transform.localScale = Vector3.one * 0.3f;
		tPulse.AddComponent<AnimationManual> ();

		// Effect gives every effect an AutoDestruct time of 3; the projectile's is lowered to 1,
		// and the prefab is then assigned to the spawner created next.
		GameObject tProjectile = Effect ("Projectile");
		tProjectile.GetComponent<AutoDestruct> ().time = 1;
		GameObject tSpawner = new GameObject ("ProjectileSpawner");
		tSpawner.transform.position = new Vector3 (0, -10, 120);
		CreateProjectile tCreate = tSpawner.AddComponent<CreateProjectile> ();
		tCreate.ProjectileObj = tProjectile;
		tCreate.time = 0.5f;

		GameObject tFollow = new GameObject ("BallFollow");
		tFollow.transform.position = new Vector3 (0, -17.57f, 78);
		tFollow.AddComponent<BallFollowParticle> ();

		// The SwipeTrail prefab, with its TrailRenderer and TrailTest, is what TrailManager
		// receives as swipeTrailPrefab.
		GameObject tTrail = EngineHost.CreatePrefab ("SwipeTrail");
		tTrail.AddComponent<TrailRenderer> ();
		tTrail.AddComponent<TrailTest> ();
		new GameObject ("TrailManager").AddComponent<TrailManager> ().swipeTrailPrefab = tTrail;
		new GameObject ("MouseTrail").AddComponent<MouseTrail> ();

		EffectHandler tBanner = new GameObject ("Banner").AddComponent<EffectHandler> ();
		tBanner._mSportsBanner = new Material ();
		// The two 1x1 textures are named because Report prints the name of the banner material's
		// main texture, so its output can tell them apart.
		tBanner._OnTexture = new Texture2D (1, 1);
		tBanner._OnTexture.name = "BannerOn";
		tBanner._OffTexture = new Texture2D (1, 1);
		tBanner._OffTexture.name = "BannerOff";

		// Crowd and Flags are created as empty scene objects only to be handed to the quality
		// handler in _gActivateObject.
		new GameObject ("Quality").AddComponent<QuqlityHandler> ()._gActivateObject = new GameObject[] { new GameObject ("Crowd"), new GameObject ("Flags") };
		new GameObject ("LevelAssets").AddComponent<LevelAssetHandler> ();
		GameObject tChallenge = new GameObject ("Challenge");
		// The GUIText is added to the same Challenge object and passed straight in as the
		// instruction text.
		tChallenge.AddComponent<SetChallengeText> ()._instructionGUIText = tChallenge.AddComponent<GUIText> ();
		GameObject tPicture = new GameObject ("Picture");
		tPicture.AddComponent<GUITexture> ();
		tPicture.AddComponent<ImageLoader> ();

		GameObject tGameManager = new GameObject ("GameManager");
		InputManager tInput = tGameManager.AddComponent<InputManager> ();
		tInput._ball = tBall;
		tInput._camera = tCamera;
		tGameManager.AddComponent<BallHandler> ();
		ScreenManager tMainScreens = tGameManager.AddComponent<ScreenManager> ();
		// The same three screen prefabs as the start scene, but unlike BuildStartScene no
		// _StartScreen is set here.
		tMainScreens._ScreenPrefabs = new GameObject[] { MakeMainMenuScreen (), MakeAreuSureScreen (), MakeTimeAttackGameOverScreen () };
		tGameManager.AddComponent<GameManager> ().mainScreenManager = tMainScreens;
		tGameManager.AddComponent<ScoreManager> ();
		// The scene starts with the x2 power type; FreeKickCommands.Power replaces it through
		// SuddenDeath.instance.
		tGameManager.AddComponent<SuddenDeath> ()._powerType = SuddenDeath.PowerType.x2;
		ParticleEffectManager tEffects = tGameManager.AddComponent<ParticleEffectManager> ();
		tEffects.poleLeftCollider = tPoleLeft;
		tEffects.poleRightCollider = tPoleRight;
		tEffects.celeBrationParticle = new GameObject[] { Effect ("Celebration1"), Effect ("Celebration2") };
		tEffects.goalParticle = Effect ("GoalEffect");
		tEffects.poleLeftParticle = Effect ("PoleLeftEffect");
		tEffects.poleRightParticle = Effect ("PoleRightEffect");
		tEffects.waveParticle = Effect ("WaveEffect");
		tEffects.waveParticle.GetComponent<AutoDestruct> ().isAlpha = true;
		tEffects.barhittingparticle = Effect ("BarHitEffect");
		tEffects.powerUpparticle = new GameObject[] { Effect ("PowerX2"), Effect ("PowerX3"), Effect ("PowerX4") };
		tGameManager.AddComponent<SkillShots> ();
		new GameObject ("Practice").AddComponent<Practice> ();

		PopUpManager tPopUps = new GameObject ("PopUpManager").AddComponent<PopUpManager> ();
		// Every pop-up family gets its own ScreenManager object from Screens; only the main one is
		// shared with GameManager. ShopScreens, given no screen names, gets an empty prefab array.
		tPopUps._screenmanager = tMainScreens;
		tPopUps._shopscreen = Screens ("ShopScreens");
		tPopUps._powerUpsubScreenManager = Screens ("PowerUpScreens", "great", "good", "Awesome", "3", "LevelUp");
		tPopUps._ScoresubScreenManager = Screens ("ScoreScreens", "ScoreIncreaser");
		tPopUps._multiplierScreenManager = Screens ("MultiplierScreens", "MultiplierIncreaser");
		tPopUps._timerScreenManager = Screens ("TimerScreens", "TimeIncreaser");
		tPopUps._roundUpScreenManager = Screens ("RoundUpScreens", "RoundUpPopUp");
		tPopUps._NotenoughCoins = Screens ("NotEnoughCoinsScreens", "NotEnoughCoins");

		// Named Commands so that `send Commands <method>` can find it by name.
		new GameObject ("Commands").AddComponent<FreeKickCommands> ();
	}

	static GameObject Child (GameObject pParent, string pName, Vector3 pPosition)
	{
		// transform.position is world space, so setting it after parenting keeps the given world
		// position instead of treating it as an offset from the parent.
		GameObject tChild = Child (pParent, pName);
		tChild.transform.position = pPosition;
		return tChild;
	}

	// A blank effect prefab that removes itself after a while, with a renderer for its colours.
	static GameObject Effect (string pName)
	{
		GameObject tEffect = EngineHost.CreatePrefab (pName);
		tEffect.AddComponent<MeshRenderer> ();
		tEffect.AddComponent<AutoDestruct> ().time = 3;
		return tEffect;
	}

	// A ScreenManager whose screen prefabs each hold one child.
	static ScreenManager Screens (string pName, params string[] pScreens)
	{
		// Example: Screens("ScoreScreens", "ScoreIncreaser") gives a manager with one prefab,
		// ScoreIncreaser, which has a child named Label.
		ScreenManager tScreens = new GameObject (pName).AddComponent<ScreenManager> ();
		tScreens._ScreenPrefabs = new GameObject[pScreens.Length];
		for (int i = 0; i < pScreens.Length; i++)
		{
			tScreens._ScreenPrefabs[i] = EngineHost.CreatePrefab (pScreens[i]);
			Child (tScreens._ScreenPrefabs[i], "Label");
		}
		return tScreens;
	}
}

// Example only: the calls the rest of the ball game would make that one typed `send` cannot, and a report of state `show` leaves out.
public class FreeKickCommands : MonoBehaviour
{
	void Effect (ParticleEffectType pType)
	{
		// Every particle type is generated at the fixed point (1, 2, 3) through the manager's
		// singleton.
		ParticleEffectManager.instance.GenerateParticle (pType, new Vector3 (1, 2, 3));
	}

	void Power (SuddenDeath.PowerType pType)
	{
		SuddenDeath.instance._powerType = pType;
	}

	// "OBJECT R G B A": AutoDestruct.SetColor on that object.
	void Tint (string pArgs)
	{
		// The arguments arrive as one space-separated string, and its first word is the object
		// name, so that name must not contain a space. For example, "Projectile 1 0 0 0.5" calls
		// SetColor(1, 0, 0, 0.5) on that object's AutoDestruct.
		string[] tArgs = pArgs.Split (' ');
		GameObject.Find (tArgs[0]).GetComponent<AutoDestruct> ().SetColor (float.Parse (tArgs[1]), float.Parse (tArgs[2]), float.Parse (tArgs[3]), float.Parse (tArgs[4]));
	}

	void Report (GameObject tObject)
	{
		// Iterating a Transform visits only its direct children, so the layers of grandchildren
		// are left out of the line.
		string tLine = tObject.name + ": rotation " + tObject.transform.eulerAngles + ", layer " + tObject.layer;
		foreach (Transform tChild in tObject.transform)
			tLine += ", " + tChild.name + " layer " + tChild.gameObject.layer;
		Renderer tRenderer = tObject.GetComponent<Renderer> ();
		if (tRenderer != null)
			tLine += ", color " + tRenderer.material.color + ", tint " + tRenderer.material.GetColor ("_TintColor");
		GUITexture tPicture = tObject.GetComponent<GUITexture> ();
		if (tPicture != null && tPicture.texture != null)
			tLine += ", picture " + tPicture.texture.width + "x" + tPicture.texture.height;
		// Each block below adds to the line only when the object has that component, so one method
		// can report any object in the scene.
		if (tObject.GetComponent<ScreenManager> () != null)
			tLine += ", input " + tObject.GetComponent<ScreenManager> ().IsInputEnabled ();
		if (tObject.GetComponent<EffectHandler> () != null)
			tLine += ", banner " + tObject.GetComponent<EffectHandler> ()._mSportsBanner.mainTexture.name;
		if (tObject.GetComponent<LevelAssetHandler> () != null)
			tLine += ", cleared " + tObject.GetComponent<LevelAssetHandler> ().IsAssetCleared ();
		if (tObject.GetComponent<Practice> () != null)
			tLine += ", wind " + Practice.instance.GetPracticeWind () + ", distance " + Practice.instance.GetDistance () + ", ball spot " + GameObject.Find ("GameManager").GetComponent<BallHandler> ()._ballPos + ", " + GameObject.Find ("GameManager").GetComponent<InputManager> ().GetInputStatus ();
		Debug.Log (tLine);
	}
}
