/*
 * Runs one game session: the menus, pausing, scoring and a wave loop that spawns hazards and
 * bosses. Start resets state and shows the main menu. A welcome screen reached from NewGame,
 * MSportsPlay or a restart leads, through timed Invokes, to StartGame, which spawns the player
 * plane and starts the SpawnWaves coroutine. AddScore counts kills and triggers player weapon
 * upgrades, and GameOver removes bosses and shows the final score. DisplayPage activates one of
 * the main, welcome, score and game-over panels and records it in currentPage, which the back key
 * and MSportsPlay read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake and returned by GetInstance, which PlayerController uses to pause and
    /// resume the game.
    /// </summary>
    public static GameController instance = null;      

	public GameObject[] hazards;
	public Vector3 spawnValues;
	public int hazardCount;
	public float spawnWait;
	public float startWait;
	public float waveWait;
    
    public GameObject plane1;
    public GameObject plane2;
    public GameObject plane3;

    public GameObject bossPlane;

	public Text scoreText;

	public Image gameOverMenu;
	public Image existingUsernameMenu;
	public Image mainMenuCanvas;
	public Image briefWelcomeMenu;
	public GameObject recordPrefab;

    public Image waveStartLabel;
    public Image weaponUpgradedLabel;
    public Image warningLabel;
	
	public Image pauseMenu;

    public static bool firstLaunch = true;

    /// <summary>
    /// While true, score updates, PauseGame and ResumeGame are skipped, and the wave loop exits at
    /// its next check.
    /// </summary>
    bool gameOver;
	int score;
    bool paused;
    bool bossFight;

    /// <summary>
    /// Hazards reported to AddScore since Start; this count drives the weapon upgrades.
    /// </summary>
    int totalHazardDestroyed;

    /// <summary>
    /// Guard flags that let only one pause or resume transition start at a time, even though touch
    /// input calls PauseGame and ResumeGame every frame; SetInactivePauseMenu clears both when the
    /// resume fade ends.
    /// </summary>
    bool isResuming;
    bool isPausing;

    public int currentWaveNum;

    /// <summary>
    /// Pixels per world unit, taking the screen as 12 units across and 16 units up;
    /// PlayerController divides touch positions by these values.
    /// </summary>
    public static float screenToWorldRatioX;
    public static float screenToWorldRatioY;

    GameObject playerPlane;
    GameObject boss;

    private Menu.Type currentPage;

    /// <summary>
    /// Static, so it survives the scene reload in RestartGame; Start checks it to go straight to
    /// the welcome screen.
    /// </summary>
    static bool restartGame;

    public bool debug;
    public Text debugInfoBox;
    /// <summary>
    /// The last three debug messages, oldest first, kept by UpdateInfo.
    /// </summary>
    string[] previousMessages = new string[3];

    public static GameController GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Lowers the global volume by 0.5 per second, so from full volume it takes two seconds, then
    /// pauses all audio. It uses scaled delta time, so it stalls while Time.timeScale is 0.
    /// </summary>
    public IEnumerator FadeOutSound()
    {
        Debug.Log("Fade out sound started");
        while (AudioListener.volume > 0)
        {
            // Each fade stops the other by name on every frame, so the newer fade wins; stopping
            // by name only reaches coroutines that were started by name, as these are.
            StopCoroutine("FadeInSound");
            float newValue = AudioListener.volume - 0.5f * Time.deltaTime;
            AudioListener.volume = (newValue < 0) ? 0 : newValue;
            yield return null;
        }
        AudioListener.pause = true;
        Debug.Log("Fade out sound stopped");
    }

    /// <summary>
    /// Mirrors FadeOutSound: each frame it unpauses audio and raises the volume by 0.5 per second,
    /// capped at 1.
    /// </summary>
    public IEnumerator FadeInSound()
    {
        Debug.Log("Fade in sound started");
        while (AudioListener.volume < 1)
        {
            AudioListener.pause = false;
            StopCoroutine("FadeOutSound");
            float newValue = AudioListener.volume + 0.5f * Time.deltaTime;
            AudioListener.volume = (newValue > 1) ? 1 : newValue;
            yield return null;
        }
        Debug.Log("Fade in sound stopped");
    }

    public void MSportsReady()
    {
        Debug.Log("MSportsReady");       
    }

    /// <summary>
    /// Removes the player plane, whose Update would otherwise keep firing, and then ends the game.
    /// </summary>
    public void MSportsPostScore()
    {
        Debug.Log("MSportsPostScore");
        Destroy(playerPlane);
        GameOver();
    }

    /// <summary>
    /// After a game over this reloads the scene; on the main menu it opens the welcome screen; on
    /// any other page it does nothing.
    /// </summary>
    public void MSportsPlay()
    {
        Debug.Log("MSportsPlay");
        if (gameOver == true)
        {
            Debug.Log("MSportsPlay: RestartGame");
            RestartGame();
        }
        else if (currentPage == Menu.Type.MAIN)
        {
            Debug.Log("MSportsPlay: DisplayBriefWelcomeText");
            DisplayBriefWelcomeText();
        }
    }

    /// <summary>
    /// Fades sound out while shown and back in when hidden, stopping the opposite fade first.
    /// </summary>
    public void MSportsShown()
    {
        StopCoroutine("FadeInSound");
        StartCoroutine("FadeOutSound");
    }

    public void MSportsHidden()
    {
        StopCoroutine("FadeOutSound");
        StartCoroutine("FadeInSound");
    }

    public void MSportsError(string message)
    {
        Debug.Log("MSportsError: " + message);
    }


	void Awake ()
	{
        // The first controller registers itself; any later controller in the scene destroys its
        // own object.
        if (instance == null)
        {
            instance = this;
        }
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
        }

        // Every Awake resets the plane that SpawnPlayerPlane instantiates to plane1.
        Utils.chosenPlane = plane1;
        if (firstLaunch == true)
        {            
            firstLaunch = false;            
        }

        if (debug)
        {
            Debug.Log("Screen size is " + Screen.width + " by "  + Screen.height);
        }
	}
	
	void Start ()
	{
        InitVariables();
        InitUiElements();

        // Replaces the main menu that InitUiElements just showed with the welcome screen, so a
        // restart starts play without waiting at the menu.
        if (restartGame == true)
        {
            DisplayBriefWelcomeText();
            gameOver = false;
        }
    }

    private void Update ()
    {
        // Escape acts as a back button, and OnBackPressed quits only from the main menu.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackPressed();
        }

        // P toggles pause directly, without showing the pause menu.
        if (Input.GetKeyDown(KeyCode.P))
        {
            TogglePause();
        }
        // OnApplicationPause sets this flag, and it is cleared on the next frame.
        if(paused == true)
        {
            paused = false;           
        }        
    }

    private void InitVariables()
    {		
		gameOver = false;
		score = 0;
		UpdateScore();

        // Example: a 1080 by 1920 screen gives 90 pixels per unit in x and 120 in y.
        screenToWorldRatioX = Screen.width / 12f;
        screenToWorldRatioY = Screen.height / 16f;

        // Waves are numbered from 1. SpawnWaves uses the number to pick boss waves, and
        // ScaleBossDifficultyAccordingToWave uses it to size bosses.
        currentWaveNum = 1;

        totalHazardDestroyed = 0;

        isResuming = false;
        isPausing = false;
	}

    private void InitUiElements()
    {        
        // The debug text box is shown only when debug is set.
        debugInfoBox.gameObject.SetActive(debug);

        DisplayMainMenu();
    }

    private void IncreaseNumEnemies()
    {
        // Grows by five per wave: starting from 10, wave 2 spawns 15 hazards and wave 3 spawns 20.
        hazardCount = hazardCount + 5;
    }

    private void DecreaseSpawnInterval()
    {
        // Example: 0.75 becomes 0.55, then 0.35, then 0.15, which is clamped to the 0.2 floor. The
        // 0.75 ceiling also lowers a larger starting value after the first wave: 1.0 minus 0.2
        // gives 0.8, clamped to 0.75.
        spawnWait -= 0.2f;
        spawnWait = Mathf.Clamp(spawnWait, 0.2f, 0.75f);
    }

    private void IncreaseDifficulty()
    {
        IncreaseNumEnemies();
        DecreaseSpawnInterval();
    }
		
	/// <summary>
	/// gameOver is checked once per wave, before anything spawns, so hazards of a wave already
	/// under way still spawn. Each wave runs in order: an optional boss, the wave title,
	/// hazardCount hazards spaced by spawnWait, a waveWait pause, then the next wave number and a
	/// difficulty increase.
	/// </summary>
	IEnumerator SpawnWaves ()
	{
		yield return new WaitForSeconds (startWait);

        while (true){

            if (gameOver == true)
            {
                break;
            }

            // Even waves bring a boss. Up to wave 14 it follows a 1.4 s warning, which the 3 s
            // wait covers; from wave 16 on it appears at once.
            if (currentWaveNum % 2 == 0)
            {
                if (currentWaveNum < 15)
                {
                    DisplayWarningTextAndSpawnBoss();
                    yield return new WaitForSeconds(3);
                }
                else
                {
                    SpawnBoss();
                    yield return new WaitForSeconds(1);
                }                
            }
                          
            // Above wave 20 every wave adds a boss, so even waves from 22 on get two.
            if (currentWaveNum > 20)
            {
                SpawnBoss();
                yield return new WaitForSeconds(1);
            }
            
            DisplayBriefWaveStartText();

            yield return new WaitForSeconds(1);

            for (int i = 0; i < hazardCount; i++)
            {
                // The int overload of Random.Range excludes the upper bound, so any index from 0
                // to Length - 1 can be picked. x is spread between minus and plus spawnValues.x,
                // while y and z stay fixed.
                GameObject hazard = hazards[Random.Range(0, hazards.Length)];
                Vector3 spawnPosition = new Vector3(Random.Range(-spawnValues.x, spawnValues.x), spawnValues.y, spawnValues.z);
                Quaternion spawnRotation = Quaternion.identity;

                Instantiate(hazard, spawnPosition, spawnRotation);

                yield return new WaitForSeconds(spawnWait);
            }
            yield return new WaitForSeconds(waveWait);

            currentWaveNum += 1;

            // x % 1 is 0 for every integer, so difficulty rises after each wave.
            if (currentWaveNum % 1 == 0)
            {
                Debug.Log("Increase Difficulty!");
                IncreaseDifficulty();
            }
        }
    }
	
	/// <summary>
	/// Counts each hazard reported while the game runs; the 100th and 400th trigger the player's
	/// two weapon upgrades, to levels 2 and 3. After gameOver, calls change neither the count nor
	/// the score.
	/// </summary>
	public void AddScore (int newScoreValue)
	{
        if (gameOver == false)
        {
            totalHazardDestroyed += 1;

            if (totalHazardDestroyed == 100 || totalHazardDestroyed == 400)
            {
                playerPlane.GetComponent<PlayerController>().IncreaseWeaponLevel();
                DisplayWeaponUpgradedText();
            }
            score += newScoreValue;
            UpdateScore();
        }
		
	}

	void UpdateScore ()
	{
	    scoreText.text = "Score: " + score;
	}

	/// <summary>
	/// Flips the audio pause and switches time between stopped and normal; any time scale other
	/// than 1 becomes 1.
	/// </summary>
	public void TogglePause()
	{
		AudioListener.pause = !AudioListener.pause;

		Time.timeScale = (Time.timeScale == 1) ? 0 : 1;
	}

    /// <summary>
    /// Called every frame by PlayerController while no single touch is down; the time-scale check
    /// turns every call after the first into a no-op.
    /// </summary>
    public void PauseGame()
    {
        if(gameOver == false
            && isPausing == false
            && Time.timeScale > 0)
        {
            Debug.Log("Pausing game");

            isPausing = true;
            DisplayPauseMenu();
            Time.timeScale = 0;
        }
    }

    /// <summary>
    /// Called every frame while one touch is down. It acts only when time is stopped, and
    /// isResuming blocks repeats until SetInactivePauseMenu runs after the 0.1 s fade.
    /// </summary>
    public void ResumeGame()
    {
        if(gameOver == false
            && isResuming == false
            && Time.timeScale < 1)
        {
            Debug.Log("Resuming game");

            isResuming = true;
            HidePauseMenu();            
        }
    }

    /// <summary>
    /// Invoked 1.4 s after DisplayWarningTextAndSpawnBoss, and the boss appears only here.
    /// </summary>
    public void HideWarningText()
    {
        warningLabel.gameObject.SetActive(false);
        SpawnBoss();
    }

    public void DisplayWarningTextAndSpawnBoss()
    {
        warningLabel.gameObject.SetActive(true);
        Invoke("HideWarningText", 1.4f);
    }

    public void HideWeaponUpgradedText()
    {
        weaponUpgradedLabel.gameObject.SetActive(false);
    }

    public void DisplayWeaponUpgradedText()
    {        
        weaponUpgradedLabel.gameObject.SetActive(true);
        Invoke("HideWeaponUpgradedText", 2.5f);        
    }

    public void HideBriefWaveStartText()
    {
        // The fade lasts defaultAnimationDuration, and the label is deactivated after the same
        // delay so the fade can finish first.
        Utils.FadeOut(waveStartLabel.gameObject);
        Invoke("SetInactiveBriefWaveStartText", Utils.defaultAnimationDuration);
    }

    public void SetInactiveBriefWaveStartText()
    {
        waveStartLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// "Wave N" fades in over 0.2 s, starts hiding 1 s after display, and is deactivated once the
    /// defaultAnimationDuration fade-out ends.
    /// </summary>
    public void DisplayBriefWaveStartText()
    {
        waveStartLabel.gameObject.SetActive(true);
        // Needs a child named Text under the label.
        waveStartLabel.transform.Find("Text").GetComponent<Text>().text = "Wave " + currentWaveNum;
        Utils.FadeIn(waveStartLabel.gameObject);
        Invoke("HideBriefWaveStartText", 1f);
    }

    public void HideBriefWelcomeTextAndStartGame()
    {
        Utils.FadeOut(briefWelcomeMenu.gameObject);
        Invoke("SetInactiveBriefWelcomeText", Utils.defaultAnimationDuration);        
    }

    public void SetInactiveBriefWelcomeText()
    {
        briefWelcomeMenu.gameObject.SetActive(false);        
        // The game starts only here, at the end of the welcome fade, about two seconds after
        // DisplayBriefWelcomeText.
        StartGame();
    }
    public void DisplayBriefWelcomeText()
    {
        DisplayPage(Menu.Type.BRIEF_WELCOME);

        Text text = briefWelcomeMenu.GetComponentInChildren<Text>();

        StopCoroutine("FadeOutSound");
        StartCoroutine("FadeInSound");

        text.text = "Get Ready!";        
        Invoke("HideBriefWelcomeTextAndStartGame", 1f);        
    }

    /// <summary>
    /// Ends a resume: the menu is hidden and both guard flags are cleared, which allows the next
    /// pause.
    /// </summary>
    public void SetInactivePauseMenu()
    {
        pauseMenu.gameObject.SetActive(false);
        isResuming = false;
        isPausing = false;
    }

    public void HidePauseMenu()
    {
        Utils.FadeOut(pauseMenu.gameObject, 0.1f);
        // Time is restored before the Invoke because Invoke counts scaled time and would not fire
        // at time scale 0; the fade itself ignores time scale.
        Time.timeScale = 1;
        Invoke("SetInactivePauseMenu", 0.1f);
    }

    public void DisplayPauseMenu()
    {

        // Hints appear only from wave 3 on; a random one replaces the first Text under the menu,
        // and the Swipe child is hidden.
        pauseMenu.gameObject.SetActive(true);                
        if (currentWaveNum > 2)
        {
            Text hintText = pauseMenu.GetComponentInChildren<Image>().GetComponentInChildren<Text>();
            hintText.text = Utils.GetAvailableHints()[Random.Range(0, Utils.GetAvailableHints().Length)];
            Transform swipeImage = pauseMenu.transform.Find("Swipe");
            if (swipeImage != null)
            {
                swipeImage.gameObject.SetActive(false);
            }            
        }
        Utils.FadeIn(pauseMenu.gameObject, 0.1f);        
        isPausing = false;
        isResuming = false;
    }

    public void Continue() {
		DisplayMainMenu();
	}
	
	/// <summary>
	/// Reloading the scene rebuilds every object, and only static fields such as restartGame carry
	/// over.
	/// </summary>
	public void RestartGame ()
	{
        restartGame = true;
        SceneManager.LoadScene("Main");   
	}

	public void NewGame ()
	{
		DisplayBriefWelcomeText();
	}
    
    public void Quit ()
    {
    	Application.Quit();
    }

	public void StartGame ()
	{        
		DisplayPage(Menu.Type.IN_GAME);
		SpawnPlayerPlane();
        // SpawnWaves is started by reference, so it cannot be stopped by name; it ends on its own
        // once gameOver is set.
        StartCoroutine(SpawnWaves());
	}

    private void SpawnPlayerPlane()
    {
        playerPlane = Instantiate(Utils.chosenPlane, Vector3.zero, Quaternion.identity);
    }

    public void SpawnBoss()
    {
        boss = Instantiate(bossPlane);
        Vector3 pos = boss.transform.position;
        // The int overload excludes the upper bound, so x is a whole number from -5 to 4.
        pos.x = Random.Range(-5, 5);
        boss.transform.position = pos;
        ScaleBossDifficultyAccordingToWave();
    }

    /// <summary>
    /// Waves 1 to 7 keep the prefab's values. Waves 8 to 15 pass 70 and upgrade 1. Above 15 the
    /// value grows by 10 per wave, with upgrade 2: wave 16 gives 16 * 10 - 30 = 130, and wave 20
    /// gives 170.
    /// </summary>
    private void ScaleBossDifficultyAccordingToWave()
    {
        BossController bc = boss.GetComponent<BossController>();
        if (currentWaveNum > 15)
        {
            bc.SetHP((currentWaveNum * 10) - 30);
            bc.BossUpgrade(2);
        }
        else if (currentWaveNum > 7)
        {
            bc.SetHP(70);
            bc.BossUpgrade(1);
        }

    }

    public void ToggleBossFight()
    {
        bossFight = !bossFight;        
    }
	

	public void GameOver ()
	{
        // A boss warning still pending spawns no boss after the game ends.
        CancelInvoke("HideWarningText");
        warningLabel.gameObject.SetActive(false);
        // Bosses already in play are removed through DestroySelf; objects tagged Boss that have no
        // BossController are left alone.
        GameObject[] bosses = GameObject.FindGameObjectsWithTag("Boss");
        foreach (GameObject bossPlane in bosses)
        {
            if (bossPlane.GetComponent<BossController>() !=null)
            {
                bossPlane.GetComponent<BossController>().DestroySelf();
            }        
        }

        // ResumeGame must run before gameOver is set, because its guard skips once the game is
        // over. It restores time so the 1 s Invoke below can fire.
        ResumeGame();
		DisplayPage(Menu.Type.GAME_OVER);						
        Text text = gameOverMenu.GetComponentInChildren<Text>();
        text.text = "Final Score: " + score;
		gameOver = true;		
		Invoke("ShowPostScoreDialog", 1f);
	}

    public void RestartGameAfterGameOver()
    {
         RestartGame();
    }

    /// <summary>
    /// Writes the final score to the debug box.
    /// </summary>
    public void ShowPostScoreDialog()
    {
            UpdateInfo("SubmitRoundScore: " + score);
    }
	

	public void DisplayMainMenu ()
	{
        DisplayPage(Menu.Type.MAIN);
	}

    /// <summary>
    /// Hides the four pages and the pause menu; the wave, warning and upgrade labels keep their own
    /// state.
    /// </summary>
    private void HideAllUiMenu()
    {
        scoreText.gameObject.SetActive(false);
        gameOverMenu.gameObject.SetActive(false);
        mainMenuCanvas.gameObject.SetActive(false);
        briefWelcomeMenu.gameObject.SetActive(false);
        pauseMenu.gameObject.SetActive(false);
    }
    private void DisplayPage(Menu.Type pageType)
    {
        HideAllUiMenu();

        switch (pageType)
        {
            case Menu.Type.MAIN:
                mainMenuCanvas.gameObject.SetActive(true);
                break;
            case Menu.Type.IN_GAME:
                scoreText.gameObject.SetActive(true);
                break;
            case Menu.Type.BRIEF_WELCOME:
                briefWelcomeMenu.gameObject.SetActive(true);
                break;
            case Menu.Type.GAME_OVER:
                gameOverMenu.gameObject.SetActive(true);
                break;
            default:
                break;
        }
        currentPage = pageType;
    }

    /// <summary>
    /// Back is ignored on every page except the main menu.
    /// </summary>
    void OnBackPressed()
    {
        switch(currentPage)
        {
            case Menu.Type.MAIN:
                Application.Quit();
                break;
            default:
                break;
        }    
    }

    private void OnApplicationPause()
    {
   
        if(paused == false)
        {
            paused = true;

        }
    }
    private void OnApplicationQuit()
    {        
        Debug.Log("Quitting Game.");
        Debug.Log("Player logged out and application quit");
    }


    /// <summary>
    /// Shifts the three slots left, builds the text from the non-null older entries, and adds the
    /// new message last. Example: after A, B, C and D the slots hold B, C and D, and the box shows
    /// them on three lines.
    /// </summary>
    public void UpdateInfo(string message)
    {
        string text = string.Empty;
        for (int i = 1; i < previousMessages.Length; i++)
        {

            previousMessages[i - 1] = previousMessages[i];
            if (previousMessages[i] != null)
            {
                text += previousMessages[i] + "\n";
            }
        }
        previousMessages[previousMessages.Length - 1] = message;
        text += message;
        debugInfoBox.text = text;
        Debug.Log(debugInfoBox.text);

    }


}
