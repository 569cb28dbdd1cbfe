/*
 * Drives the FreeKick scene through EngineHost input and time, then checks the resulting
 * positions, counts, colours and textures of objects it looks up by name. xUnit builds a new
 * instance for each test, so the base constructor resets the engine and registers the scenes, and
 * then this constructor loads FreeKick and runs it for 0.1 s. The Ball, Get, Near and RayPoint
 * helpers look objects up again on every call, so they reflect any renaming or destruction that
 * happened earlier in the test. Timings are absolute waits, so a test's checks fall on either side
 * of a delay in the scene's scripts.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The free-kick ball game.
public class FreeKickTests : EngineTest
{
	public FreeKickTests ()
	{
		// Loading comes after the base constructor's Reset, so every test starts from a newly
		// loaded FreeKick scene.
		Load ("FreeKick");
		Wait (0.1f);
	}

	/// <summary>
	/// The ball is looked up again on every access, so after it is destroyed this gives null rather
	/// than a stale object.
	/// </summary>
	static GameObject Ball => Find ("Ball");

	static T Get<T> (string pObject) => Find (pObject).GetComponent<T> ();

	/// <summary>
	/// The check uses the length of the difference vector, not each component on its own: an error
	/// of 0.006 on all three axes has a length of about 0.0104 and fails.
	/// </summary>
	static void Near (Vector3 pExpected, Vector3 pActual) => Assert.True ((pExpected - pActual).magnitude < 0.01f, pActual.ToString ());

	/// <summary>
	/// Gives the point 10 units along the main camera's ray through that screen pixel, which is
	/// where the tests expect pointer-driven objects to appear.
	/// </summary>
	static Vector3 RayPoint (float pX, float pY) => Camera.main.ScreenPointToRay (new Vector3 (pX, pY, 0)).GetPoint (10);

	[Fact]
	public void SwingPushesTheBallTowardTheDrag ()
	{
		Wait (0.5f);
		// The third argument is the number of decimal places, so after 0.5 s the ball must still
		// be at x 0 to three places.
		Assert.Equal (0, Ball.transform.position.x, 3);
		// Press at (400,240), then drag 300 pixels to the right while the button is still held,
		// which is the swing this test checks.
		EngineHost.MouseDown (new Vector2 (400, 240));
		Wait (0.1f);
		EngineHost.MouseMove (new Vector2 (700, 240));
		Wait (1);
		Vector3 tVelocity = Ball.GetComponent<Rigidbody> ().velocity;
		// The ball has moved to the right and gained a forward speed above 9, so the sideways drag
		// pushed it that way.
		Assert.True (Ball.transform.position.x > 0.5f && tVelocity.z > 9);
		Wait (0.5f);
		// After a further half second the velocity is the same to within 0.01, so the pushed ball
		// has not slowed over that time.
		Near (tVelocity, Ball.GetComponent<Rigidbody> ().velocity);
	}

	[Fact]
	public void ProjectileAppearsAfterItsDelayWhileSwinging ()
	{
		Wait (1);
		// A second of standing idle creates no projectile, so spawning depends on the press.
		Assert.Equal (0, Count ("Projectile(Clone)"));
		EngineHost.MouseDown (new Vector2 (400, 240));
		Wait (0.4f);
		// At 0.4 s into the hold there is still none; the next check at 0.6 s brackets the spawn
		// delay between these two times.
		Assert.Equal (0, Count ("Projectile(Clone)"));
		Wait (0.2f);
		Near (Find ("ProjectileSpawner").transform.position, Find ("Projectile(Clone)").transform.position);
		Wait (0.5f);
		// Half a second later there is still exactly one clone, so holding on does not add another
		// within that time.
		Assert.Equal (1, Count ("Projectile(Clone)"));
	}

	[Fact]
	public void FollowEffectKeepsItsOffsetAndGoesWithTheBall ()
	{
		// The offset is taken before any time passes, so the check below shows that the follower
		// keeps this exact offset as the ball moves.
		Vector3 tOffset = Find ("BallFollow").transform.position - Ball.transform.position;
		Wait (1);
		Near (Ball.transform.position + tOffset, Find ("BallFollow").transform.position);
		Object.Destroy (Ball);
		// The wait lets the engine step past the destroy so that the follower can remove itself as
		// well.
		Wait (0.1f);
		Assert.Null (Find ("BallFollow"));
	}

	[Fact]
	public void SkillShotsPutTheBallOnTheSpotOrInTheZone ()
	{
		Send ("GameManager", "ChangeballPosition");
		// ChangeballPosition puts the ball on one fixed spot.
		Near (new Vector3 (-4, -18.57f, 95), Ball.transform.position);
		var tXs = new HashSet<float> ();
		// Two hundred calls give enough random picks that every allowed x value should come up at
		// least once.
		for (int i = 0; i < 200; i++)
		{
			Send ("GameManager", "ChangePosInZone");
			tXs.Add (Ball.transform.position.x);
		}
		// Whole numbers from -10 to 2 inclusive make 2 - (-10) + 1 = 13 values, so 13 distinct x
		// values together with the check below mean that every one of them was picked.
		Assert.Equal (13, tXs.Count);
		Assert.All (tXs, x => Assert.True (x == Mathf.Floor (x) && x >= -10 && x <= 2));
		Transform tCamera = Camera.main.transform;
		// The unit vector from the camera to the ball equals the camera's forward direction, so
		// the camera is turned to face the ball's new spot.
		Near ((Ball.transform.position - tCamera.position).normalized, tCamera.forward);
		// The handler's stored ball position must match where the ball now is.
		Near (Ball.transform.position, Get<BallHandler> ("GameManager")._ballPos);
	}

	[Fact]
	public void PracticeWindDistanceAndZoneWhileTheBallIsHeld ()
	{
		Practice tPractice = Practice.instance;
		tPractice.setWindEffect (3);
		tPractice.ChangeWindType (Practice.WindType.left);
		// The same strength of 3 is given a sign by the wind type: left reads back as -3 and right
		// as +3.
		Assert.Equal (-3, tPractice.GetPracticeWind ());
		tPractice.ChangeWindType (Practice.WindType.right);
		Assert.Equal (3, tPractice.GetPracticeWind ());
		tPractice.Setdistance (10);
		// A distance set as 10 reads back as 35.
		Assert.Equal (35, tPractice.GetDistance ());

		Send ("Practice", "ChangePosInZone");
		Vector3 tPos = Ball.transform.position;
		// The zone runs over x from -24 up to (but not including) 20 and z from 75 up to (but not
		// including) 85.
		Assert.True (tPos.x >= -24 && tPos.x < 20 && tPos.z >= 75 && tPos.z < 85);
		Near (tPos, Get<BallHandler> ("GameManager")._ballPos);
		EngineHost.MouseDown (new Vector2 (400, 240));
		// The mouse is pressed and 0.04 s pass, which puts the ball into the held state.
		Wait (0.04f);
		tPos = Ball.transform.position;
		Send ("Practice", "ChangePosInZone");
		// The ball does not move, so ChangePosInZone leaves it in place once it is held.
		Near (tPos, Ball.transform.position);
	}

	[Fact]
	public void ParticleEffectManagerMakesEachEffect ()
	{
		ParticleEffectManager tEffects = ParticleEffectManager.instance;
		Vector3 tPoint = new Vector3 (1, 2, 3);
		tEffects.GenerateParticle (ParticleEffectType.celebration, tPoint);
		// One celebration call makes two clones of each of the two celebration prefabs.
		Assert.Equal (2, Count ("Celebration1(Clone)"));
		Assert.Equal (2, Count ("Celebration2(Clone)"));
		tEffects.GenerateParticle (ParticleEffectType.Goal, tPoint);
		Near (tPoint, Find ("GoalEffect(Clone)").transform.position);
		tEffects.GenerateParticle (ParticleEffectType.PoleHittingLeft, tPoint);
		tEffects.GenerateParticle (ParticleEffectType.PoleHittingRight, tPoint);
		// The pole effects are parented to their own pole rather than left at the scene root.
		Assert.Equal (Find ("PoleLeft").transform, Find ("PoleLeftEffect(Clone)").transform.parent);
		Assert.Equal (Find ("PoleRight").transform, Find ("PoleRightEffect(Clone)").transform.parent);
		// The left pole effect keeps the x and z of the given point, but its y becomes 0 instead
		// of 2.
		Near (new Vector3 (1, 0, 3), Find ("PoleLeftEffect(Clone)").transform.position);

		tEffects.GenerateParticle (ParticleEffectType.powerUpParticle, tPoint);
		// The power-up effect also keeps x and z but moves to a fixed y; with the power type as
		// the scene sets it, the x2 prefab is used.
		Near (new Vector3 (1, -18.53f, 3), Find ("PowerX2(Clone)").transform.position);
		SuddenDeath.instance._powerType = SuddenDeath.PowerType.x4;
		tEffects.GenerateParticle (ParticleEffectType.powerUpParticle, tPoint);
		Assert.NotNull (Find ("PowerX4(Clone)"));
		SuddenDeath.instance._powerType = SuddenDeath.PowerType.none;
		tEffects.GenerateParticle (ParticleEffectType.powerUpParticle, tPoint);
		// The first two calls already made one x2 and one x4 clone, so a total of 2 means that the
		// call with no power type made none. Count restores the names it changes, so adding three
		// counts together is valid.
		Assert.Equal (2, Count ("PowerX2(Clone)") + Count ("PowerX3(Clone)") + Count ("PowerX4(Clone)"));

		tEffects.GenerateParticle (ParticleEffectType.barHittingEffect, tPoint);
		Transform tCamera = Camera.main.transform;
		// The bar-hit effect appears 5 units in front of the camera and 2 units up, and ignores
		// the point it is given.
		Near (tCamera.position + 5 * tCamera.forward + Vector3.up * 2, Find ("BarHitEffect(Clone)").transform.position);
	}

	[Fact]
	public void PolesRingsAndWingsMoveTurnAndReverse ()
	{
		Transform tPoles = Find ("Poles").transform, tRing = Find ("Ring").transform, tWing = Find ("Wing").transform;
		RingRotationMovement tRingMovement = tRing.GetComponent<RingRotationMovement> ();
		Quaternion tRingTurn = tRing.rotation;
		float tMax = -100, tWingAngle = tWing.eulerAngles.z;
		// These steps are counted, not timed, so the totals checked below come from exactly 100
		// steps.
		for (int i = 0; i < 100; i++)
		{
			EngineHost.Step ();
			// The largest x the poles reach is recorded so that the turning point can be checked
			// after the loop.
			tMax = System.Math.Max (tMax, tPoles.position.x);
		}
		// Mathf.Repeat wraps the change in angle into the range 0 to 360; with 0 decimal places, 4
		// radians is 229.18 degrees and is compared as 229, which matches 100 steps of turning.
		Assert.Equal (4 * Mathf.Rad2Deg, Mathf.Repeat (tWing.eulerAngles.z - tWingAngle, 360), 0);
		Assert.True ((tRingTurn.eulerAngles - tRing.eulerAngles).magnitude > 10);
		// The poles peak a little above 7 and are below 6 by the end of the loop, so they moved
		// right and then came back.
		Assert.InRange (tMax, 7, 7.2f);
		Assert.True (tPoles.position.x < 6);
		// Precision 1 means that the poles' y angle must differ from 0 at one decimal place after
		// they have been moving.
		Assert.NotEqual (0, tPoles.eulerAngles.y, 1);
		tPoles.position = new Vector3 (-15.1f, -15, 110);
		Wait (0.2f);
		// Placed just past x -15, the poles are moving right again within 0.2 s, so the left edge
		// also reverses them.
		Assert.True (tPoles.position.x > -15);
		Send ("Poles", "ReSet");
		// ReSet brings the poles back to the rotation (270,0,0).
		Near (new Vector3 (270, 0, 0), tPoles.eulerAngles);

		tRing.position = new Vector3 (-2.9f, -15, 100);
		EngineHost.Step ();
		// At x -2.9 the ring's direction becomes left and at -5.1 it becomes right, so the ring
		// reverses somewhere between these two positions.
		Assert.Equal (RingRotationMovement.MovementType.left, tRingMovement.movementType);
		tRing.position = new Vector3 (-5.1f, -15, 100);
		EngineHost.Step ();
		Assert.Equal (RingRotationMovement.MovementType.right, tRingMovement.movementType);
		tRing.localPosition = new Vector3 (-4, 4.3f, 0);
		EngineHost.Step ();
		// A local y of 4.3 is brought back to 4 and -5.3 to -5 after one step, so the ring's
		// height is kept within the range -5 to 4.
		Assert.Equal (4, tRing.localPosition.y, 3);
		tRing.localPosition = new Vector3 (-4, -5.3f, 0);
		EngineHost.Step ();
		Assert.Equal (-5, tRing.localPosition.y, 3);
	}

	[Fact]
	public void BarGrowsAndShrinksAndTheMarkerPulses ()
	{
		Send ("Bar", "EntryAnimation");
		Wait (0.1f);
		// At 0.1 s the bar's y scale does not round to 57 at one decimal place, so the entry
		// animation is still running; at 0.35 s it has reached its final scale.
		Assert.NotEqual (57, Find ("Bar").transform.localScale.y, 1);
		Wait (0.25f);
		Near (new Vector3 (0.5f, 57, 0.5f), Find ("Bar").transform.localScale);
		// No object named Trial animation is present after the entry animation.
		Assert.Null (Find ("Trial animation"));
		Send ("Bar", "ExitAnimation");
		Wait (0.15f);
		Assert.NotNull (Find ("Bar"));
		Wait (0.1f);
		// After ExitAnimation the bar still exists at 0.15 s and is destroyed by 0.25 s.
		Assert.Null (Find ("Bar"));

		Transform tPulse = Find ("Pulse").transform;
		// The minimum starts at 1 and the maximum at 0, so the first scale read from the pulse
		// replaces each of them.
		float tMin = 1, tMax = 0;
		for (int i = 0; i < 100; i++)
		{
			EngineHost.Step ();
			tMin = System.Math.Min (tMin, tPulse.localScale.x);
			tMax = System.Math.Max (tMax, tPulse.localScale.x);
		}
		// Over 100 steps the pulse's x scale goes down to between 0.085 and 0.1 and up to between
		// 0.5 and 0.515.
		Assert.InRange (tMin, 0.085f, 0.1f);
		Assert.InRange (tMax, 0.5f, 0.515f);
	}

	[Fact]
	public void AutoDestructRemovesFadesAndTints ()
	{
		ParticleEffectManager.instance.GenerateParticle (ParticleEffectType.Goal, Vector3.zero);
		ParticleEffectManager.instance.GenerateParticle (ParticleEffectType.waveParticle, Vector3.zero);
		Wait (0.1f);
		// The stub's material getter makes one copy for each renderer and keeps it, so tGoal is
		// the same object that the later tint is written to.
		Material tGoal = Find ("GoalEffect(Clone)").GetComponent<Renderer> ().material;
		Assert.Equal (1, tGoal.color.a);
		// The wave effect starts at an alpha of 0.9 while the goal effect stays at 1.
		Assert.Equal (0.9f, Find ("WaveEffect(Clone)").GetComponent<Renderer> ().material.color.a, 3);
		Find ("GoalEffect(Clone)").GetComponent<AutoDestruct> ().SetColor (1, 0, 0, 0.5f);
		// SetColor writes to the _TintColor property, which is separate from the colour whose
		// alpha is read above.
		Assert.Equal (new Color (1, 0, 0, 0.5f), tGoal.GetColor ("_TintColor"));
		Wait (2.8f);
		// The effect has existed for 0.1 + 2.8 = 2.9 s here and is gone at 3.1 s, so it is
		// destroyed at about 3 s.
		Assert.NotNull (Find ("GoalEffect(Clone)"));
		Wait (0.2f);
		Assert.Null (Find ("GoalEffect(Clone)"));
	}

	[Fact]
	public void TrailsFollowThePointer ()
	{
		EngineHost.MouseDown (new Vector2 (400, 240));
		Wait (0.1f);
		// The swipe trail appears at the world point 10 units along the ray through the pointer.
		Near (RayPoint (400, 240), Find ("SwipeTrail(Clone)").transform.position);
		EngineHost.MouseMove (new Vector2 (600, 300));
		Wait (0.1f);
		Near (RayPoint (600, 300), Find ("SwipeTrail(Clone)").transform.position);
		// The mouse trail uses the raw screen coordinates, with z 0, as its position.
		Near (new Vector3 (600, 300, 0), Find ("MouseTrail").transform.position);
		EngineHost.MouseUp (new Vector2 (600, 300));
		Wait (0.1f);
		EngineHost.MouseMove (new Vector2 (100, 100));
		Wait (0.8f);
		Assert.NotNull (Find ("SwipeTrail(Clone)"));
		// After the release, moving the mouse no longer moves the mouse trail.
		Near (new Vector3 (600, 300, 0), Find ("MouseTrail").transform.position);
		Wait (0.2f);
		// The swipe trail is still there 0.9 s after the release and is gone at 1.1 s.
		Assert.Null (Find ("SwipeTrail(Clone)"));
	}

	[Fact]
	public void BannerQualityLevelAssetsAndChallengeText ()
	{
		EffectHandler tBanner = Get<EffectHandler> ("Banner");
		var tShown = new List<Texture> ();
		for (int i = 0; i < 45; i++)
		{
			EngineHost.Step ();
			// Only changes of texture are recorded; the empty-list test lets the first value,
			// null, be added before there is any last entry to compare with.
			if (tShown.Count == 0 || tShown[tShown.Count - 1] != tBanner._mSportsBanner.mainTexture)
				tShown.Add (tBanner._mSportsBanner.mainTexture);
		}
		// The banner starts with no texture and then alternates off, on, off, on within 45 steps.
		Assert.Equal (new[] { null, tBanner._OffTexture, tBanner._OnTexture, tBanner._OffTexture, tBanner._OnTexture }, tShown);

		QuqlityHandler tQuality = Get<QuqlityHandler> ("Quality");
		EngineHost.SetScreen (480, 320);
		tQuality.ChangeQuality ();
		// At 480 x 320 the second object in the list is inactive, and at 321 x 600 it is active,
		// so ChangeQuality depends on the screen size.
		Assert.False (tQuality._gActivateObject[1].activeInHierarchy);
		EngineHost.SetScreen (321, 600);
		tQuality.ChangeQuality ();
		Assert.True (tQuality._gActivateObject[1].activeInHierarchy);

		// The argument true is passed through SendMessage to SetAssetCleared.
		Send ("LevelAssets", "SetAssetCleared", true);
		Assert.True (Get<LevelAssetHandler> ("LevelAssets").IsAssetCleared ());

		Send ("Challenge", "SetText", "Hit the bar");
		Assert.Equal ("Hit the bar", Get<GUIText> ("Challenge").text);
	}

	[Fact]
	public void ImageLoaderLoadsAPictureFromAUrl ()
	{
		string tPath = Path.Combine (Path.GetTempPath (), "freekick-picture.png");
		// The PNG is made with the stub's encoder, and the stub's LoadImage reads the size back
		// from its header.
		File.WriteAllBytes (tPath, new Texture2D (4, 2).EncodeToPNG ());
		Send ("Picture", "LoadFromURL", new System.Uri (tPath).AbsoluteUri);
		// Polls in 0.02 s steps for up to 250 x 0.02 = 5 s and stops as soon as the texture has
		// been set.
		for (int i = 0; i < 250 && Get<GUITexture> ("Picture").texture == null; i++)
			Wait (0.02f);
		Assert.Equal (4, Get<GUITexture> ("Picture").texture.width);
	}

	[Fact]
	public void PopUpsOpenListHideAndStopInput ()
	{
		PopUpManager tPopUps = PopUpManager.instance;
		// These names are in the same order as the PopUpType values 0 to 9, because the loop casts
		// each index to that type.
		string[] tScreens = { "great", "good", "NotEnoughCoins", "Awesome", "3", "ScoreIncreaser", "MultiplierIncreaser", "TimeIncreaser", "LevelUp", "RoundUpPopUp" };
		for (int i = 0; i < tScreens.Length; i++)
		{
			tPopUps.CreatePopUp ((PopUpType)i);
			Assert.Equal (1, Count (tScreens[i] + "(Clone)"));
		}
		tPopUps.CreatePopUp (PopUpType.notenoughCoins);
		// Asking for NotEnoughCoins again while one is open does not make a duplicate.
		Assert.Equal (1, Count ("NotEnoughCoins(Clone)"));
		Object.Destroy (Find ("NotEnoughCoins(Clone)"));
		Wait (0.02f);
		tPopUps.CreatePopUp (PopUpType.notenoughCoins);
		// Once the open one has been destroyed, the same request makes a new one again.
		Assert.Equal (1, Count ("NotEnoughCoins(Clone)"));

		GameObject tGreat = Find ("great(Clone)"), tGood = Find ("good(Clone)"), tGone = Find ("3(Clone)");
		tPopUps.AddToList (tGreat);
		tPopUps.AddToList (tGood);
		tPopUps.AddToList (tGone);
		tPopUps.RemoveFromList (tGood);
		// RemoveFromList takes out only tGood, and the others keep their order.
		Assert.Equal (new[] { tGreat, tGone }, tPopUps.currentPopUps);
		Object.Destroy (tGone);
		Wait (0.02f);
		// HidePopUp runs while the destroyed tGone is still a popup that was added to the list.
		tPopUps.HidePopUp ();
		Assert.Equal (LayerMask.NameToLayer ("Hide"), tGreat.transform.Find ("Label").gameObject.layer);
		// tGood was removed from the list, so its label keeps layer 0 while tGreat's label moves
		// to the Hide layer.
		Assert.Equal (0, tGood.transform.Find ("Label").gameObject.layer);

		ScreenManager tMain = GameManager.instance.mainScreenManager, tShop = Get<ScreenManager> ("ShopScreens");
		tPopUps.EnableInput (false);
		Assert.False (tMain.IsInputEnabled () || tShop.IsInputEnabled ());
		tPopUps.EnableInput (true);
		// EnableInput switches input on both the main and the shop screen managers together.
		Assert.True (tMain.IsInputEnabled () && tShop.IsInputEnabled ());
	}
}
