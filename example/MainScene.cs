/*
 * Builds the plane-shooter scene in code. Bodies with a Rigidbody and a BoxCollider are made
 * first, then given movers and weapons. All the prefabs, the three player planes and the UI pages
 * are handed to one GameController through its public fields. The bolt and enemy bolt prefabs are
 * made before the planes and weapons that fire them.
 */
using UnityEngine;
using UnityEngine.UI;

// The plane shooter's scene (build index 2): GameController with its prefabs and UI pages; art is blank.
public static partial class Scenes
{
	public static void BuildMain ()
	{
		var tCamera = new GameObject ("Main Camera");
		tCamera.tag = "MainCamera";
		tCamera.AddComponent<Camera> ();
		tCamera.transform.position = new Vector3 (0, 10, 4);

		var tExplosion = EngineHost.CreatePrefab ("Explosion");
		tExplosion.AddComponent<AutoDestruct> ().time = 2;

		var tBolt = MakeBody ("Bolt");
		AddMover (tBolt, 20, false);
		tBolt.AddComponent<PlayerBullet> ().explosion = tExplosion;
		var tEnemyBolt = MakeBody ("EnemyBolt");
		AddMover (tEnemyBolt, 10, false).isEnemyBullet = true;

		var tAsteroid = MakeBody ("Asteroid");
		// Hazards get negative speeds, opposite in sign to both bolt prefabs; only the enemy plane
		// moves diagonally.
		AddMover (tAsteroid, -5, false);
		tAsteroid.AddComponent<RandomRotator> ().tumble = 5;
		var tEnemyPlane = MakeBody ("EnemyPlane");
		AddMover (tEnemyPlane, -4, true);
		MakeWeapon (tEnemyPlane, tEnemyBolt, false);

		var tBoss = MakeBody ("bossPlane");
		tBoss.tag = "Boss";
		tBoss.transform.position = new Vector3 (0, 0, 10);
		// BossController.DecreaseHP destroys the boss once hp reaches 0, so at this value it takes
		// 20 calls.
		tBoss.AddComponent<BossController> ().hp = 20;
		MakeWeapon (tBoss, tEnemyBolt, true);

		var tGame = new GameObject ("GameController");
		var tController = tGame.AddComponent<GameController> ();
		// GameController receives only the asteroid and the enemy plane as hazards; the boss is
		// passed separately as bossPlane.
		tController.hazards = new GameObject[] { tAsteroid, tEnemyPlane };
		tController.spawnValues = new Vector3 (5, 0, 12);
		tController.hazardCount = 10;
		tController.spawnWait = 0.75f;
		tController.startWait = 1;
		tController.waveWait = 4;
		tController.plane1 = MakePlane ("plane1", tBolt);
		tController.plane2 = MakePlane ("plane2", tBolt);
		tController.plane3 = MakePlane ("plane3", tBolt);
		tController.bossPlane = tBoss;
		tController.debug = true;

		tController.scoreText = new GameObject ("scoreText").AddComponent<Text> ();
		tController.debugInfoBox = new GameObject ("debugInfoBox").AddComponent<Text> ();
		tController.mainMenuCanvas = MakePage ("mainMenuCanvas", "New Game", true);
		// An empty string still creates the Text child, while null creates none; pauseMenu is
		// built with null and gets the Image and Swipe pages as its children instead.
		tController.gameOverMenu = MakePage ("gameOverMenu", "", true);
		tController.briefWelcomeMenu = MakePage ("briefWelcomeMenu", "", true);
		tController.waveStartLabel = MakePage ("waveStartLabel", "", false);
		tController.weaponUpgradedLabel = MakePage ("weaponUpgradedLabel", "Weapon Upgraded!", false);
		tController.warningLabel = MakePage ("warningLabel", "Warning!", false);
		tController.pauseMenu = MakePage ("pauseMenu", null, true);
		// MakePage returns the Image, so its transform is the page's own transform, reparented
		// under the pause menu.
		MakePage ("Image", "Paused", true).transform.parent = tController.pauseMenu.transform;
		MakePage ("Swipe", null, true).transform.parent = tController.pauseMenu.transform;
	}

	// A UI page: an Image with, unless pText is null, a child Text named "Text".
	static Image MakePage (string pName, string pText, bool pActive)
	{
		var tPage = new GameObject (pName);
		var tImage = tPage.AddComponent<Image> ();
		if (pText != null)
		{
			Child (tPage, "Text").AddComponent<Text> ().text = pText;
		}
		// Pages built with false, the labels here, start hidden along with any Text child.
		tPage.SetActive (pActive);
		return tImage;
	}

	static GameObject MakeBody (string pName)
	{
		var tPrefab = EngineHost.CreatePrefab (pName);
		tPrefab.AddComponent<Rigidbody> ();
		tPrefab.AddComponent<BoxCollider> ();
		return tPrefab;
	}

	static Mover AddMover (GameObject pPrefab, float pSpeed, bool pDiagonal)
	{
		var tMover = pPrefab.AddComponent<Mover> ();
		tMover.speed = pSpeed;
		tMover.diagonalDirection = pDiagonal;
		// diagonalIndex is 0.5 for every mover; only speed and the diagonal flag differ between
		// them.
		tMover.diagonalIndex = 0.5f;
		return tMover;
	}

	// A child shotSpawn and the AudioSource each shot plays.
	static Transform MakeShotSpawn (GameObject pOwner, float pZ)
	{
		var tSpawn = Child (pOwner, "shotSpawn");
		tSpawn.transform.localPosition = new Vector3 (0, 0, pZ);
		// The AudioSource goes on the owner, not on the shotSpawn child.
		pOwner.AddComponent<AudioSource> ();
		return tSpawn.transform;
	}

	static void MakeWeapon (GameObject pOwner, GameObject pShot, bool pBoss)
	{
		var tWeapon = pOwner.AddComponent<WeaponController> ();
		tWeapon.shot = pShot;
		tWeapon.shotSpawn = MakeShotSpawn (pOwner, -1);
		tWeapon.fireRate = 2;
		tWeapon.delay = 0.5f;
		// isEnemy is set on every weapon built here, including the boss's, so only isBoss tells
		// them apart. Enemy spawns sit at local z -1 and player spawns at +1.
		tWeapon.isEnemy = true;
		tWeapon.isBoss = pBoss;
	}

	static GameObject MakePlane (string pName, GameObject pBolt)
	{
		var tPlane = MakeBody (pName);
		tPlane.tag = "Player";
		var tPlayer = tPlane.AddComponent<PlayerController> ();
		tPlayer.speed = 10;
		tPlayer.tilt = 4;
		// Each of the three planes gets its own copy of these settings and its own shot spawn, but
		// all of them fire the same bolt prefab.
		tPlayer.boundary = new Done_Boundary { xMin = -6, xMax = 6, zMin = -4, zMax = 8 };
		tPlayer.shot = pBolt;
		tPlayer.shotSpawn = MakeShotSpawn (tPlane, 1);
		tPlayer.fireRate = 0.25f;
		tPlayer.weaponUpgradeSound = new AudioClip ();
		return tPlane;
	}
}
