/*
 * Checks how the menus react to the scene mode, the ad and overlay messages, the Escape dialog and
 * sub-screen picks. It works through static flags on MSportsConstants and NativeAds, the lines in
 * EngineHost.Logged and messages sent with SendMessage. Each test sets the static flags it depends
 * on before it loads a scene and does not rely on the values an earlier test left. The tests are
 * split into classes by topic, and all of them get the fresh engine of EngineTest.
 */
using UnityEngine;
using Xunit;

public class MenuSceneModeTests : EngineTest
{
	[Fact]
	public void MSportsModeHidesBannerCountsTheLoadAndResetsScores ()
	{
		NativeAds.BannerHidden = false;
		// The counter is cleared so that the increment after loading can be seen.
		MSportsConstants._MSportsMenuLoadCount = 0;
		Load ("FreeKick");
		Assert.True (NativeAds.BannerHidden);
		ScoreManager.instance.currentScore = 7;
		Wait (0.5f);
		// A score set after the load has been put back to 0 within half a second.
		Assert.Equal (0, ScoreManager.instance.currentScore);
		Assert.Equal (0, MSportsConstants._MSportsMenuLoadCount);
		Wait (0.6f);
		// The load count is still 0 at 0.5 s and has become 1 by 1.1 s, so it is incremented after
		// a delay.
		Assert.Equal (1, MSportsConstants._MSportsMenuLoadCount);
		Load ("StartScene");
		// Loading StartScene sets the count back to 0.
		Assert.Equal (0, MSportsConstants._MSportsMenuLoadCount);
	}

	[Fact]
	public void AdsInitialiseOnceAcrossLoadsAndDeInitialiseWithAdsOff ()
	{
		MSportsConstants._AdsLoaded = false;
		Load ("FreeKick");
		Load ("FreeKick");
		// Two loads give a single initialise log, so a second load does not initialise the ads
		// again.
		Assert.Single (EngineHost.Logged, l => l.Contains ("Unity Initialize"));
		Assert.True (NativeAds.Initialized);
		Load ("StartScene");
		Assert.True (Logged ("Unity DiInitialize"));
		Assert.False (NativeAds.Initialized);
	}

	[Fact]
	public void AdsAreNotInitialisedFromSceneZero ()
	{
		// Resetting again drops the scenes that the base constructor registered, so AdsAtZero is
		// the first scene registered.
		EngineHost.Reset ();
		EngineHost.RegisterScene ("AdsAtZero", () => Scenes.AddGameSceneHandlerAndMSports (GameSceneHandler.eGameStates.NormalMode, true));
		MSportsConstants._AdsLoaded = false;
		Load ("AdsAtZero");
		Assert.False (Logged ("Unity Initialize"));
		// Loading from this scene neither logs an initialise nor sets the loaded flag.
		Assert.False (MSportsConstants._AdsLoaded);
	}
}

public class MenuMSportsOverlayTests : EngineTest
{
	[Fact]
	public void FirstMSportsSceneInitsAndShowsUntilAnErrorClearsTheFlag ()
	{
		MSportsConstants._GUILoad = false;
		Load ("FreeKick");
		Wait (0.1f);
		Assert.True (Logged ("MSportsUnity: Init"));
		Assert.True (Logged ("MSportsUnity: Show"));
		// The log is cleared so that the check after the second load cannot match the Show logged
		// by the first load.
		EngineHost.Logged.Clear ();
		Load ("FreeKick");
		Wait (0.1f);
		Assert.False (Logged ("MSportsUnity: Show"));
		Send ("MSportsHandler", "MSportsError", "failed");
		Wait (0.1f);
		// An error message loads scene index 1, and the overlay is shown again after that.
		Assert.Equal (1, Application.loadedLevel);
		Assert.True (Logged ("MSportsUnity: Show"));
	}

	[Fact]
	public void ShownMutesAndDisablesPlayHiddenRestoresVolumePlayEnables ()
	{
		Load ("StartScene");
		Wait (0.1f);
		MainScreenGUIItemsManager tMenu = Find ("MainMenu(Clone)").GetComponent<MainScreenGUIItemsManager> ();
		AudioSource tAudio = Camera.main.GetComponent<AudioSource> ();
		Send ("MSportsHandler", "MSportsShown");
		// Shown sets the camera's audio volume to 0 and disables the play button; Hidden sets the
		// volume back to 1, and Play enables the button again.
		Assert.Equal (0f, tAudio.volume);
		Assert.False (tMenu._PlayButton.enabled);
		Send ("MSportsHandler", "MSportsHidden");
		Assert.Equal (1f, tAudio.volume);
		Send ("MSportsHandler", "MSportsPlay");
		Assert.True (tMenu._PlayButton.enabled);
	}

	[Fact]
	public void PostScoreOpensGameOverWherePlayEnablesReplayThenReloadsAfterFourSeconds ()
	{
		Load ("FreeKick");
		Wait (1.1f);
		Send ("MSportsHandler", "MSportsPostScore");
		Wait (0.1f);
		TimeAttackOverGUIItemsManager tOver = Find ("TimeAttackGameOver(Clone)").GetComponent<TimeAttackOverGUIItemsManager> ();
		// The button is disabled by hand first so that the check below shows Play enabling it.
		tOver._PlayButton.enabled = false;
		Send ("MSportsHandler", "MSportsPlay");
		Assert.True (tOver._PlayButton.enabled);
		Send ("MSportsHandler", "MSportsShown");
		Assert.False (tOver._PlayButton.enabled);
		Send ("MSportsHandler", "MSportsHidden");
		Assert.True (tOver._PlayButton.enabled);
		// Play is sent again after 4 s, and the game-over screen is then gone while the
		// MSportsHandler object still exists.
		Wait (4f);
		Send ("MSportsHandler", "MSportsPlay");
		Wait (0.1f);
		Assert.Null (Find ("TimeAttackGameOver(Clone)"));
		Assert.NotNull (Find ("MSportsHandler"));
	}
}

public class MenuQuitDialogTests : EngineTest
{
	static GUIItemButton Button (string pPath)
	{
		return Find (pPath).GetComponent<GUIItemButton> ();
	}

	/// <summary>
	/// Each press is followed by 0.1 s so that the dialog has been created or closed before the
	/// next check.
	/// </summary>
	static void Escape ()
	{
		EngineHost.PressKey (KeyCode.Escape);
		Wait (0.1f);
	}

	[Fact]
	public void EscapeOpensTheDialogAndNoClosesItWhileMSportsIsLoaded ()
	{
		Load ("FreeKick");
		Wait (0.1f);
		Send ("GameManager", "LoadScreen", "MainMenu");
		Wait (0.1f);
		GameObject tClock = Find ("ClockBtn");
		Escape ();
		Assert.NotNull (Find ("AreuSure(Clone)"));
		// While the dialog is open, the back button is disabled and the clock button is hidden; No
		// brings both back.
		Assert.False (Button ("MainMenu(Clone)/BackToModes").enabled);
		Assert.False (tClock.activeInHierarchy);
		Send ("No", "OnMouseUpAsButton");
		Wait (0.1f);
		Assert.Null (Find ("AreuSure(Clone)"));
		Assert.True (Button ("MainMenu(Clone)/BackToModes").enabled);
		Assert.True (tClock.activeInHierarchy);
		Escape ();
		// After the dialog is closed with No, Escape opens it again.
		Assert.NotNull (Find ("AreuSure(Clone)"));
	}

	[Fact]
	public void EscapeClosesTheDialogAndClockStaysWithoutMSports ()
	{
		Load ("StartScene");
		Wait (0.1f);
		Escape ();
		// In StartScene the clock button stays active while the dialog is open.
		Assert.True (Find ("ClockBtn").activeInHierarchy);
		Escape ();
		// A second Escape closes the dialog, enables the back button again and sets the
		// back-button state to None.
		Assert.Null (Find ("AreuSure(Clone)"));
		Assert.True (Button ("MainMenu(Clone)/BackToModes").enabled);
		Assert.Equal (MainScreenGUIItemsManager.eBackButtonStates.None, Find ("MainMenu(Clone)").GetComponent<MainScreenGUIItemsManager> ()._eBackButtonStates);
	}

	[Fact]
	public void YesDeInitsAndLoadsStartScene ()
	{
		Load ("StartScene");
		Wait (0.1f);
		Escape ();
		EngineHost.Logged.Clear ();
		// The flag is set by hand so that the check below can see Yes clear it.
		MSportsConstants._GUILoad = true;
		Send ("Yes", "OnMouseUpAsButton");
		// The DeInit log and the cleared flag are checked without any wait, so they happen during
		// the click itself.
		Assert.True (Logged ("MSportsUnity: DeInit"));
		Assert.False (MSportsConstants._GUILoad);
		Wait (0.1f);
		Assert.True (Logged ("Script is loaded"));
		Assert.Null (Find ("AreuSure(Clone)"));
		// After 0.1 s scene 0 is loaded and the dialog is gone.
		Assert.Equal (0, Application.loadedLevel);
	}
}

public class MenuBlankScreenTests : EngineTest
{
	[Fact]
	public void BlankScreenLogsEachPickEvenWhileSettling ()
	{
		Load ("StartScene");
		Send ("BlankScreen", "OnSubScreenSelectedEvent", new GameObject ("First").AddComponent<GUIItem> ());
		Wait (0.1f);
		// The second pick follows only 0.1 s after the first.
		Send ("BlankScreen", "OnSubScreenSelectedEvent", new GameObject ("Second").AddComponent<GUIItem> ());
		// Each pick logs the item's name directly followed by here, with no space in between.
		Assert.True (Logged ("Firsthere"));
		Assert.True (Logged ("Secondhere"));
	}
}
