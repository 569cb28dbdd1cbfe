/*
 * Plays the Main scene of the plane shooter by sending messages to GameController and the player
 * plane, simulating keys, axes, touches and platform changes, and waiting set times; then it
 * checks the clones by name, the fields and menus of the GameController singleton, and Time and
 * AudioListener. The constructor clears GameController's private static restartGame flag by
 * reflection before loading the scene, because a static field outlives each test instance. Play
 * follows the main menu's NewGame path and waits for the plane. NextShot steps until the bolt
 * count changes, so shots can be counted without knowing the fire rate.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The plane shooter.
public class ShooterTests : EngineTest
{
	public ShooterTests ()
	{
		typeof (GameController).GetField ("restartGame", BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, false);
		Load ("Main");
	}

	/// <summary>
	/// Read afresh on each use; the last test checks that a second controller never takes this
	/// place.
	/// </summary>
	static GameController Game => GameController.instance;

	/// <summary>
	/// Waves spawn either kind, so both are counted together.
	/// </summary>
	static int Hazards () => Count ("Asteroid(Clone)") + Count ("EnemyPlane(Clone)");

	static int Bosses () => GameObject.FindGameObjectsWithTag ("Boss").Length;

	static bool Active (Component pPart) => pPart.gameObject.activeInHierarchy;

	/// <summary>
	/// Gameplay happens on the x-z plane at y 0, with no rotation.
	/// </summary>
	static GameObject Spawn (GameObject pPrefab, float pX, float pZ) => Object.Instantiate (pPrefab, new Vector3 (pX, 0, pZ), Quaternion.identity);

	// The main menu's button; the plane comes 2 s later.
	static void Play ()
	{
		Wait (0.1f);
		Send ("GameController", "NewGame");
		Wait (2.1f);
	}

	static void Press (KeyCode pKey)
	{
		EngineHost.PressKey (pKey);
		EngineHost.Step ();
	}

	// The bolts of the player's next shot.
	static int NextShot ()
	{
		int tBefore = Count ("Bolt(Clone)");
		// The 30-step bound ends the loop when no shot comes, giving 0 instead of hanging;
		// otherwise the difference is the number of bolts in one shot.
		for (int i = 0; i < 30 && Count ("Bolt(Clone)") == tBefore; i++)
			EngineHost.Step ();
		return Count ("Bolt(Clone)") - tBefore;
	}

	[Fact]
	public void StartShowsTheMainMenu ()
	{
		Wait (0.1f);
		Assert.True (Active (Game.mainMenuCanvas));
		Assert.Equal ("Score: 0", Game.scoreText.text);
	}

	[Fact]
	public void NewGameStartsWaveOne ()
	{
		Wait (0.1f);
		Send ("GameController", "NewGame");
		Wait (0.1f);
		Assert.Equal ("Get Ready!", Game.briefWelcomeMenu.GetComponentInChildren<Text> ().text);
		Wait (2);
		Assert.Equal (1, Count ("plane1(Clone)"));
		// The "Wave 1" label is up by 3.2 s, the first hazard by 4.2 s and the second 0.75 s
		// later.
		Wait (1.1f);
		Assert.Equal ("Wave 1", Find ("waveStartLabel/Text").GetComponent<Text> ().text);
		Wait (1);
		Assert.Equal (1, Hazards ());
		Wait (0.75f);
		Assert.Equal (2, Hazards ());
	}

	[Theory]
	[InlineData (0.75f, 0.55f)]
	[InlineData (0.3f, 0.2f)]
	public void WavesGrowHarder (float pGap, float pNextGap)
	{
		// One hazard and a short wave wait let a wave end within 2.9 s; the count then reads 6,
		// and the gap falls 0.75 → 0.55 or 0.3 → 0.2, compared to three decimals.
		Game.hazardCount = 1;
		Game.spawnWait = pGap;
		Game.waveWait = 0.1f;
		Play ();
		Wait (2.9f);
		Assert.Equal (6, Game.hazardCount);
		Assert.Equal (pNextGap, Game.spawnWait, 3);
	}

	[Fact]
	public void AxesMoveThePlaneInBounds ()
	{
		Play ();
		var tPlane = Find ("plane1(Clone)").transform;
		EngineHost.SetAxis ("Horizontal", 1);
		Wait (0.2f);
		// Full right input for 0.2 s puts x at about 2, roughly 10 units a second; one more second
		// stops it between 6 and 6.2, at the edge of the field.
		Assert.Equal (2, tPlane.position.x, 1);
		Wait (1);
		Assert.InRange (tPlane.position.x, 6, 6.2f);
	}

	[Fact]
	public void PlaneFiresByWeaponLevel ()
	{
		Play ();
		Assert.Equal (1, NextShot ());
		float tTime = Time.time;
		Assert.Equal (1, NextShot ());
		// The gap between two shots is about 0.26 s; one upgrade gives two bolts and three give
		// three.
		Assert.Equal (0.26f, Time.time - tTime, 2);
		Send ("plane1(Clone)", "IncreaseWeaponLevel");
		Assert.Equal (2, NextShot ());
		Send ("plane1(Clone)", "IncreaseWeaponLevel");
		Send ("plane1(Clone)", "IncreaseWeaponLevel");
		Assert.Equal (3, NextShot ());
	}

	[Fact]
	public void TouchMovesThePlaneAndLiftingPauses ()
	{
		Play ();
		// Moving the touch by (80, 60) pixels puts the plane at x 1.2, z 2; a frame with no touch
		// then sets timeScale to 0.
		EngineHost.SetPlatform (RuntimePlatform.Android);
		var tPlane = Find ("plane1(Clone)").transform;
		EngineHost.Touch (TouchPhase.Began, new Vector2 (500, 100));
		EngineHost.Step ();
		EngineHost.Touch (TouchPhase.Moved, new Vector2 (580, 160));
		EngineHost.Step ();
		Assert.Equal (1.2f, tPlane.position.x, 2);
		Assert.Equal (2, tPlane.position.z, 2);
		EngineHost.Step ();
		Assert.Equal (0, Time.timeScale);
	}

	[Fact]
	public void HazardsMoveTumbleAndFire ()
	{
		Wait (0.1f);
		Spawn (Game.plane1, 0, 0);
		var tAsteroid = Spawn (Game.hazards[0], 0, 10).GetComponent<Rigidbody> ();
		var tEnemy = Spawn (Game.hazards[1], 0, 10).GetComponent<Rigidbody> ();
		EngineHost.Step ();
		// The asteroid moves straight down at 5 and spins, while the enemy moves down at 4 with a
		// sideways drift under 2 and fires three bolts in 3 s.
		Assert.Equal (new Vector3 (0, 0, -5), tAsteroid.velocity);
		Assert.InRange (tAsteroid.angularVelocity.magnitude, 0.01f, 5);
		Assert.Equal (-4, tEnemy.velocity.z);
		Assert.InRange (Mathf.Abs (tEnemy.velocity.x), 0.01f, 2);
		Wait (3);
		Assert.Equal (3, Count ("EnemyBolt(Clone)"));
	}

	[Fact]
	public void EnemyBoltAimsAtThePlayer ()
	{
		Wait (0.1f);
		var tBolt = Game.hazards[1].GetComponent<WeaponController> ().shot;
		var tLost = Spawn (tBolt, 0, 10);
		EngineHost.Step ();
		// With no player, the bolt destroys itself on its first step; Unity's == reports a
		// destroyed object as null.
		Assert.True (tLost == null);
		Spawn (Game.plane1, 3, 0);
		var tAimed = Spawn (tBolt, 0, 10).GetComponent<Rigidbody> ();
		EngineHost.Step ();
		// With the plane at (3, 0) and the bolt at (0, 10), the direction is (3, -10), so x / z =
		// -0.3.
		Assert.Equal (-0.3f, tAimed.velocity.x / tAimed.velocity.z, 3);
	}

	[Theory]
	[InlineData (2, true, 1)]
	[InlineData (3, false, 0)]
	[InlineData (16, false, 1)]
	[InlineData (21, false, 1)]
	[InlineData (22, false, 2)]
	public void BossesComeByWave (int pWave, bool pWarning, int pBosses)
	{
		Play ();
		// Set after Play so that the next wave reads it. Wave 2 warns first and brings one boss;
		// wave 3 brings none; waves 16 and 21 bring one and wave 22 two, with no warning. At 1 s a
		// warned boss is not there yet, while an unwarned first boss already is.
		Game.currentWaveNum = pWave;
		Wait (1);
		Assert.Equal (pWarning, Active (Game.warningLabel));
		Assert.Equal (pWarning ? 0 : System.Math.Min (pBosses, 1), Bosses ());
		Wait (1.5f);
		Assert.Equal (pBosses, Bosses ());
		Assert.False (Active (Game.warningLabel));
	}

	[Theory]
	[InlineData (7, 20, 3)]
	[InlineData (8, 70, 5)]
	[InlineData (16, 130, 7)]
	public void BossHPAndBurstFollowTheWave (int pWave, int pHP, int pBurst)
	{
		Wait (0.1f);
		Spawn (Game.plane1, 0, 0);
		Game.currentWaveNum = pWave;
		// HP and burst size grow with the wave: 7 → 20 and 3, 8 → 70 and 5, 16 → 130 and 7; a
		// second burst arrives within 2 s more.
		Game.SpawnBoss ();
		Assert.Equal (pHP, Find ("bossPlane(Clone)").GetComponent<BossController> ().hp);
		Wait (1.6f);
		Assert.Equal (pBurst, Count ("EnemyBolt(Clone)"));
		Wait (2);
		Assert.Equal (2 * pBurst, Count ("EnemyBolt(Clone)"));
	}

	[Fact]
	public void BoltHitCostsTheBossOneHP ()
	{
		Wait (0.1f);
		Game.SpawnBoss ();
		var tBoss = Find ("bossPlane(Clone)").GetComponent<BossController> ();
		var tHit = tBoss.GetComponent<Collider> ();
		// Two HP make two hits kill. OnTriggerEnter is sent directly with the boss's collider, so
		// no physics contact is needed; each hit removes the bolt and leaves one explosion.
		tBoss.SetHP (2);
		var tBolt = Game.plane1.GetComponent<PlayerController> ().shot;
		Spawn (tBolt, 0, 5);
		Send ("Bolt(Clone)", "OnTriggerEnter", tHit);
		EngineHost.Step ();
		Assert.Equal (1, tBoss.hp);
		Assert.Equal (0, Count ("Bolt(Clone)"));
		Assert.Equal (1, Count ("Explosion(Clone)"));
		Spawn (tBolt, 0, 5);
		Send ("Bolt(Clone)", "OnTriggerEnter", tHit);
		EngineHost.Step ();
		Assert.True (tBoss == null);
	}

	[Fact]
	public void KillsScoreAndUpgrade ()
	{
		Play ();
		// The loop counters number the AddScore calls: the label stays off through call 99 (108
		// points) and turns on at call 100 (109 points), hides again within 2.6 s, and is on again
		// by call 400.
		Game.AddScore (10);
		Assert.Equal ("Score: 10", Game.scoreText.text);
		for (int i = 2; i < 100; i++)
			Game.AddScore (1);
		Assert.False (Active (Game.weaponUpgradedLabel));
		Game.AddScore (1);
		Assert.True (Active (Game.weaponUpgradedLabel));
		Wait (2.6f);
		Assert.False (Active (Game.weaponUpgradedLabel));
		for (int i = 100; i < 400; i++)
			Game.AddScore (1);
		Assert.True (Active (Game.weaponUpgradedLabel));
	}

	[Fact]
	public void KeyPTogglesTimeAndSound ()
	{
		// P stops both time and sound, and a second P restores both.
		Press (KeyCode.P);
		Assert.Equal (0, Time.timeScale);
		Assert.True (AudioListener.pause);
		Press (KeyCode.P);
		Assert.Equal (1, Time.timeScale);
		Assert.False (AudioListener.pause);
	}

	[Theory]
	[InlineData (2)]
	[InlineData (3)]
	public void TouchLossPauseMenu (int pWave)
	{
		Play ();
		Game.currentWaveNum = pWave;
		// Android with no touch opens the pause menu: below wave 3 it has a Swipe object, and from
		// wave 3 it shows a "Hint:" text. A touch resumes, and the platform is switched back so
		// that the next touchless frame does not pause again.
		EngineHost.SetPlatform (RuntimePlatform.Android);
		EngineHost.Step ();
		Assert.True (Active (Game.pauseMenu));
		Assert.Equal (pWave < 3, Find ("pauseMenu/Swipe") != null);
		Assert.Equal (pWave >= 3, Game.pauseMenu.GetComponentInChildren<Text> ().text.StartsWith ("Hint:"));
		EngineHost.Touch (TouchPhase.Began, new Vector2 (400, 100));
		EngineHost.Step ();
		EngineHost.SetPlatform (RuntimePlatform.LinuxPlayer);
		Wait (0.2f);
		Assert.False (Active (Game.pauseMenu));
	}

	[Fact]
	public void GameOverEvenWhilePausedAndRestart ()
	{
		Play ();
		Game.SpawnBoss ();
		Game.SpawnBoss ();
		Game.AddScore (5);
		Game.UpdateInfo ("a");
		Send ("GameController", "PauseGame");
		// Game over works while paused: it removes both bosses, ignores the later AddScore (final
		// score 5) and brings timeScale back to 1 within 1 s.
		Send ("GameController", "GameOver");
		Game.AddScore (5);
		EngineHost.Step ();
		Assert.Equal (0, Bosses ());
		Assert.Equal ("Final Score: 5", Game.gameOverMenu.GetComponentInChildren<Text> ().text);
		Wait (1);
		Assert.Equal (1, Time.timeScale);
		Assert.Equal ("a\nSubmitRoundScore: 5", Game.debugInfoBox.text);
		Game.UpdateInfo ("b");
		Game.UpdateInfo ("c");
		// The info box keeps the last three lines, so "b" and "c" push out "a".
		Assert.Equal ("SubmitRoundScore: 5\nb\nc", Game.debugInfoBox.text);
		Send ("GameController", "RestartGame");
		Wait (0.1f);
		Assert.True (Active (Game.briefWelcomeMenu));
	}

	[Fact]
	public void MSportsPlayAndPostScore ()
	{
		Wait (0.1f);
		// MSportsPlay brings the plane like NewGame, PostScore removes it and shows game over, and
		// a second MSportsPlay goes on to the brief welcome menu.
		Send ("GameController", "MSportsPlay");
		Wait (2.2f);
		Assert.Equal (1, Count ("plane1(Clone)"));
		Send ("GameController", "MSportsPostScore");
		EngineHost.Step ();
		Assert.Equal (0, Count ("plane1(Clone)"));
		Assert.True (Active (Game.gameOverMenu));
		Send ("GameController", "MSportsPlay");
		Wait (0.1f);
		Assert.True (Active (Game.briefWelcomeMenu));
	}

	[Fact]
	public void MSportsOverlayFadesSound ()
	{
		Wait (0.1f);
		// Shown fades the volume to 0 and pauses sound within 2.1 s; Hidden restores both.
		Send ("GameController", "MSportsShown");
		Wait (2.1f);
		Assert.Equal (0, AudioListener.volume);
		Assert.True (AudioListener.pause);
		Send ("GameController", "MSportsHidden");
		Wait (2.1f);
		Assert.Equal (1, AudioListener.volume);
		Assert.False (AudioListener.pause);
		Send ("GameController", "MSportsError", "offline");
		Assert.True (Logged ("MSportsError: offline"));
	}

	[Fact]
	public void EscapeQuitsOnlyFromTheMainMenu ()
	{
		Play ();
		Press (KeyCode.Escape);
		Assert.False (EngineHost.QuitRequested);
		// Escape during play does not quit; after Game.Continue the same key requests it.
		Game.Continue ();
		Press (KeyCode.Escape);
		Assert.True (EngineHost.QuitRequested);
	}

	[Fact]
	public void ASecondGameControllerRemovesItself ()
	{
		Wait (0.1f);
		var tFirst = Game;
		// After one step the clone is destroyed and the instance is still the first one.
		var tSecond = Object.Instantiate (tFirst.gameObject);
		EngineHost.Step ();
		Assert.Same (tFirst, GameController.instance);
		Assert.True (tSecond == null);
	}
}
