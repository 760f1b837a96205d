/*
 * Runs the gameplay scene as a per-frame state machine keyed on MainVars.exitGameCode. On its
 * first frame Update either resumes a saved game or loads a level. On each later frame it either
 * counts down timeCounter while fading music, or dispatches on the code to run the opening camera
 * tour, open windows, restart, save or exit. UI buttons call the public game* methods, which close
 * windows, change shared MainVars fields and pick the next code, while buttonClicked stops a
 * second tap from acting before the state machine moves on. While the code is 99, processGame
 * counts down level time and runs at most one board effect per frame on the row-major
 * MainVars.sceneBuffer and its MainVars.objectBuffer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

public class SceneControl : MonoBehaviour
{
    /// <summary>
    /// Inspector switch that, together with MainVars.collectRows, decides whether processGame runs
    /// rowsCheck; setting it false skips the row check and lets the later effects in the chain run.
    /// </summary>
    public bool collectRows = true;

    /// <summary>
    /// Prefab handed to changeObject when rowsCheck or ballTransform turns board objects into
    /// stars.
    /// </summary>
    public GameObject starObject;
    /// <summary>
    /// Prefab handed to changeObject when enemyKill turns a function-11 object into a donut.
    /// </summary>
    public GameObject donutObject;

    /// <summary>
    /// Shows the donut cost of continuing, as the count followed by "x", e.g. "6x"; it is rewritten
    /// wherever donutsNeeded may have changed.
    /// </summary>
    public Text donutsText;

    /// <summary>
    /// Moved onto the matched cell and triggered with "Power" each time rowsCheck converts a row.
    /// </summary>
    public Transform electricObject;

    public HeaderData header;

    public GameObject pauseButton;
    public GameObject packageCell;
    public GameObject packageButton;

    /// <summary>
    /// Every window here except wndTip is closed by closeWindows, so opening one after that call
    /// leaves it as the only open window.
    /// </summary>
    public WindowControl wndGameOver;
    public WindowControl wndPurchase;
    public WindowControl wndPause;
    public WindowControl wndLives;
    public WindowControl wndDaily;
    public WindowControl wndWeek;
    public SlotWindowControl wndSlot;
    public WindowLevelControl wndLevel;
    public GadgetWindowControl wndGadget;
    public WindowControl wndStars;
    public TipWindowControl wndTip;
    /// <summary>
    /// Countdown and price text for the lives offer, refreshed about once a second while
    /// exitGameCode is 3.
    /// </summary>
    public Text wndLivesTimer;
    public Text wndLivesPrice;

    /// <summary>
    /// Its productId is set from Rewards.getMarketID on each exitGameCode 3 pass, so the purchase
    /// button always targets the current offer.
    /// </summary>
    public IAPButton wndLivesProduct;

    /// <summary>
    /// Driven only through the "FadeIn" and "FadeOut" triggers; isFaded records which of the two
    /// was sent last.
    /// </summary>
    public Animator fadeAnimation;

    public AudioSource sndBouble;
    public AudioSource sndMusic;
    public AudioSource sndLevel;
    public AudioSource sndElectric;

    /// <summary>
    /// Filled by setLanguage by fixed position (0 to 31), so the inspector order of these Text
    /// objects must match the indices used there.
    /// </summary>
    public Text[] languageText;

    /// <summary>
    /// Seconds played since levelTime was last decreased; processGame moves it into levelTime in
    /// steps of one second or more.
    /// </summary>
    float gameTime;

    /// <summary>
    /// True only until the first Update that runs after MainVars is initialized, which does the
    /// one-time scene setup.
    /// </summary>
    bool isInit = true;
    /// <summary>
    /// True while the screen is faded out; it starts true because the scene opens dark, and case 0
    /// fades in only once because it clears the flag.
    /// </summary>
    bool isFaded = true;

    /// <summary>
    /// Delay in seconds; while positive, Update only counts it down and fades music, so setting it
    /// pauses the state machine for that long before the current exitGameCode is handled.
    /// </summary>
    float timeCounter;
    /// <summary>
    /// The camera zoom runs from startCameraSize to endCameraSize during a tour segment; loadScene
    /// takes the start from the level data and the end from the scene's own camera.
    /// </summary>
    float startCameraSize, endCameraSize;
    Vector2 startCameraPos, endCameraPos;
    /// <summary>
    /// Progress through the current camera segment, from 0 to 1, used as the interpolation factor
    /// for position and zoom.
    /// </summary>
    float cameraTrack;

    /// <summary>
    /// Guard against double taps: every handler does nothing while it is set, and it is cleared
    /// again when a window that expects another tap opens or when case 99 runs.
    /// </summary>
    bool buttonClicked;
    /// <summary>
    /// Set when the pause or stars window opens during play and cleared on every case 99 frame, so
    /// gamePurchaseFail can tell whether to return to the pause window.
    /// </summary>
    bool isPaused;

    /// <summary>
    /// Cooldown in seconds after a board effect; while it is above zero processGame runs no further
    /// effect, so each change has time to show before the next one.
    /// </summary>
    float explosionCount;

    /// <summary>
    /// Set only on a fresh level load, so the first fade-in of that load costs one life and a
    /// resumed game costs none.
    /// </summary>
    bool takeLive;

    AsyncOperation async;

    Animator electricAnim;

    Button pauseButtonUI;
    Button packageButtonUI;

    /// <summary>
    /// Current fade level of the music from 0 to 1; setMusic moves it toward musicVolumeTarget and
    /// multiplies it by the player's music setting.
    /// </summary>
    float musicVolume;
    int musicVolumeTarget;

    float levelVolume;
    float levelVolumeTarget;

    /// <summary>
    /// Camera tour for the level opening: each entry pans from one board point to another, and
    /// every entry but the last opens its tip text on arrival.
    /// </summary>
    List<TipData> tipList = new List<TipData>();

    GameObject playerObject;

    /// <summary>
    /// Passed to MainVars.dataSave when the player saves and exits; it is set after any step that
    /// changed lives or donuts.
    /// </summary>
    bool cloudSave;

    int tipIndex;
    bool tipOpen;
    /// <summary>
    /// Whether the opening tour should stop at each tip; it is on only when tips are enabled and
    /// the player is at MainVars.gameLevel.
    /// </summary>
    bool showTips;

    /// <summary>
    /// Runs before the first Update and resets settings that a previous scene may have changed.
    /// </summary>
    public void Start()
    {
        // Restores normal time in case the scene was entered while time was scaled down.
        Time.timeScale = 1f;
        Application.targetFrameRate = 30;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Drives the whole scene each frame; the three branches are one-time setup, a timed wait, and
    /// dispatch on MainVars.exitGameCode.
    /// </summary>
    public void Update()
    {
        // Without initialized shared data nothing here can run, so the main menu scene is loaded
        // instead.
        if (MainVars.Initialized == false)
        {
            SceneManager.LoadScene("MainMenu");
            return;
        }

        if (isInit == true)
        {
            bool resumeGame = false;

            isInit = false;

            // Reloads saved player data before anything reads lives, donuts or settings.
            MainVars.dataLoad();

            setLanguage();

            explosionCount = 0;

            pauseButtonUI = pauseButton.GetComponent<Button>();
            packageButtonUI = packageButton.GetComponent<Button>();
            electricAnim = electricObject.GetComponent<Animator>();

            pauseButtonUI.interactable = false;
            packageButtonUI.interactable = false;

            // Board effects stay off until startGame or resumeGame clears gameStopped.
            MainVars.gameStopped = true;
            MainVars.dataCheck = false;

            donutsText.text = MainVars.donutsNeeded.ToString("0") + "x";
            // -1 is the colorScheme value for a fresh load; resumeLastGame overwrites it with the
            // saved scheme.
            MainVars.colorScheme = -1;

            if (sndBouble != null)
            {
                // Scales the inspector volume once by the player's effects setting; running this
                // again would scale it twice, which isInit prevents.
                sndBouble.volume = sndBouble.volume * MainVars.fxVolume;
            }
            if (sndElectric != null)
            {
                sndElectric.volume = sndElectric.volume * MainVars.fxVolume;
            }
            if (sndLevel != null)
            {
                // Level music starts silent, so setMusic fades it in from zero once
                // levelVolumeTarget is raised.
                sndLevel.volume = 0;
            }

            // The resume request is used once: it is cleared before checkLastGame, so a bad save
            // falls through to a normal level load.
            if (MainVars.resumeLastGame == true)
            {
                MainVars.resumeLastGame = false;

                if (checkLastGame() == true)
                {
                    resumeGame = true;
                }
            }

            if (resumeGame == true)
            {
                // The saved board is rebuilt at once; the gadget loop and the camera tour then run
                // as for a new level, but without tip stops or a life charge.
                resumeLastGame();

                MainVars.dataSave(false);

                MainVars.exitGameCode = 0;
                MainVars.gadgetIndex = 0;

                showTips = false;
                cloudSave = false;
            }
            else
            {
                takeLive = true;
                showTips = MainVars.showTips && (MainVars.playerLevel == MainVars.gameLevel);

                // With no lives left the level is not loaded; code 98 keeps the scene idle while
                // the main menu loads in the background.
                if (MainVars.playerLives == 0)
                {
                    MainVars.exitGameCode = 98;
                    async = SceneManager.LoadSceneAsync("MainMenu");
                }
                else
                {
                    loadScene();
                    MainVars.exitGameCode = 0;
                    MainVars.gadgetIndex = 0;
                    cloudSave = true;
                }
            }
        }
        else if (timeCounter > 0)
        {
            // Counts the delay down and clamps it at zero, so the next frame dispatches on
            // exitGameCode.
            timeCounter -= Time.deltaTime;

            if (timeCounter <= 0)
            {
                timeCounter = 0;
            }

            // Music keeps fading during delays, which is what lets the fade-outs in cases 2 and 97
            // finish before the scene changes.
            setMusic();
        }
        else
        {
            // tempo zero

            if (timeCounter == 0)
            {
                switch (MainVars.exitGameCode)
                {
                    // Opening sequence: first walks gadgetIndex through MainVars.collectItems
                    // asking about missing gadgets, then fades in and runs the camera tour, then
                    // starts play.
                    case 0: // load level

                        if (MainVars.gadgetIndex >= 0)
                        {
                            // When the player owns none of the gadget at gadgetIndex and the board
                            // holds one, the gadget window opens and the loop waits for
                            // gamePurchaseGadget or gameContinueGadget to move on.
                            if (gadgetCheck() == true)
                            {
                                wndGadget.windowOpen();
                                buttonClicked = false;
                                MainVars.exitGameCode = 98;
                            }
                            else
                            {
                                // Skips one gadget per frame; past the last one the index becomes
                                // -1, which ends the gadget phase.
                                MainVars.gadgetIndex++;
                                if (MainVars.gadgetIndex >= MainVars.collectItems.Count)
                                {
                                    MainVars.gadgetIndex = -1;
                                }
                            }
                        }
                        else
                        {
                            // First tour frame only: fades in, resets the completion flag, points
                            // the camera at the first tour entry and, for a fresh load, charges
                            // one life.
                            if (isFaded == true)
                            {
                                isFaded = false;
                                packageButton.SetActive(true);
                                fadeAnimation.SetTrigger("FadeIn");
                                closeWindows();

                                MainVars.levelCompleted = false;

                                tipIndex = 0;

                                // The tour always has at least one entry because loadScene and
                                // resumeLastGame each append a final segment that ends on the
                                // player's start cell.
                                startCameraPos = tipList[tipIndex].screenPositionStart;
                                endCameraPos = tipList[tipIndex].screenPositionEnd;
                                cameraTrack = 0;

                                musicVolumeTarget = 1;

                                if(takeLive == true)
                                {
                                    takeLive = false;
                                    // The life is deducted and saved as play begins, so leaving
                                    // the level later does not refund it.
                                    MainVars.playerLives--;
                                    MainVars.dataSave(false);
                                    MainVars.scoreChange = true;
                                }
                            }

                            if (cameraTrack < 1)
                            {
                                // A tip opened at the end of the previous segment closes as soon
                                // as the next segment starts moving.
                                if (tipOpen == true)
                                {
                                    tipOpen = false;
                                    wndTip.windowClose();
                                }

                                // The first segment moves at 0.3 per second (about 3.3 s) and
                                // later ones at 0.7 per second (about 1.4 s).
                                if (tipIndex == 0)
                                {
                                    cameraTrack = cameraTrack + (Time.deltaTime * 0.3f);
                                }
                                else
                                {
                                    cameraTrack = cameraTrack + (Time.deltaTime * 0.7f);                                    
                                }

                                if (cameraTrack > 1)
                                {
                                    cameraTrack = 1;
                                }

                                // Linear interpolation start - (start - end) * t; for example
                                // start x 10, end x 4 and t 0.5 give 10 - 6 * 0.5 = 7.
                                float posX = startCameraPos.x - ((startCameraPos.x - endCameraPos.x) * cameraTrack);
                                float posY = startCameraPos.y - ((startCameraPos.y - endCameraPos.y) * cameraTrack);

                                // Only the first segment changes zoom: once a segment ends,
                                // startCameraSize is set to endCameraSize, so later segments keep
                                // one size.
                                Camera.main.orthographicSize = startCameraSize - ((startCameraSize - endCameraSize) * cameraTrack);
                                Camera.main.gameObject.transform.position = new Vector3(posX, posY, -10.0f);

                                setMusic();
                            }
                            else
                            {
                                // Snaps exactly onto the end point, since cameraTrack is clamped
                                // to 1 and float steps might stop short of it.
                                Camera.main.orthographicSize = endCameraSize;
                                Camera.main.gameObject.transform.position = new Vector3(endCameraPos.x, endCameraPos.y, -10.0f);

                                // Every entry before the last shows its tip and waits 4 s; the
                                // last entry, added with empty text, is never shown and instead
                                // starts play.
                                if (tipIndex < (tipList.Count - 1))
                                {
                                    // Text comes from the entry just reached, and tipIndex
                                    // advances afterwards, so entry k's text appears at the end of
                                    // segment k.
                                    wndTip.windowOpen(tipList[tipIndex].tipText);
                                    tipOpen = true;

                                    cameraTrack = 0;
                                    tipIndex++;
                                    startCameraSize = endCameraSize;
                                    startCameraPos = tipList[tipIndex].screenPositionStart;
                                    endCameraPos = tipList[tipIndex].screenPositionEnd;

                                    timeCounter = 4.0f;
                                }
                                else
                                {
                                    showTips = false;
                                    startGame();
                                    MainVars.exitGameCode = 99;
                                }
                            }
                        }
                        break;

                    // Player died: clears the saved game, shows the game over window with the
                    // current continue cost, blocks the game buttons and fades the music out.
                    case 1: // explode the player

                        closeWindows();
                        clearLastGame();

                        donutsText.text = MainVars.donutsNeeded.ToString("0") + "x";
                        wndGameOver.windowOpen();
                        buttonClicked = false;

                        pauseButtonUI.interactable = false;
                        packageButtonUI.interactable = false;

                        MainVars.exitGameCode = 98;

                        musicVolumeTarget = 0;
                        break;

                    // Takes two passes: the first fades out and waits 1.5 s; the second either
                    // shows the level-complete window or loads the level.
                    case 2: // restart current level

                        if (isFaded == false)
                        {
                            isFaded = true;
                            fadeAnimation.SetTrigger("FadeOut");
                            musicVolumeTarget = 0;
                            timeCounter = 1.5f;
                        }
                        else
                        {
                            // After a finished level the level window shows with level music for 5
                            // s; the code stays 2 and levelCompleted is now false, so the next
                            // pass loads the level.
                            if (MainVars.levelCompleted == true)
                            {
                                MainVars.levelCompleted = false;
                                closeWindows();
                                wndLevel.windowOpen();
                                showTips = MainVars.showTips && (MainVars.playerLevel == MainVars.gameLevel);
                                levelVolumeTarget = 1;
                                timeCounter = 5.0f;
                            }
                            else
                            {
                                // Fades level music out while the new level loads; setMusic keeps
                                // running in later states.
                                levelVolumeTarget = 0;

                                // Reloads the level for MainVars.playerLevel and sends the state
                                // machine back through the gadget loop and camera tour.
                                loadScene();

                                MainVars.exitGameCode = 0;
                                MainVars.gadgetIndex = 0;
                            }
                        }
                        break;

                    // Polled while the lives window is open: each pass reloads data and switches
                    // to the daily or weekly reward window as soon as one is available, or else
                    // refreshes the offer and polls again after 1 s.
                    case 3: // purchase lives on start

                        MainVars.dataLoad();

                        if (Rewards.checkDailyReward() == true)
                        {
                            closeWindows();
                            wndDaily.windowOpen();
                            MainVars.exitGameCode = 98;
                        }
                        else
                        {
                            if (Rewards.checkWeekReward() == true)
                            {
                                closeWindows();
                                wndWeek.windowOpen();
                                MainVars.exitGameCode = 98;
                            }
                            else
                            {
                                wndLivesProduct.productId = Rewards.getMarketID();
                                wndLivesPrice.text = Rewards.getPrice();
                                wndLivesTimer.text = Rewards.getTime();

                                timeCounter = 1f;
                            }
                        }
                        break;

                    // Opens the slot window, stops the game and waits idle for the player's
                    // choice.
                    case 4: // buy donuts

                        closeWindows();
                        wndSlot.windowOpen();

                        musicVolumeTarget = 0;
                        buttonClicked = false;
                        MainVars.gameStopped = true;
                        pauseButtonUI.interactable = false;
                        packageButtonUI.interactable = false;
                        MainVars.exitGameCode = 98;
                        break;

                    // Reached after a daily or weekly reward: one life is spent on the restart,
                    // saved with the cloud flag, and case 2 then fades out and reloads.
                    case 95: // reward given - restart level

                        closeWindows();

                        MainVars.playerLives--;
                        MainVars.dataSave(true);
                        cloudSave = true;

                        MainVars.exitGameCode = 2;

                        break;

                    // The scene load runs in the background while code 98 keeps this scene idle.
                    case 96: // exit to opening

                        async = SceneManager.LoadSceneAsync("MainMenu");
                        MainVars.exitGameCode = 98;
                        break;

                    // First pass fades out and saves with cloudSave; after 1.5 s the second pass
                    // tears down the board and hands over to case 96 after another second.
                    case 97: // save and exit

                        if (isFaded == false)
                        {
                            isFaded = true;
                            fadeAnimation.SetTrigger("FadeOut");
                            timeCounter = 1.5f;
                            musicVolumeTarget = 0;
                            MainVars.dataSave(cloudSave);
                        }
                        else
                        {
                            killScene();
                            MainVars.exitGameCode = 96;
                            timeCounter = 1f;
                        }
                        break;

                    // Waits for a window button to choose the next code, keeping the music fade
                    // running meanwhile.
                    case 98: // idle
 
                        setMusic();
                        break;

                    // Normal play: buttonClicked and isPaused are cleared every frame, so taps
                    // work again and the pause state ends once play continues.
                    case 99: // ready for game
                        buttonClicked = false;
                        setMusic();
                        isPaused = false;
                        processGame();
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Schedules the notifications when the app quits and clears them once it is back in focus or
    /// unpaused.
    /// </summary>
    public void OnApplicationQuit()
    {
        LANDAVELNotifications.addNotifications();
    }

    public void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus == true)
        {
            LANDAVELNotifications.clearNotifications();
        }
    }

    public void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus == true)
        {
            LANDAVELNotifications.addNotifications();
        }
        else
        {
            LANDAVELNotifications.clearNotifications();
        }
    }

    /// <summary>
    /// Runs during play; it skips frames longer than half a second so a hitch does not take a large
    /// bite out of level time or push the effects along.
    /// </summary>
    void processGame()
    {
        if ((MainVars.gameStopped == false) && (Time.deltaTime < 0.5f))
        {
            // calcula o tempo do jogo no nível

            if (MainVars.playerKilled == false)
            {
                // Time adds up until at least one second has passed and is then taken from
                // levelTime in one go; at 30 fps that is about every 30 frames, which limits score
                // refreshes to about one a second.
                gameTime += Time.deltaTime;
                if (gameTime >= 1)
                {
                    // levelTime stops at zero; any reaction to running out is not handled here.
                    MainVars.levelTime -= gameTime;
                    if (MainVars.levelTime <= 0)
                    {
                        MainVars.levelTime = 0;
                    }
                    MainVars.scoreChange = true;
                    gameTime = 0;
                }
            }

            // específicos de cada situação

            if (explosionCount > 0)
            {
                explosionCount -= Time.deltaTime;
                if (explosionCount <= 0)
                {
                    explosionCount = 0;
                }
            }
            else if ((MainVars.collectRows == true) && (collectRows == true))
            {
                rowsCheck();
            }
            else if (MainVars.ballTransform == true)
            {
                ballTransform();
            }
            else if (MainVars.enemyKill == true)
            {
                enemyKill();
            }
            else if (MainVars.boardFill == true)
            {
                boardFill();
            }
        }
    }

    /// <summary>
    /// Called from an exit button; with saveGame true the current board is written for a later
    /// resume, and case 97 then fades, saves player data and returns to the menu.
    /// </summary>
    public void gameExit(bool saveGame)
    {
        if (buttonClicked == false)
        {
            buttonClicked = true;
            closeWindows();

            if (saveGame == true)
            {
                saveLastGame();
            }

            MainVars.exitGameCode = 97;
        }
    }

    /// <summary>
    /// Restart button: with lives left, one life is spent and saved before case 2 reloads;
    /// otherwise the first available of the daily reward, weekly reward or lives offer is shown.
    /// </summary>
    public void gameReload()
    {
        if (buttonClicked == false)
        {
            buttonClicked = true;
            closeWindows();

            if (MainVars.playerLives > 0)
            {
                MainVars.playerLives--;
                MainVars.dataSave(true);
                cloudSave = true;

                MainVars.exitGameCode = 2;
            }
            else
            {
                if (Rewards.checkDailyReward() == true)
                {
                    wndDaily.windowOpen();
                    MainVars.exitGameCode = 98;
                }
                else
                {
                    if (Rewards.checkWeekReward() == true)
                    {
                        wndWeek.windowOpen();
                        MainVars.exitGameCode = 98;
                    }
                    else
                    {
                        wndLives.windowOpen();
                        // Code 3 keeps the lives window's price and timer up to date and watches
                        // for a reward that becomes available while the window is open.
                        MainVars.exitGameCode = 3;
                    }
                }
                // Cleared so that a button in the window that just opened can be used.
                buttonClicked = false;
            }
        }
    }

    /// <summary>
    /// Continue after death: it costs MainVars.donutsNeeded donuts, and when the player has fewer
    /// the purchase window opens instead.
    /// </summary>
    public void gameResume()
    {
        if (buttonClicked == false)
        {
            buttonClicked = true;
            closeWindows();

            MainVars.dataLoad();

            if (MainVars.playerDonuts < MainVars.donutsNeeded)
            {
                wndPurchase.windowOpen();
                buttonClicked = false;
                MainVars.exitGameCode = 98;
            }
            else
            {
                resumeGame();
                MainVars.exitGameCode = 99;
            }
        }
    }

    /// <summary>
    /// Pausing works only during play (code 99); code 98 then idles until gamePauseResume sets play
    /// going again.
    /// </summary>
    public void gamePause()
    {
        if (buttonClicked == false)
        {
            if (MainVars.exitGameCode == 99)
            {
                closeWindows();

                isPaused = true;
                wndPause.windowOpen();

                pauseButtonUI.interactable = false;
                packageButtonUI.interactable = false;

                MainVars.exitGameCode = 98;
                MainVars.gameStopped = true;

                musicVolumeTarget = 0;
            }
        }
    }

    /// <summary>
    /// Leaves the pause or stars window: buttons and music come back and play resumes at once,
    /// without a fade.
    /// </summary>
    public void gamePauseResume()
    {
        if (buttonClicked == false)
        {
            buttonClicked = true;
            closeWindows();

            pauseButtonUI.interactable = true;
            packageButtonUI.interactable = true;

            musicVolumeTarget = 1;

            MainVars.exitGameCode = 99;
            MainVars.gameStopped = false;
        }
    }

    /// <summary>
    /// Opens the stars offer the same way gamePause opens the pause window, so gamePauseResume or
    /// starPurchaseOk can resume from it.
    /// </summary>
    public void starRequestPurchase()
    {
        if (buttonClicked == false)
        {
            if (MainVars.exitGameCode == 99)
            {
                closeWindows();

                isPaused = true;
                wndStars.windowOpen();

                pauseButtonUI.interactable = false;
                packageButtonUI.interactable = false;

                MainVars.exitGameCode = 98;
                MainVars.gameStopped = true;
            }
        }
    }

    /// <summary>
    /// Grants the level's full star count and hides the package button, so the offer can be taken
    /// only once per loaded level.
    /// </summary>
    public void starPurchaseOk()
    {
        if (buttonClicked == false)
        {
            packageButton.SetActive(false);
            MainVars.starsAdd(MainVars.levelMaxStars);
            gamePauseResume();
        }
    }

    /// <summary>
    /// Purchase window closed without buying: returns to the gadget window while the gadget loop is
    /// running, to the pause window if play was paused, or else to game over through case 1.
    /// </summary>
    public void gamePurchaseFail()
    {
        if (buttonClicked == false)
        {
            buttonClicked = true;
            closeWindows();

            // Cancels any pending delay so the chosen next code takes effect on the next frame.
            timeCounter = 0;

            if (MainVars.gadgetIndex < 0)
            {
                if (isPaused == true)
                {
                    wndPause.windowOpen();
                    buttonClicked = false;
                    MainVars.exitGameCode = 98;
                }
                else
                {
                    MainVars.exitGameCode = 1;
                }
            }
            else
            {
                wndGadget.windowOpen();
                buttonClicked = false;
                MainVars.exitGameCode = 98;
            }
        }
    }

    /// <summary>
    /// Adds 40 donuts, matching the "PURCHASE 40" offer, then retries whatever needed them: the
    /// gadget purchase or the continue.
    /// </summary>
    public void gamePurchaseOk()
    {
        if (buttonClicked == false)
        {
            buttonClicked = true;
            closeWindows();

            MainVars.dataLoad();
            MainVars.playerDonuts += 40;

            if (MainVars.gadgetIndex >= 0)
            {
                // forceClick is true because buttonClicked was just set, and without it the gadget
                // method would do nothing.
                gamePurchaseGadget(true);
            }
            else
            {
                resumeGame();
                MainVars.exitGameCode = 99;
            }
        }
    }

    /// <summary>
    /// Buys the gadget at gadgetIndex if the player has enough donuts; on success setGadget is
    /// called on every board cell, the loop moves to the next gadget and case 0 continues after 1
    /// s.
    /// </summary>
    public void gamePurchaseGadget(bool forceClick)
    {
        if ((buttonClicked == false) || (forceClick == true))
        {
            buttonClicked = true;
            closeWindows();

            // Not enough donuts opens the purchase window, and gamePurchaseOk or gamePurchaseFail
            // then comes back here or to the gadget window.
            if (MainVars.playerDonuts >= MainVars.collectItems[MainVars.gadgetIndex].getDonutsAmount())
            {
                MainVars.collectItems[MainVars.gadgetIndex].giveDonutsPackage();

                gadgetOpen();

                MainVars.gadgetIndex++;
                if (MainVars.gadgetIndex >= MainVars.collectItems.Count)
                {
                    MainVars.gadgetIndex = -1;
                }

                timeCounter = 1f;
                MainVars.exitGameCode = 0;
            }
            else
            {
                wndPurchase.windowOpen();
                buttonClicked = false;
                MainVars.exitGameCode = 98;
            }
        }
    }

    /// <summary>
    /// Declines the current gadget and lets the gadget loop move on after 1 s.
    /// </summary>
    public void gameContinueGadget()
    {
        if (buttonClicked == false)
        {
            buttonClicked = true;
            closeWindows();

            MainVars.gadgetIndex++;
            if (MainVars.gadgetIndex >= MainVars.collectItems.Count)
            {
                MainVars.gadgetIndex = -1;
            }

            timeCounter = 1f;
            MainVars.exitGameCode = 0;
        }
    }

    /// <summary>
    /// After a lives purchase: applies and records the daily reward, spends one life on the
    /// restart, saves with the cloud flag and restarts through case 2.
    /// </summary>
    public void gamePurchaseLivesOk()
    {
        if (buttonClicked == false)
        {
            buttonClicked = true;
            closeWindows();
            timeCounter = 0;

            MainVars.dataLoad();
            Rewards.giveDailyReward();
            Rewards.setDailyReward();
            MainVars.playerLives--;
            MainVars.dataSave(true);
            cloudSave = true;

            MainVars.exitGameCode = 2;
        }
    }

    // daily control

    public void gameGetDailyReward()
    {
        if (buttonClicked == false)
        {
            buttonClicked = true;

            // Lets the window show the reward while the 2 s delay before case 95 runs.
            wndDaily.setReward();

            MainVars.dataLoad();
            Rewards.giveDailyReward();

            timeCounter = 2.0f;

            MainVars.exitGameCode = 95;
        }
    }

    // week control

    public void gameGetWeekReward()
    {
        if (buttonClicked == false)
        {
            buttonClicked = true;

            // Same flow as the daily reward: the window shows the reward for 2 s, then case 95
            // spends a life and restarts.
            wndWeek.setReward();

            MainVars.dataLoad();
            Rewards.giveWeekReward();

            timeCounter = 2.0f;

            MainVars.exitGameCode = 95;
        }
    }

    // controles da cena

    void closeWindows()
    {
        // Handlers call this before opening a window, so only one of these windows shows at a
        // time; the tip window is not included because the tour manages it.
        wndGameOver.windowClose();
        wndPurchase.windowClose();
        wndPause.windowClose();
        wndLives.windowClose();
        wndDaily.windowClose();
        wndWeek.windowClose();
        wndSlot.windowClose();
        wndLevel.windowClose();
        wndGadget.windowClose();
        wndStars.windowClose();
    }

    /// <summary>
    /// Spawns the player at the level's start cell and lets board effects run; the player object
    /// already exists, made by getPlayer.
    /// </summary>
    void startGame()
    {
        gameTime = 0;
        playerObject.SetActive(true);
        playerObject.GetComponent<playerControl>().setPlayer(MainVars.startX, MainVars.startY);
        MainVars.gameStopped = false;

        pauseButtonUI.interactable = true;
        packageButtonUI.interactable = true;
    }

    /// <summary>
    /// Continues the level after death: board effect flags are reset, health is full, at least 60 s
    /// of time remain, and the continue cost is paid and raised.
    /// </summary>
    void resumeGame()
    {
        pauseButtonUI.interactable = true;
        packageButtonUI.interactable = true;

        MainVars.playerKilled = false;
        MainVars.levelHealth = 100;
        MainVars.collectRows = true;
        MainVars.ballTransform = false;
        MainVars.enemyKill = false;
        MainVars.boardFill = false;
        MainVars.levelDonuts = 0;
        if (MainVars.levelTime < 60)
        {
            MainVars.levelTime = 60;
        }
        MainVars.scoreChange = true;

        // Pays the current cost and then raises it by 2, up to 20; for example 10 donuts and cost
        // 6 leave 4 donuts with a next cost of 8.
        MainVars.playerDonuts -= MainVars.donutsNeeded;
        MainVars.donutsNeeded = MainVars.donutsNeeded + 2;
        if (MainVars.playerDonuts < 0)
        {
            MainVars.playerDonuts = 0;
        }
        if (MainVars.donutsNeeded > 20)
        {
            MainVars.donutsNeeded = 20;
        }

        MainVars.dataSave(true);
        cloudSave = true;

        // The old player object is replaced by a new one placed at the last known cell
        // MainVars.playerX and playerY.
        if (playerObject != null)
        {
            Destroy(playerObject);
        }

        gameTime = 0;
        getPlayer();
        playerObject.SetActive(true);
        playerObject.GetComponent<playerControl>().setPlayer(MainVars.playerX, MainVars.playerY);
        MainVars.gameStopped = false;

        musicVolumeTarget = 1;
    }

    /// <summary>
    /// The player prefab comes from FileManager and is placed under the scene's "Player" child, so
    /// that child must exist.
    /// </summary>
    void getPlayer()
    {
        playerObject = Instantiate(FileManager.playerLoad(), transform.Find("Player").gameObject.transform);
        playerObject.name = "PlayerCharacter";
    }

    /// <summary>
    /// Removes the player and lets MainVars.clearScene empty the board; both load paths call it
    /// before building a new board.
    /// </summary>
    void killScene()
    {
        if (playerObject != null)
        {
            Destroy(playerObject);
        }

        MainVars.clearScene();
    }

    /// <summary>
    /// Builds a level from the prefab named "Level" plus MainVars.playerLevel (for example
    /// "Level7"); the prefab is instantiated only long enough to read its LevelData and lay out
    /// objects.
    /// </summary>
    void loadScene()
    {
        string fileName = "Level" + MainVars.playerLevel.ToString("0");
        GameObject tempObject = Instantiate(FileManager.levelLoad(fileName));
        LevelData levelData = tempObject.GetComponent<LevelData>();

        pauseButtonUI.interactable = false;
        packageButtonUI.interactable = false;

        // Runs after the prefab is read but before levelLoad, so the old board is cleared before
        // the new objects are added to the shared buffers.
        killScene();
        MainVars.dataLoad();

        MainVars.saveScore();

        // The tour zooms from the level's own cameraSize to whatever size the scene camera has
        // now.
        endCameraSize = Camera.main.orthographicSize;
        startCameraSize = levelData.cameraSize;

        MainVars.processWeekReward = true;
        MainVars.levelShow = MainVars.playerLevel;
        MainVars.collectRows = true;
        MainVars.ballTransform = false;
        MainVars.enemyKill = false;
        MainVars.boardFill = false;

        MainVars.doorStatus = false;
        MainVars.playerKilled = false;

        MainVars.levelTime = levelData.levelTime;
        MainVars.levelDonuts = 0;
        MainVars.levelMaxStars = levelData.levelStars;
        MainVars.levelStars = 0;
        MainVars.levelHealth = 100;
        MainVars.scoreChange = true;
        MainVars.floorIndex = levelData.floorIndex;
        // LevelData places the level objects under the scene's "Objects" child; the temporary
        // prefab copy is destroyed right after.
        levelData.levelLoad(transform.Find("Objects").gameObject.transform);

        Destroy(tempObject);

        // Order matters: startScene needs the filled sceneBuffer, and setTips needs the cells'
        // objects to read their functions.
        startScene();
        getPlayer();
        setTips();

        // Appends the last tour segment, which ends on the start cell: it starts at the board
        // centre when there are no tips, or else where the last tip ended.
        if (tipList.Count == 0)
        {
            tipList.Add(new TipData(new Vector2(MainVars.sceneX * 0.5f * MainVars.cellDrift, (0 - MainVars.sceneY) * 0.5f * MainVars.cellDrift), new Vector2(MainVars.startX * MainVars.cellDrift, (0 - MainVars.startY) * MainVars.cellDrift), string.Empty));
        }
        else
        {
            tipList.Add(new TipData(tipList[tipList.Count - 1].screenPositionEnd, new Vector2(MainVars.startX * MainVars.cellDrift, (0 - MainVars.startY) * MainVars.cellDrift), string.Empty));
        }
    }

    /// <summary>
    /// Rebuilds a board from the "last_game" string: a fixed-width header, then five digits per
    /// cell in row-major order, read from the front of the string.
    /// </summary>
    void resumeLastGame()
    {
        Transform node = transform.Find("Objects").gameObject.transform;
        string tempStr = ZPlayerPrefs.GetString("last_game");

        pauseButtonUI.interactable = false;
        packageButtonUI.interactable = false;

        killScene();
        // The saved game is cleared right after reading, so it can be resumed only once.
        clearLastGame();
        MainVars.dataLoad();
        MainVars.saveScore();

        endCameraSize = Camera.main.orthographicSize;
        startCameraSize = endCameraSize;

        // Header widths in order: 2, 4, 2, 2, 2, 3, 4, then six fields of 2, 31 characters in all;
        // the first 2 are read here but not used.
        int floorIndex = int.Parse(tempStr.Substring(0, 2)); tempStr = tempStr.Substring(2);

        MainVars.playerLevel = int.Parse(tempStr.Substring(0, 4)); tempStr = tempStr.Substring(4);
        MainVars.levelMaxStars = int.Parse(tempStr.Substring(0, 2)); tempStr = tempStr.Substring(2);
        MainVars.levelDonuts = int.Parse(tempStr.Substring(0, 2)); tempStr = tempStr.Substring(2);
        MainVars.levelStars = int.Parse(tempStr.Substring(0, 2)); tempStr = tempStr.Substring(2);
        MainVars.levelHealth = int.Parse(tempStr.Substring(0, 3)); tempStr = tempStr.Substring(3);
        MainVars.levelTime = int.Parse(tempStr.Substring(0, 4)); tempStr = tempStr.Substring(4);

        MainVars.floorIndex = int.Parse(tempStr.Substring(0, 2)); tempStr = tempStr.Substring(2);
        MainVars.colorScheme = int.Parse(tempStr.Substring(0, 2)); tempStr = tempStr.Substring(2);
        MainVars.playerX = int.Parse(tempStr.Substring(0, 2)); tempStr = tempStr.Substring(2);
        MainVars.playerY = int.Parse(tempStr.Substring(0, 2)); tempStr = tempStr.Substring(2);
        MainVars.sceneX = int.Parse(tempStr.Substring(0, 2)); tempStr = tempStr.Substring(2);
        MainVars.sceneY = int.Parse(tempStr.Substring(0, 2)); tempStr = tempStr.Substring(2);

        // The saved position becomes the start cell, so the final tour segment and startGame use
        // it.
        MainVars.startX = MainVars.playerX;
        MainVars.startY = MainVars.playerY;

        for (int j = 0; j < MainVars.sceneY; j++)
        {
            for (int i = 0; i < MainVars.sceneX; i++)
            {
                // Each cell is 1 type digit, 2 digits of function plus one, and 2 parameter
                // digits; a stored function of 00 becomes -1, meaning the cell has no object.
                int objectType = int.Parse(tempStr.Substring(0, 1)); tempStr = tempStr.Substring(1);
                int objectFunction = int.Parse(tempStr.Substring(0, 2)) - 1; tempStr = tempStr.Substring(2);
                int objectParameter = int.Parse(tempStr.Substring(0, 2)); tempStr = tempStr.Substring(2);

                // A stored 99 (98 after the minus one) marks the door cell saveLastGame writes for
                // type 4, so the cell becomes type 4 again with no object.
                if (objectFunction == 98)
                {
                    objectType = 4;
                    objectFunction = -1;
                    objectParameter = 0;
                }
                // Function 3 objects are kept only when resuming the newest level; on any other
                // level the cell becomes a plain type 1 cell.
                if ((objectFunction == 3) && (MainVars.playerLevel != MainVars.gameLevel))
                {
                    objectType = 1;
                    objectFunction = -1;
                    objectParameter = 0;
                }
                if (objectFunction == 11)
                {
                    objectType = 0;
                    objectParameter = 0;
                }

                // The new object will take the next slot in objectBuffer, and that slot number is
                // passed to its objectItem.
                int index = MainVars.objectBuffer.Count;
                MainVars.sceneBuffer.Add(new sceneItem(objectType, objectParameter));

                if (objectFunction >= 0)
                {
                    MainVars.objectBuffer.Add(new objectItem(index, MainVars.getObjectName(objectFunction, objectParameter), objectParameter, i, j, node));
                }
            }
        }

        MainVars.processWeekReward = true;
        MainVars.levelShow = MainVars.playerLevel;
        MainVars.collectRows = true;
        MainVars.ballTransform = false;
        MainVars.enemyKill = false;
        MainVars.boardFill = false;
        // The door starts open when the saved stars already reach the level's maximum.
        MainVars.doorStatus = MainVars.levelStars >= MainVars.levelMaxStars;

        MainVars.playerKilled = false;
        MainVars.scoreChange = true;

        startScene();
        getPlayer();

        // No tip stops on resume: the tour is a single pan from the board centre to the player's
        // saved cell.
        tipList.Clear();
        tipList.Add(new TipData(new Vector2(MainVars.sceneX * 0.5f * MainVars.cellDrift, (0 - MainVars.sceneY) * 0.5f * MainVars.cellDrift), new Vector2(MainVars.startX * MainVars.cellDrift, (0 - MainVars.startY) * MainVars.cellDrift), string.Empty));
    }

    /// <summary>
    /// Writes the board in the format resumeLastGame reads; the leading "00" fills the first
    /// 2-character field that the reader skips.
    /// </summary>
    void saveLastGame()
    {
        string tempStr = "00";

        clearLastGame();

        // headerData

        tempStr += MainVars.playerLevel.ToString("0000");
        tempStr += MainVars.levelMaxStars.ToString("00");
        tempStr += MainVars.levelDonuts.ToString("00");
        tempStr += MainVars.levelStars.ToString("00");
        tempStr += MainVars.levelHealth.ToString("000");
        tempStr += MainVars.levelTime.ToString("0000");

        // sceneData

        tempStr += MainVars.floorIndex.ToString("00");
        tempStr += MainVars.colorScheme.ToString("00");
        tempStr += MainVars.playerX.ToString("00");
        tempStr += MainVars.playerY.ToString("00");
        tempStr += MainVars.sceneX.ToString("00");
        tempStr += MainVars.sceneY.ToString("00");

        // itemData
        
        for (int i = 0; i < MainVars.sceneBuffer.Count; i++)
        {
            int objectType = MainVars.sceneBuffer[i].objectType;
            int objectFunction = 0;
            int objectParameter = 0;

            // Collectibles keep only their selected variant in the parameter; their function 0
            // loads back as -1, so no object is made for them.
            if (objectType == 2) // collectible
            {
                objectFunction = 0;
                objectParameter = MainVars.sceneBuffer[i].objectSelected;
            }
            else if (objectType == 3) // null
            {
                objectType = 0;
                objectFunction = 0;
                objectParameter = 0;
            }
            else if (objectType == 4) // open door at first (must be only one in the scene)
            {
                objectType = 0;
                objectFunction = 99;
                objectParameter = 0;
            }
            else if (objectType == 5) // item for gadget discover
            {
                objectType = 0;
                objectFunction = 12;
                objectParameter = 0;
            }
            else
            {
                // Cells with a live object store the object's function plus one and its parameter;
                // cells without one keep function 0, which loads as "no object".
                if(MainVars.sceneBuffer[i].objectIndex >= 0)
                {
                    if(MainVars.objectBuffer[MainVars.sceneBuffer[i].objectIndex].objectControl != null)
                    {
                        objectParameter = MainVars.objectBuffer[MainVars.sceneBuffer[i].objectIndex].objectControl.objectParameter;
                        objectFunction = MainVars.objectBuffer[MainVars.sceneBuffer[i].objectIndex].objectControl.objectFunction + 1;
                    }
                }
            }
            // ToString("00") keeps each field two digits wide only while the value is between 0
            // and 99; a wider value would shift every later field when the string is read back.
            tempStr += objectType.ToString("0");
            tempStr += objectFunction.ToString("00");
            tempStr += objectParameter.ToString("00");
        }

        // game save

        ZPlayerPrefs.SetString("last_game", tempStr);
        ZPlayerPrefs.Save();
    }

    /// <summary>
    /// Stores an empty string instead of deleting the key, so checkLastGame sees the key and then
    /// rejects it because the string is too short.
    /// </summary>
    void clearLastGame()
    {
        ZPlayerPrefs.SetString("last_game", string.Empty);
        ZPlayerPrefs.Save();
    }

    /// <summary>
    /// Checks a saved game before resuming: the string must be longer than 40 characters, the cell
    /// data must be exactly sceneX * sceneY * 5 characters, and the level must not be above
    /// MainVars.gameLevel.
    /// </summary>
    bool checkLastGame()
    {
        bool loadOk = ZPlayerPrefs.HasKey("last_game");
        
        if (loadOk == true)
        {
            string tempStr = ZPlayerPrefs.GetString("last_game");
            if(tempStr.Length > 40)
            {
                // player level

                int floorIndex = int.Parse(tempStr.Substring(0, 2)); tempStr = tempStr.Substring(2);
                // Only the level and the board size are read; the other header fields are skipped
                // by their fixed widths.
                int tempLevel = int.Parse(tempStr.Substring(0, 4)); tempStr = tempStr.Substring(4);

                // stars and donuts

                tempStr = tempStr.Substring(2);
                tempStr = tempStr.Substring(2);
                tempStr = tempStr.Substring(2);

                // health and time

                tempStr = tempStr.Substring(3);
                tempStr = tempStr.Substring(4);

                // floor number (do not use), color scheme (no use)

                tempStr = tempStr.Substring(2);
                tempStr = tempStr.Substring(2);

                // player X and Y - do not use, set when processing the level

                tempStr = tempStr.Substring(2);
                tempStr = tempStr.Substring(2);

                // sceneX and sceneY

                int tempX = int.Parse(tempStr.Substring(0, 2)); tempStr = tempStr.Substring(2);
                int tempY = int.Parse(tempStr.Substring(0, 2)); tempStr = tempStr.Substring(2);

                // data correction

                int tempMax = tempX * tempY * 5;

                if ((tempMax != tempStr.Length) || (tempLevel > MainVars.gameLevel))
                {
                     loadOk = false;
                }
            }
            else
            {
                loadOk = false;
            }
        }

        return loadOk;
    }

    /// <summary>
    /// Creates a block under "Background" for every cell that has none yet, using the level's floor
    /// sprite, and keeps each block's controller on its cell.
    /// </summary>
    void startScene()
    {
        Sprite tempSprite = FileManager.spriteLoad("floor" + MainVars.floorIndex.ToString("0"));

        for (float j = 0; j < MainVars.sceneY; j += 1)
        {
            for (float i = 0; i < MainVars.sceneX; i += 1)
            {
                // Row-major index: with sceneX 12, cell (3, 2) is 2 * 12 + 3 = 27, and its block
                // sits at (3 * cellDrift, -2 * cellDrift), so rows go down the screen.
                int tempIndex = (int)((j * MainVars.sceneX) + i);

                if (MainVars.sceneBuffer[tempIndex].objectItem == null)
                {
                    MainVars.sceneBuffer[tempIndex].objectItem = Instantiate(FileManager.blockLoad(MainVars.sceneBuffer[tempIndex].objectType, MainVars.sceneBuffer[tempIndex].objectSelected), transform.Find("Background").gameObject.transform);

                    // A null from blockLoad leaves the cell without a block and without a
                    // controller.
                    if (MainVars.sceneBuffer[tempIndex].objectItem != null)
                    {
                        MainVars.sceneBuffer[tempIndex].objectItem.SetActive(true);
                        MainVars.sceneBuffer[tempIndex].objectItem.name = "Cell";
                        MainVars.sceneBuffer[tempIndex].objectItem.transform.position = new Vector3(i * MainVars.cellDrift, 0 - j * MainVars.cellDrift, 0.0f);
                        MainVars.sceneBuffer[tempIndex].objectControl = MainVars.sceneBuffer[tempIndex].objectItem.GetComponent<blockController>();
                        MainVars.sceneBuffer[tempIndex].objectControl.setBlock(MainVars.sceneBuffer[tempIndex].objectType, tempSprite);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Looks for one function-0 object whose checkTransform is true and turns it and its left and
    /// right neighbours into stars; the flag is set again after a hit so the next allowed frame
    /// checks once more.
    /// </summary>
    void rowsCheck()
    {
        // Cleared first, so a scan that finds nothing ends the row phase and lets the later
        // effects in processGame's chain run.
        MainVars.collectRows = false;

        for (int i = 0; i < MainVars.objectBuffer.Count; i++)
        {
            if ((MainVars.objectBuffer[i].objectControl != null) && (MainVars.objectBuffer[i].objectControl.objectFunction == 0))
            {
                if(MainVars.objectBuffer[i].objectControl.checkTransform())
                {
                    Vector3 tempVector = MainVars.objectBuffer[i].objectControl.getPosition();
                    // The object's position is a board cell, and the neighbours are tempIndex - 1
                    // and tempIndex + 1 in the same row.
                    int tempIndex = (int)((tempVector.y * MainVars.sceneX) + tempVector.x);

                    electricObject.position = new Vector3(tempVector.x * MainVars.cellDrift, 0 - tempVector.y * MainVars.cellDrift, 0.0f);
                    electricAnim.SetTrigger("Power");
                    if (sndElectric != null)
                    {
                        sndElectric.Play();
                    }
                    // A 0.2 s pause before the next scan lets the electric animation and the shake
                    // show.
                    explosionCount = 0.2f;

                    for (int j = -1; j <= 1; j++)
                    {
                        MainVars.objectBuffer[MainVars.sceneBuffer[tempIndex + j].objectIndex].changeObject(MainVars.sceneBuffer[tempIndex + j].objectIndex, starObject, 0, (int)(tempVector.x + j), (int)tempVector.y, transform.Find("Objects").gameObject.transform);
                        MainVars.objectBuffer[MainVars.sceneBuffer[tempIndex + j].objectIndex].objectControl.objectShake();

                    }

                    MainVars.collectRows = true;
                    // Only one row per scan, since the conversion changes the board that later
                    // checks would read.
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Turns every function-0 object that isInRange reports within 3 of the player into a star, all
    /// in one pass, then sets a 0.1 s cooldown.
    /// </summary>
    void ballTransform()
    {
        MainVars.ballTransform = false;

        for (int i = 0; i < MainVars.objectBuffer.Count; i++)
        {
            if ((MainVars.objectBuffer[i].objectControl != null) && (MainVars.objectBuffer[i].objectControl.objectFunction == 0))
            {
                if (MainVars.objectBuffer[i].objectControl.isInRange(0, MainVars.playerX, MainVars.playerY, 3) == true)
                {
                    Vector3 tempVector = MainVars.objectBuffer[i].objectControl.getPosition();
                    int tempIndex = (int)((tempVector.y * MainVars.sceneX) + tempVector.x);
                    explosionCount = 0.1f;

                    MainVars.objectBuffer[MainVars.sceneBuffer[tempIndex].objectIndex].changeObject(MainVars.sceneBuffer[tempIndex].objectIndex, starObject, 0, (int)tempVector.x, (int)tempVector.y, transform.Find("Objects").gameObject.transform);
                    MainVars.objectBuffer[MainVars.sceneBuffer[tempIndex].objectIndex].objectControl.objectShake();
                }
            }
        }
    }

    /// <summary>
    /// Turns function-11 objects into donuts in a 9 by 9 square around the player, leaving out the
    /// player's own cell and the board's outer ring of cells.
    /// </summary>
    void enemyKill() 
    {
        const int RANGE = 4;

        MainVars.enemyKill = false;

        for (int j = MainVars.playerY - RANGE; j <= MainVars.playerY + RANGE; j++)
        {
            for (int i = MainVars.playerX - RANGE; i <= MainVars.playerX + RANGE; i++)
            {
                // The strict bounds skip the first and last row and column, so the border is never
                // changed and out-of-range cells are never indexed.
                if ((i > 0) && (i < (MainVars.sceneX - 1)) && (j > 0) && (j < (MainVars.sceneY - 1)))
                {
                    if ((MainVars.playerX != i) || (MainVars.playerY != j))
                    {
                        int tempIndex = (j * MainVars.sceneX) + i;

                        if (MainVars.sceneBuffer[tempIndex].objectIndex >= 0)
                        {
                            if ((MainVars.objectBuffer[MainVars.sceneBuffer[tempIndex].objectIndex].objectControl != null) && (MainVars.objectBuffer[MainVars.sceneBuffer[tempIndex].objectIndex].objectControl.objectFunction == 11))
                            {
                                Vector3 tempVector = MainVars.objectBuffer[MainVars.sceneBuffer[tempIndex].objectIndex].objectControl.getPosition();
                                explosionCount = 0.05f;

                                MainVars.objectBuffer[MainVars.sceneBuffer[tempIndex].objectIndex].changeObject(MainVars.sceneBuffer[tempIndex].objectIndex, donutObject, 0, (int)tempVector.x, (int)tempVector.y, transform.Find("Objects").gameObject.transform);
                                MainVars.objectBuffer[MainVars.sceneBuffer[tempIndex].objectIndex].objectControl.objectShake();
                            }
                        }
                    }
                }
            }

            // The flag was cleared at the start, so if it is set again during this pass, the rest
            // of the square is left for a later pass.
            if (MainVars.enemyKill == true)
            {
                return;
            }
        }
    }

    /// <summary>
    /// Calls activateBlock on every cell of a 15 by 15 square around the player, again leaving out
    /// the border and the player's cell.
    /// </summary>
    void boardFill()
    {
        const int FILLRANGE = 7;

        MainVars.boardFill = false;

        for (int j = MainVars.playerY - FILLRANGE; j <= MainVars.playerY + FILLRANGE; j++)
        {
            for (int i = MainVars.playerX - FILLRANGE; i <= MainVars.playerX + FILLRANGE; i++)
            {
                if ((i > 0) && (i < (MainVars.sceneX - 1)) && (j > 0) && (j < (MainVars.sceneY - 1)))
                {
                    if ((MainVars.playerX != i) || (MainVars.playerY != j))
                    {
                        int tempIndex = (j * MainVars.sceneX) + i;

                        if (MainVars.sceneBuffer[tempIndex].activateBlock() == true)
                        {
                            // Any cell that changed keeps the flag set, so processGame runs the
                            // fill again until a pass changes nothing.
                            MainVars.boardFill = true;
                        }
                    }
                }
            }
        }

        // The sound plays on every pass, including the last one in which nothing changed.
        if(sndBouble != null)
        {
            sndBouble.Play();
        }
    }

    /// <summary>
    /// Sets the player's portrait sprite in the windows and fills each fixed languageText slot with
    /// the text picked by MainVars.languageString.
    /// </summary>
    void setLanguage()
    {
        Sprite tempSprite = FileManager.spriteLoad("player" + MainVars.playerIndex.ToString("0"));

        wndGameOver.setImage(tempSprite);
        wndDaily.setSmallImage(tempSprite);
        wndWeek.setSmallImage(tempSprite);
        wndSlot.setImage(tempSprite);

        donutsText.text = MainVars.donutsNeeded.ToString("0") + "x";
        
        languageText[0].text = MainVars.languageString("GAME PAUSED", "JOGO EM PAUSA", "JUEGO EN PAUSA");
        languageText[1].text = MainVars.languageString("LEVEL", "REINICIAR", "REINICIAR");
        languageText[2].text = MainVars.languageString("RESTART", "NÍVEL", "NIVEL");
        languageText[3].text = MainVars.languageString("RESUME", "CONTINUAR", "CONTINUAR");
        languageText[4].text = MainVars.languageString("EXIT", "SAIR", "SALIR");

        languageText[5].text = MainVars.languageString("GAME OVER", "FIM DE JOGO", "FIN DEL JUEGO");
        languageText[6].text = MainVars.languageString("LEVEL", "REINICIAR", "REINICIAR");
        languageText[7].text = MainVars.languageString("RESTART", "NÍVEL", "NIVEL");
        languageText[8].text = MainVars.languageString("RESUME", "CONTINUAR", "CONTINUAR");
        languageText[9].text = MainVars.languageString("EXIT", "SAIR", "SALIR");

        languageText[10].text = MainVars.languageString("YOU WILL EARN", "VOCÊ GANHARÁ", "GANARÁS");
        languageText[11].text = MainVars.languageString("PURCHASE IT NOW", "COMPRAR AGORA", "COMPRAR AHORA");
        languageText[12].text = MainVars.languageString("RETURN", "VOLTAR", "VOLVER");

        languageText[13].text = MainVars.languageString("PICK UP YOUR", "PEGUE SUA", "RECOGE TU");
        languageText[14].text = MainVars.languageString("REWARD!", "RECOMPENSA!", "RECOMPENSA");
        languageText[15].text = MainVars.languageString("GET IT NOW", "PEGAR", "RECOGER");

        languageText[16].text = MainVars.languageString("PICK UP YOUR", "PEGUE SUA", "RECOGE TU");
        languageText[17].text = MainVars.languageString("WEEKLY REWARD!", "RECOMPENSA SEMANAL!", "RECOMPENSA SEMANAL");
        languageText[18].text = MainVars.languageString("GET IT NOW", "PEGAR", "RECOGER");

        languageText[19].text = MainVars.languageString("STOP", "PARAR", "PARAR");
        languageText[20].text = MainVars.languageString("LEVEL COMPLETED", "NÍVEL COMPLETO", "NIVEL COMPLETO");

        languageText[21].text = MainVars.languageString("PURCHASE 40", "COMPRE 40", "COMPRE 40");
        languageText[22].text = MainVars.languageString("DONUTS FOR", "DONUTS POR", "DONUTS POR");
        languageText[23].text = MainVars.languageString("PURCHASE", "COMPRAR", "COMPRAR");
        languageText[24].text = MainVars.languageString("RETURN", "VOLTAR", "VOLVER");

        languageText[25].text = MainVars.languageString("YOU MAY NEED THIS", "VOCÊ PODE PRECISAR", "PUEDES NECESITAR");
        languageText[26].text = MainVars.languageString("PURCHASE", "COMPRAR", "COMPRAR");
        languageText[27].text = MainVars.languageString("CONTINUE", "CONTINUAR", "CONTINUAR");
        languageText[28].text = MainVars.languageString("ANYWAY", "MESMO ASSIM", "ASÍ MISMO");

        languageText[29].text = MainVars.languageString("PURCHASE ALL STARS FOR THIS LEVEL", "COMPRAR TODAS AS ESTRELAS PARA ESTE NÍVEL", "COMPRAR TODAS LAS ESTRELLAS PARA ESTE NIVEL");
        languageText[30].text = MainVars.languageString("PURCHASE", "COMPRAR", "COMPRAR");
        languageText[31].text = MainVars.languageString("RETURN", "VOLTAR", "VOLVER");
    }

    /// <summary>
    /// Builds the tour's tip stops by scanning the board row by row; each kind of tip is added at
    /// most once, at the first matching cell, and each stop starts where the one before it ended.
    /// </summary>
    void setTips()
    {
        int i;
        bool tipTransform = false;
        bool tipBall = false;
        bool tipItem = false;
        bool tipTakeItem = false;
        bool tipOpenDoor = false;
        bool tipDoor = false;

        List<bool> tipGadgets = new List<bool>();
        // The first tip's segment starts at the board centre: half the board width across and half
        // its height down.
        Vector2 tempStart = new Vector2(MainVars.sceneX * 0.5f * MainVars.cellDrift, (0 - MainVars.sceneY) * 0.5f * MainVars.cellDrift);
        
        tipList.Clear();

        // With tips off the list stays empty, and loadScene then adds just the single pan to the
        // start cell.
        if (showTips == true)
        {
            tipGadgets.Clear();
            for (i = 0; i < MainVars.collectItems.Count; i++)
            {
                tipGadgets.Add(false);
            }

            for (int j = 0; j < MainVars.sceneY; j++)
            {
                for (int k = 0; k < MainVars.sceneX; k++)
                {
                    int tempFunction = -1;
                    int tempIndex = (j * MainVars.sceneX) + k;
                    Vector2 tempEnd = new Vector2(k * MainVars.cellDrift, (0 - j) * MainVars.cellDrift);

                    // Cells with no object keep -1, which matches none of the tip cases.
                    if (MainVars.sceneBuffer[tempIndex].objectIndex >= 0)
                    {
                        tempFunction = MainVars.objectBuffer[MainVars.sceneBuffer[tempIndex].objectIndex].objectControl.objectFunction;
                    }

                    // The row and door tips appear only on level 1; the enemy and item tips appear
                    // on any level once tips are shown.
                    if ((tempFunction == 0) && (MainVars.playerLevel == 1))
                    {
                        if (tipTransform == false)
                        {
                            tipTransform = true;

                            tipList.Add(new TipData(tempStart, tempEnd, MainVars.languageString("ALIGN 3 BALLS OF SAME COLOR IN HORIZONTAL TO TRANSFORM THEM IN STARS", "ALINHE 3 BOLAS DA MESMA COR EM HORIZONTAL PARA TRANSFORMÁ-LAS EM ESTRELAS", "ALINEE 3 BOLAS DEL MISMO COLOR EN HORIZONTAL PARA TRANSFORMARLAS EN ESTRELLAS")));
                            tempStart = tempEnd;
                        }
                    }

                    if ((tempFunction == 4) && (MainVars.playerLevel == 1))
                    {
                        if (tipOpenDoor == false)
                        {
                            tipOpenDoor = true;

                            tipList.Add(new TipData(tempStart, tempEnd, MainVars.languageString("TAKE THE NUMBER OF STARS NECESSARY TO OPEN THE DOOR", "PEGUE O NÚMERO DE ESTRELAS NECESSÁRIO PARA ABRIR A PORTA", "TOME EL NÚMERO DE ESTRELLAS NECESARIO PARA ABRIR LA PUERTA")));
                            tempStart = tempEnd;
                        }
                    }

                    if (tempFunction == 11)
                    {
                        if(tipBall == false)
                        {
                            tipBall = true;

                            tipList.Add(new TipData(tempStart, tempEnd, MainVars.languageString("DROP A BALL OVER YOUR ENEMIES TO ELIMINATE THEM", "DERRUBE UMA BOLA SOBRE SEUS INIMIGOS PARA ELIMINÁ-LOS", "TIRA UNA BOLA SOBRE TUS ENEMIGOS PARA ELIMINARLOS")));
                            tempStart = tempEnd;
                        }
                    }

                    if (tempFunction == 12)
                    {
                        if (tipItem == false)
                        {
                            tipItem = true;

                            tipList.Add(new TipData(tempStart, tempEnd, MainVars.languageString("DROP A BALL OVER THIS ITEM AND TRY YOUR LUCKY", "DERRUBE UMA BOLA SOBRE ESTE ÍTEM E TENTE SUA SORTE", "TIRA UNA BOLA SOBRE ESTE ARTÍCULO Y PRUEBA TU SUERTE")));
                            tempStart = tempEnd;
                        }
                    }

                    if (tempFunction == 13)
                    {
                        if (tipTakeItem == false)
                        {
                            tipTakeItem = true;

                            tipList.Add(new TipData(tempStart, tempEnd, MainVars.languageString("TAKE THIS ITEM AND TRY YOUR LUCKY", "PEGUE ESTE ÍTEM E TENTE SUA SORTE", "TOMA ESTE ARTÍCULO Y PRUEBA TU SUERTE")));
                            tempStart = tempEnd;
                        }
                    }

                    if ((MainVars.sceneBuffer[tempIndex].objectType == 4) && (MainVars.playerLevel == 1) && (tipDoor == false))
                    {
                        tipDoor = true;

                        tipList.Add(new TipData(tempStart, tempEnd, MainVars.languageString("YOUR GOAL IS TO GO THROUGH THIS DOOR AND GO TO THE NEXT LEVEL WHEN YOU HAVE SUFFICIENT STARS", "SEU OBJETIVO É PASSAR POR ESTA PORTA E IR PARA A PRÓXIMA FASE QUANDO TIVER ESTRELAS SUFICIENTES", "TU OBJETIVO ES PASAR POR ESTA PUERTA E IR PARA EL SIGIENTE NIVEL CUANDO TENGAS ESTRELLAS SUFICIENTES")));
                        tempStart = tempEnd;
                    }

                    // One tip per gadget kind, at the first cell whose getGadget returns that
                    // gadget's index, using the text from MainVars.collectItems.
                    for (i = 0; i < MainVars.collectItems.Count; i++)
                    {
                        if (tipGadgets[i] == false)
                        {
                            if (MainVars.sceneBuffer[tempIndex].getGadget() == i)
                            {
                                tipGadgets[i] = true;
                                tipList.Add(new TipData(tempStart, tempEnd, MainVars.collectItems[i].tipText));
                                tempStart = tempEnd;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// True only when the player owns none of the gadget at gadgetIndex and at least one board cell
    /// holds it, which is when case 0 offers it.
    /// </summary>
    bool gadgetCheck()
    {
        bool itemFound = false;

        if (MainVars.collectItems[MainVars.gadgetIndex].itemQuantity < 1)
        {
            for (int i = 0; i < MainVars.sceneBuffer.Count; i++)
            {
                if (MainVars.sceneBuffer[i].getGadget() == MainVars.gadgetIndex)
                {
                    itemFound = true;
                    break;
                }
            }
        }

        return itemFound;
    }

    /// <summary>
    /// Calls setGadget on every cell after a gadget purchase.
    /// </summary>
    void gadgetOpen()
    {
        for (int i = 0; i < MainVars.sceneBuffer.Count; i++)
        {
            MainVars.sceneBuffer[i].setGadget();
        }
    }

    /// <summary>
    /// Moves both music volumes toward their targets by the frame time, so a full fade between 0
    /// and 1 takes about one second, each scaled by the player's music setting.
    /// </summary>
    void setMusic()
    {
        // music

        if (sndMusic != null)
        {
            if (musicVolume < musicVolumeTarget)
            {
                musicVolume += Time.deltaTime;
                if (musicVolume > musicVolumeTarget)
                {
                    musicVolume = musicVolumeTarget;
                }
                sndMusic.volume = musicVolume * MainVars.musicVolume;
                // Playback starts as soon as the volume rises, so setting the target to 1 is
                // enough to start the music.
                if (sndMusic.isPlaying == false)
                {
                    sndMusic.Play();
                }
            }
            else if (musicVolume > musicVolumeTarget)
            {
                musicVolume -= Time.deltaTime;
                if (musicVolume < musicVolumeTarget)
                {
                    musicVolume = musicVolumeTarget;
                    sndMusic.Stop();
                }
                sndMusic.volume = musicVolume * MainVars.musicVolume;
            }
        }

        // level

        if (sndLevel != null)
        {
            if (levelVolume < levelVolumeTarget)
            {
                levelVolume += Time.deltaTime;
                if (levelVolume > levelVolumeTarget)
                {
                    levelVolume = levelVolumeTarget;
                }
                // Level music follows the same rules with its own target, which case 2 raises for
                // the level-complete window and lowers before loading.
                sndLevel.volume = levelVolume * MainVars.musicVolume;
                if (sndLevel.isPlaying == false)
                {
                    sndLevel.Play();
                }
            }
            else if (levelVolume > levelVolumeTarget)
            {
                levelVolume -= Time.deltaTime;
                if (levelVolume < levelVolumeTarget)
                {
                    levelVolume = levelVolumeTarget;
                    sndLevel.Stop();
                }
                sndLevel.volume = levelVolume * MainVars.musicVolume;
            }
        }
    }
}
