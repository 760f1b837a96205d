/// <summary>
/// Runs the main menu as a frame-by-frame state machine. Update first waits out timeCounter while
/// easing the music volume toward a target. When the counter reaches exactly zero, it runs the step
/// chosen by controlCode. Fade-in leads to step 98, which unlocks the menu buttons, and then to a
/// once-per-second poll in step 99 that may open a lives offer, a daily or weekly reward, or a
/// weekly-streak notice; step 97 idles while a window is open. Public handlers called by buttons
/// and windows close every window, lock or unlock the buttons through keyEnabled, and set the next
/// step; step 1 fades out and step 2 loads the game scene.
/// </summary>
[System.Serializable()]
public class MainMenuControl : UnityEngine.MonoBehaviour {
    /// <summary>
    /// Needs at least 28 entries, because setLanguage fills indices 0 to 27 in order.
    /// </summary>
    public UnityEngine.UI.Text[] languageText;
    public UnityEngine.UI.Text annunciatorText;
    public SelectLevelWindowControl wndLevel;
    public WindowControl wndLives;
    public WindowControl wndLivePurchase;
    public WindowControl wndDaily;
    public WindowControl wndWeek;
    public WindowControl wndAnnun;
    public PlayerWindowControl wndPlayer;
    public SettingsWindowControl wndSettings;
    public WarningWindowControl wndWarning;
    public UnityEngine.UI.Text wndLivesTimer;
    public UnityEngine.UI.Text wndLivesPrice;
    public UnityEngine.Purchasing.IAPButton wndLivesProduct;
    /// <summary>
    /// Menu buttons. Index 1 is enabled only when havePreviousGame accepts the saved game; openKeys
    /// enables all the others.
    /// </summary>
    public UnityEngine.UI.Button[] keyList;
    public UnityEngine.AudioSource sndMusic;
    public UnityEngine.Animator fadeAnimation;
    public UnityEngine.EventSystems.EventSystem eventSystem;
    /// <summary>
    /// True until the first Update, which runs one-time initialisation instead of the state
    /// machine.
    /// </summary>
    private bool isInit = true;
    private bool isFaded = true;
    /// <summary>
    /// Holds the scene load started by step 2.
    /// </summary>
    private UnityEngine.AsyncOperation async;
    /// <summary>
    /// Seconds left before the current controlCode step runs. It is clamped to exactly 0 so that
    /// the equality test in Update fires.
    /// </summary>
    private float timeCounter;
    /// <summary>
    /// Step of the state machine: 0 fade in, 1 fade out, 2 load the game scene, 3 lives-window
    /// poll, 97 idle with music easing, 98 unlock the menu, 99 reward poll.
    /// </summary>
    private int controlCode;
    /// <summary>
    /// Chooses what step 1 does after the fade; 0 leads to loading the game scene.
    /// </summary>
    private int exitCode;
    /// <summary>
    /// True while the main menu buttons accept input. Handlers called from windows instead expect
    /// it to be false.
    /// </summary>
    private bool keyEnabled;
    /// <summary>
    /// Current fade level from 0 to 1. It is multiplied by MainVars.musicVolume when applied to the
    /// audio source.
    /// </summary>
    private float musicVolume;
    private float musicVolumeTarget;
    /// <summary>
    /// Lets the out-of-lives purchase offer open on its own only once in this menu.
    /// </summary>
    private bool livesOffer = true;
    public virtual void Start() {
        // Scaled deltaTime is zero while timeScale is zero, so timeCounter would never count down
        // without this reset.
        UnityEngine.Time.timeScale = 1;
        UnityEngine.Application.targetFrameRate = 30;
        UnityEngine.Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;
        UnityEngine.Resources.UnloadUnusedAssets();
    }
    public virtual void Update() {
        // MainVars.Init runs before setLanguage, which reads MainVars values such as playerIndex
        // and collectItems. Initialized is set last because the menu-button handlers check it.
        // keyEnabled stays false until step 98, so the buttons stay locked through the fade-in.
        if (isInit) {
            CloudStore.cloudStart();
            MainVars.Init();
            isInit = false;
            this.setLanguage(true);
            this.openKeys();
            MainVars.Initialized = true;
            return;
        }
        // While waiting, only the music fade advances; no step runs until the counter lands on
        // exactly 0.
        if (0 < this.timeCounter) {
            this.timeCounter -= UnityEngine.Time.deltaTime;
            if (this.timeCounter <= 0) {
                this.timeCounter = 0;
            }
            this.setMusic();
            return;
        }
        // A step that sets timeCounter above 0 delays the next step. A step that leaves it at 0
        // runs again on the next frame.
        if (0 == this.timeCounter) {
            switch (this.controlCode) {
                case 0:
                    // Fades in over a one-second wait. At 0.5 volume per second, the music reaches
                    // only 0.5 in that time and keeps rising during the one-second waits of step
                    // 99.
                    this.fadeAnimation.SetTrigger("FadeIn");
                    this.timeCounter = 1f;
                    this.musicVolumeTarget = 1;
                    this.controlCode = 98;
                    break;
                case 1:
                    // Volume falls by 0.5 per second from 1, so the 2-second wait lets the music
                    // reach 0 and stop before the scene load.
                    this.fadeAnimation.SetTrigger("FadeOut");
                    this.musicVolumeTarget = 0;
                    this.timeCounter = 2f;
                    this.controlCode = 0;
                    switch (this.exitCode) {
                        case 0:
                            this.controlCode = 2;
                            break;
                    }
                    break;
                case 2:
                    this.async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("GameScene");
                    this.controlCode = 97;
                    break;
                // Runs while the lives window is open after a play attempt with no lives. A due
                // daily or weekly reward replaces that window. Otherwise the product id, price and
                // timer labels are refreshed and the check repeats after one second.
                case 3:
                    MainVars.dataLoad();
                    if (Rewards.checkDailyReward()) {
                        this.closeWindows();
                        this.wndDaily.windowOpen();
                        this.controlCode = 97;
                    }
                    else {
                        if (Rewards.checkWeekReward()) {
                            this.closeWindows();
                            this.wndWeek.windowOpen();
                            this.controlCode = 97;
                        }
                        else {
                            this.wndLivesProduct.productId = Rewards.getMarketID();
                            this.wndLivesPrice.text = Rewards.getPrice();
                            this.wndLivesTimer.text = Rewards.getTime();
                            this.timeCounter = 1f;
                        }
                    }
                    break;
                // Idles while a window is open; setMusic keeps easing the volume each frame until
                // a handler sets another step.
                case 97:
                    this.setMusic();
                    break;
                // Closes any window, re-enables the buttons and moves to the poll. The poll runs
                // on the next frame because timeCounter is 0.
                case 98:
                    this.keyEnabled = true;
                    this.timeCounter = 0;
                    this.closeWindows();
                    this.openKeys();
                    this.setFirst();
                    this.controlCode = 99;
                    break;
                // Checks in priority order: the one-time lives offer when lives are 0 or fewer,
                // then the daily reward, the weekly reward and the weekly-streak notice. The first
                // that applies locks the menu, opens its window and idles in step 97; if none
                // applies, the poll repeats after one second.
                case 99:
                    MainVars.dataLoad();
                    if (this.livesOffer && 0 >= MainVars.playerLives) {
                        this.livesOffer = false;
                        this.keyEnabled = false;
                        this.closeWindows();
                        this.closeKeys();
                        this.wndLivePurchase.windowOpen();
                        this.controlCode = 97;
                    }
                    else {
                        if (Rewards.checkDailyReward()) {
                            this.keyEnabled = false;
                            this.closeWindows();
                            this.closeKeys();
                            this.wndDaily.windowOpen();
                            this.controlCode = 97;
                        }
                        else {
                            if (Rewards.checkWeekReward()) {
                                this.keyEnabled = false;
                                this.closeWindows();
                                this.closeKeys();
                                this.wndWeek.windowOpen();
                                this.controlCode = 97;
                            }
                            else {
                                if (Rewards.checkWeekDay()) {
                                    this.keyEnabled = false;
                                    this.closeWindows();
                                    this.closeKeys();
                                    // Chooses singular or plural wording: with weekRewardCheck 3
                                    // the text says 3 consecutive DAYS, with 1 it says 1
                                    // consecutive DAY.
                                    if (1 < Rewards.weekRewardCheck) {
                                        this.annunciatorText.text = MainVars.languageString("PLAY JELLY MESS FOR MORE " + Rewards.weekRewardCheck.ToString("0") + " CONSECUTIVE DAYS TO GET YOUR WEEKLY REWARD", "JOGUE JELLY MESS POR MAIS " + Rewards.weekRewardCheck.ToString("0") + " DIAS CONSECUTIVOS E GANHE SUA RECOMPENSA SEMANAL", "JUEGUE JELLY MESS POR MÁS " + Rewards.weekRewardCheck.ToString("0") + " DIAS CONSECUTIVOS Y GANA TU RECOMPENSA SEMANAL");
                                    }
                                    else {
                                        this.annunciatorText.text = MainVars.languageString("PLAY JELLY MESS FOR MORE " + Rewards.weekRewardCheck.ToString("0") + " CONSECUTIVE DAY TO GET YOUR WEEKLY REWARD", "JOGUE JELLY MESS POR MAIS " + Rewards.weekRewardCheck.ToString("0") + " DIA CONSECUTIVO E GANHE SUA RECOMPENSA SEMANAL", "JUEGUE JELLY MESS POR MÁS " + Rewards.weekRewardCheck.ToString("0") + " DIA CONSECUTIVO Y GANA TU RECOMPENSA SEMANAL");
                                    }
                                    this.wndAnnun.windowOpen();
                                    this.controlCode = 97;
                                }
                                else {
                                    this.timeCounter = 1;
                                }
                            }
                        }
                    }
                    break;
            }
            return;
        }
    }
    public virtual void OnApplicationQuit() {
        // Quitting and pausing call addNotifications; regaining focus or resuming calls
        // clearNotifications.
        LANDAVELNotifications.addNotifications();
    }
    public virtual void OnApplicationFocus(bool hasFocus) {
        if (hasFocus) {
            LANDAVELNotifications.clearNotifications();
        }
    }
    public virtual void OnApplicationPause(bool pauseStatus) {
        if (pauseStatus) {
            LANDAVELNotifications.addNotifications();
            return;
        }
        LANDAVELNotifications.clearNotifications();
    }
    /// <summary>
    /// Shows the leaderboard and returns to step 98, so the menu unlocks on the next frame. It has
    /// no keyEnabled guard.
    /// </summary>
    public virtual void setLeaderboard() {
        this.timeCounter = 0;
        this.closeWindows();
        CloudStore.showLeaderboard();
        this.controlCode = 98;
    }
    /// <summary>
    /// Passes its guard only after setWindowWarning has set keyEnabled true. dataType 0 restores
    /// cloud data; any other value resets progress. keyEnabled is cleared first because menuReturn
    /// schedules step 98 only when it is false.
    /// </summary>
    public virtual void dataManager(int dataType) {
        if (this.keyEnabled) {
            this.keyEnabled = false;
            if (0 == dataType) {
                CloudStore.dataRestore();
            }
            else {
                MainVars.dataReset();
            }
            this.menuReturn();
        }
    }
    /// <summary>
    /// Acts only while the menu is locked, then sets keyEnabled true so that dataManager's guard
    /// passes when the warning is confirmed. For dataType 0, the code becomes 0 (restore prompt)
    /// only when the "jmsbuffer" entry exists and is longer than 14 characters; otherwise it
    /// becomes 2 (nothing to restore). Any other dataType is passed on unchanged with the reset
    /// prompt.
    /// </summary>
    public virtual void setWindowWarning(int dataType) {
        int warningCode = dataType;
        string warningText = System.String.Empty;
        if (!this.keyEnabled) {
            this.keyEnabled = true;
            this.timeCounter = 0;
            this.closeWindows();
            this.closeKeys();
            if (0 == dataType) {
                warningCode = 2;
                if (ZPlayerPrefs.HasDecryptedKey("jmsbuffer") && 14 < ZPlayerPrefs.GetStringKey("jmsbuffer").Length) {
                    warningCode = 0;
                }
                if (0 == warningCode) {
                    warningText = MainVars.languageString("DO YOU WANT TO RESTORE CLOUD DATA?", "DESEJA RESTAURAR OS DADOS DA NUVEM?", "¿DESEA RESTAURAR LOS DATOS DE LA NUBE?");
                }
                else {
                    warningText = MainVars.languageString("THERE ARE NO DATA TO RESTORE", "NÃO HÁ DADOS PARA RESTAURAR", "NO HAY DATOS PARA RESTAURAR");
                }
            }
            else {
                warningText = MainVars.languageString("DO YOU WANT TO RESET GAME PROGRESS?", "DESEJA REINICIAR O JOGO?", "¿DESEA REINICIAR EL JUEGO?");
            }
            this.wndWarning.windowOpen(warningCode, warningText);
            this.controlCode = 97;
        }
    }
    /// <summary>
    /// Settings idles in step 97, so the reward poll is paused while the settings window is open.
    /// </summary>
    public virtual void setWindowSettings() {
        if (this.keyEnabled && MainVars.Initialized) {
            this.keyEnabled = false;
            this.timeCounter = 0;
            this.closeWindows();
            this.closeKeys();
            this.wndSettings.windowOpen();
            this.controlCode = 97;
        }
    }
    /// <summary>
    /// Uses step 99, so the reward poll keeps running. A due reward or the lives offer can close
    /// this window and open its own.
    /// </summary>
    public virtual void setWindowPlayer() {
        if (this.keyEnabled && MainVars.Initialized) {
            this.keyEnabled = false;
            this.timeCounter = 0;
            this.closeWindows();
            this.closeKeys();
            this.wndPlayer.windowOpen();
            this.controlCode = 99;
        }
    }
    /// <summary>
    /// Like setWindowPlayer, step 99 keeps the poll running while the level window is open.
    /// </summary>
    public virtual void setWindowLevel() {
        if (this.keyEnabled && MainVars.Initialized) {
            this.keyEnabled = false;
            this.timeCounter = 0;
            this.closeWindows();
            this.closeKeys();
            this.wndLevel.windowOpen();
            this.controlCode = 99;
        }
    }
    /// <summary>
    /// Opens the lives purchase window from the menu. Step 99 keeps polling, so a due reward can
    /// replace it.
    /// </summary>
    public virtual void setLivesPurchase() {
        if (this.keyEnabled && MainVars.Initialized) {
            this.keyEnabled = false;
            this.timeCounter = 0;
            this.closeWindows();
            this.closeKeys();
            this.wndLivePurchase.windowOpen();
            this.controlCode = 99;
        }
    }
    /// <summary>
    /// Acts only in window mode; it schedules step 98 for the next frame to close windows and
    /// unlock the menu.
    /// </summary>
    public virtual void menuReturn() {
        if (!this.keyEnabled) {
            this.timeCounter = 0;
            this.controlCode = 98;
        }
    }
    /// <summary>
    /// Called while the menu is locked; keyEnabled is set true first so that repeated calls are
    /// ignored, and the chosen level is saved. With lives left, it fades out to the game (step 1,
    /// exit code 0). With none, it opens the lives window, clears keyEnabled again so that window's
    /// handlers accept input, and starts the step 3 poll.
    /// </summary>
    public virtual void menuGameOpen(int lvlIndex) {
        if (!this.keyEnabled) {
            this.keyEnabled = true;
            this.closeKeys();
            this.closeWindows();
            this.timeCounter = 0;
            MainVars.playerLevel = lvlIndex;
            MainVars.dataSave(false);
            MainVars.resumeLastGame = false;
            if (0 < MainVars.playerLives) {
                this.exitCode = 0;
                this.controlCode = 1;
            }
            else {
                this.keyEnabled = false;
                this.wndLives.windowOpen();
                this.controlCode = 3;
            }
        }
    }
    /// <summary>
    /// Sets resumeLastGame and fades out to load the game scene. This is the same path as
    /// menuGameOpen, but the saved level is left unchanged.
    /// </summary>
    public virtual void menuGameResume() {
        if (this.keyEnabled && MainVars.Initialized) {
            this.keyEnabled = false;
            this.closeKeys();
            this.closeWindows();
            this.timeCounter = 0;
            MainVars.resumeLastGame = true;
            this.exitCode = 0;
            this.controlCode = 1;
        }
    }
    /// <summary>
    /// Runs from the lives window. It loads data, calls Rewards.giveDailyReward and setDailyReward,
    /// saves, then fades out to the game.
    /// </summary>
    public virtual void purchaseLives() {
        if (!this.keyEnabled) {
            this.keyEnabled = true;
            this.closeKeys();
            this.closeWindows();
            this.timeCounter = 0;
            MainVars.dataLoad();
            Rewards.giveDailyReward();
            Rewards.setDailyReward();
            MainVars.dataSave(false);
            this.exitCode = 0;
            this.controlCode = 1;
        }
    }
    /// <summary>
    /// Adds 10, 30, 50 or 100 lives for index 0 to 3; any other index adds none, but the data is
    /// still saved. Unlike purchaseLives, it returns to the menu through step 98 instead of
    /// starting the game.
    /// </summary>
    public virtual void purchaseLivesPackage(int liveIndex) {
        if (!this.keyEnabled) {
            this.keyEnabled = true;
            this.closeKeys();
            this.closeWindows();
            this.timeCounter = 0;
            MainVars.dataLoad();
            switch (liveIndex) {
                case 0:
                    MainVars.playerLives += 10;
                    break;
                case 1:
                    MainVars.playerLives += 30;
                    break;
                case 2:
                    MainVars.playerLives += 50;
                    break;
                case 3:
                    MainVars.playerLives += 100;
                    break;
            }
            MainVars.dataSave(false);
            this.exitCode = 0;
            this.controlCode = 98;
        }
    }
    /// <summary>
    /// Marks the window as rewarded, then applies and saves the daily reward. It waits 2 seconds
    /// before step 98 unlocks the menu; keyEnabled is left for step 98 to set.
    /// </summary>
    public virtual void gameGetDailyReward() {
        if (!this.keyEnabled) {
            this.wndDaily.setReward();
            MainVars.dataLoad();
            Rewards.giveDailyReward();
            MainVars.dataSave(false);
            this.timeCounter = 2f;
            this.controlCode = 98;
        }
    }
    /// <summary>
    /// Weekly counterpart of gameGetDailyReward, with the same 2-second delay before the menu
    /// unlocks.
    /// </summary>
    public virtual void gameGetWeekReward() {
        if (!this.keyEnabled) {
            this.wndWeek.setReward();
            MainVars.dataLoad();
            Rewards.giveWeekReward();
            MainVars.dataSave(false);
            this.timeCounter = 2f;
            this.controlCode = 98;
        }
    }
    /// <summary>
    /// Closes all nine windows whichever is open, so callers need not track the current one.
    /// </summary>
    private void closeWindows() {
        this.wndLevel.windowClose();
        this.wndLives.windowClose();
        this.wndDaily.windowClose();
        this.wndWeek.windowClose();
        this.wndPlayer.windowClose();
        this.wndSettings.windowClose();
        this.wndWarning.windowClose();
        this.wndAnnun.windowClose();
        this.wndLivePurchase.windowClose();
    }
    /// <summary>
    /// Makes every menu button non-interactable.
    /// </summary>
    private void closeKeys() {
        this.setFirstNull();
        for (int i = 0; i < this.keyList.Length; i++) {
            this.keyList[i].interactable = false;
        }
    }
    /// <summary>
    /// Re-enables the buttons, with index 1 depending on havePreviousGame, and clears each button's
    /// highlighted sprite.
    /// </summary>
    private void openKeys() {
        for (int i = 0; i < this.keyList.Length; i++) {
            if (1 == i) {
                this.keyList[i].interactable = this.havePreviousGame();
            }
            else {
                this.keyList[i].interactable = true;
            }
            UnityEngine.UI.SpriteState spriteStateRef = this.keyList[i].spriteState;
            spriteStateRef.highlightedSprite = null;
            this.keyList[i].spriteState = spriteStateRef;
        }
    }
    /// <summary>
    /// Accepts the "last_game" entry only when it is longer than 40 characters and its grid matches
    /// its header. The layout read here is 2 digits, a 4-digit player level, 21 skipped characters,
    /// 2 digits of columns, 2 of rows, then the grid at 5 characters per cell. For example, 10
    /// columns and 12 rows need exactly 600 characters after the 31-character header, 631 in all.
    /// The saved player level must also not exceed MainVars.gameLevel.
    /// </summary>
    private bool havePreviousGame() {
        bool result = ZPlayerPrefs.HasKey("last_game");
        if (result) {
            string str = ZPlayerPrefs.GetString("last_game");
            if (40 < str.Length) {
                int initialLevel = System.Int32.Parse(str.Substring(0, 2));
                str = str.Substring(2);
                int playerLevel = System.Int32.Parse(str.Substring(0, 4));
                str = str.Substring(4);
                str = str.Substring(2);
                str = str.Substring(2);
                str = str.Substring(2);
                str = str.Substring(3);
                str = str.Substring(4);
                str = str.Substring(2);
                str = str.Substring(2);
                str = str.Substring(2);
                str = str.Substring(2);
                int gameColums = System.Int32.Parse(str.Substring(0, 2));
                str = str.Substring(2);
                int gameRows = System.Int32.Parse(str.Substring(0, 2));
                str = str.Substring(2);
                int gridLength = gameColums * gameRows * 5;
                if (gridLength != str.Length || playerLevel > MainVars.gameLevel) {
                    result = false;
                }
            }
            else {
                result = false;
            }
        }
        return result;
    }
    private void setFirst() {
    }
    private void setFirstNull() {
    }
    /// <summary>
    /// When imageSet is true, loads the "player" sprite for the current playerIndex (for example
    /// "player2" for index 2) and gives it to the daily, weekly and lives purchase windows. Each
    /// label gets English, Portuguese and Spanish variants through MainVars.languageString.
    /// </summary>
    public virtual void setLanguage(bool imageSet) {
        if (imageSet) {
            UnityEngine.Sprite tmpImage = FileManager.spriteLoad("player" + MainVars.playerIndex.ToString("0"));
            this.wndDaily.setSmallImage(tmpImage);
            this.wndWeek.setSmallImage(tmpImage);
            this.wndLivePurchase.setImage(tmpImage);
        }
        this.languageText[0].text = MainVars.languageString("LEVEL SELECT", "SELECIONE O NÍVEL", "ELIJA EL NIVEL");
        this.languageText[1].text = MainVars.languageString("YOU WILL EARN", "VOCÊ GANHARÁ", "GANARÁS");
        this.languageText[2].text = MainVars.languageString("PURCHASE IT NOW", "COMPRAR AGORA", "COMPRAR AHORA");
        this.languageText[3].text = MainVars.languageString("RETURN", "VOLTAR", "VOLVER");
        this.languageText[4].text = MainVars.languageString("PICK UP YOUR", "RECEBA SUA", "RECIBE TU");
        this.languageText[5].text = MainVars.languageString("REWARD!", "RECOMPENSA!", "RECOMPENSA");
        this.languageText[6].text = MainVars.languageString("GET IT NOW", "RECEBER", "RECIBIR");
        this.languageText[7].text = MainVars.languageString("PICK UP YOUR", "RECEBA SUA", "RECIBE TU");
        this.languageText[8].text = MainVars.languageString("WEEKLY REWARD!", "RECOMPENSA SEMANAL!", "RECOMPENSA SEMANAL");
        this.languageText[9].text = MainVars.languageString("GET IT NOW", "RECEBER", "RECIBIR");
        this.languageText[10].text = MainVars.languageString("CHARACTER SELECT", "PERSONAGEM", "PERSONAJE");
        this.languageText[11].text = MainVars.languageString("OK", "OK", "OK");
        this.languageText[12].text = MainVars.languageString("PURCHASE NOW", "COMPRAR AGORA", "COMPRAR AHORA");
        this.languageText[13].text = MainVars.languageString("PLAY", "JOGAR", "JUGAR");
        this.languageText[14].text = MainVars.languageString("CONTINUE GAME", "CONTINUAR JOGO", "CONTINUAR JUEGO");
        this.languageText[15].text = MainVars.languageString("CHARACTER SELECT", "PERSONAGEM", "PERSONAJE");
        this.languageText[16].text = MainVars.languageString("SETTINGS", "AJUSTES", "AJUSTES");
        this.languageText[17].text = MainVars.languageString("SETTINGS", "AJUSTES", "AJUSTES");
        this.languageText[18].text = MainVars.languageString("MUSIC VOLUME", "VOLUME DA MÚSICA", "VOLUMEN DE LA MÚSICA");
        this.languageText[19].text = MainVars.languageString("FX VOLUME", "VOLUME DOS EFEITOS", "VOLUMEN DE LOS EFECTOS");
        this.languageText[20].text = MainVars.languageString("RESTORE CLOUD DATA", "RESTAURAR DADOS DA NUVEM", "RESTAURAR DATOS DE LA NUBE");
        this.languageText[21].text = MainVars.languageString("LANGUAGE", "IDIOMA", "IDIOMA");
        this.languageText[22].text = MainVars.languageString("SHOW GAME TIPS", "MOSTRAR DICAS DO JOGO", "MOSTRAR CONSEJOS");
        this.languageText[23].text = MainVars.languageString("RESET GAME PROGRESS", "REINICIAR JOGO", "REINICIAR EL JUEGO");
        this.languageText[24].text = MainVars.languageString("YES", "SIM", "SÍ");
        this.languageText[25].text = MainVars.languageString("NO", "NÃO", "NO");
        this.languageText[26].text = MainVars.languageString("PURCHASE LIVES", "COMPRAR VIDAS", "COMPRAR VIDAS");
        this.languageText[27].text = MainVars.languageString("SPECIAL OFFER", "OFERTA ESPECIAL", "OFERTA ESPECIAL");
        // collectItems needs at least five entries; each gets a short and a long description.
        MainVars.collectItems[0].setText(MainVars.languageString("GETS INVENCIBLE FOR 20 SECONDS", "FIQUE INVENCÍVEL POR 20 SEGUNDOS", "QUEDATE IVENCIBLE POR 20 SEGUNDOS"), MainVars.languageString("TAKE THIS ITEM AND GETS INVENCIBLE FOR 20 SECONDS", "PEGUE ESTE ÍTEM E FIQUE INVENCÍVEL POR 20 SEGUNDOS", "TOMA ESTE ARTÍCULO Y QUEDATE IVENCIBLE POR 20 SEGUNDOS"));
        MainVars.collectItems[1].setText(MainVars.languageString("TRANSFORM ALL NEAR BALLS IN STARS", "TRANSFORME TODAS AS BOLAS PRÓXIMAS A VOCÊ EM ESTRELAS", "TRANSFORMA TODAS LAS BOLAS CERCANAS EN ESTRELLAS"), MainVars.languageString("TAKE THIS ITEM AND TRANSFORM ALL NEAR BALLS IN STARS", "PEGUE ESTE ÍTEM E TRANSFORME TODAS AS BOLAS PRÓXIMAS A VOCÊ EM ESTRELAS", "TOMA ESTE ARTÍCULO Y TRANSFORMA TODAS LAS BOLAS CERCANAS EN ESTRELLAS"));
        MainVars.collectItems[2].setText(MainVars.languageString("KILL ALL NEAR ENEMIES", "MATE TODOS OS INIMIGOS PRÓXIMOS A VOCÊ", "MATA A TODOS LOS ENEMIGOS CERCANOS A TI"), MainVars.languageString("TAKE THIS ITEM AND ELIMINATE ALL NEAR ENEMIES", "PEGUE ESTE ÍTEM E ELIMINE TODOS OS INIMIGOS PRÓXIMOS A VOCÊ", "TOMA ESTE ARTÍCULO Y ELIMINA TODOS LOS ENEMIGOS CERCANOS A TI"));
        MainVars.collectItems[3].setText(MainVars.languageString("WHEN YOU HAVE LESS THAN 1 MINUTE GET MORE 60 SECONDS", "QUANDO SEU TEMPO FOR MENOR QUE 1 MINUTO TENHA MAIS 60 SEGUNDOS", "CUANDO EL TIEMPO SEA MENOR QUE 1 MINUTO TENGA 60 SEGUNDOS MÁS"), MainVars.languageString("TAKE THIS ITEM WHEN YOU HAVE LESS THAN 1 MINUTE AND GET MORE 60 SECONDS", "PEGUE ESTE ÍTEM QUANDO SEU TEMPO FOR MENOR QUE 1 MINUTO E TENHA MAIS 60 SEGUNDOS", "TOMA ESTE ARTÍCULO CUANDO EL TIEMPO SEA MENOR QUE 1 MINUTO Y TENGA 60 SEGUNDOS MÁS"));
        MainVars.collectItems[4].setText(MainVars.languageString("TRANSFORM ALL NEAR FREE SPACE IN JELLY", "TRANSFORME OS ESPAÇOS LIVRES EM GELATINA", "TRANSFORMA LOS ESPACIOS LIBRES EN GELATINA"), MainVars.languageString("TAKE THIS ITEM AND TRANSFORM ALL NEAR FREE SPACE IN JELLY", "PEGUE ESTE ÍTEM E TRANSFORME OS ESPAÇOS LIVRES EM GELATINA", "TOMA ESTE ARTÍCULO Y TRANSFORMA LOS ESPACIOS LIBRES EN GELATINA"));
    }
    /// <summary>
    /// Moves musicVolume toward musicVolumeTarget at 0.5 per second of deltaTime, clamping at the
    /// target. A rising volume starts playback if needed. A falling volume stops playback only on
    /// the frame it is clamped, so a fade from 1 to 0 takes 2 seconds and then silences the source.
    /// Does nothing if no source is assigned.
    /// </summary>
    private void setMusic() {
        if (null != this.sndMusic) {
            if (this.musicVolume < this.musicVolumeTarget) {
                this.musicVolume += UnityEngine.Time.deltaTime * 0.5f;
                if (this.musicVolume > this.musicVolumeTarget) {
                    this.musicVolume = this.musicVolumeTarget;
                }
                this.sndMusic.volume = this.musicVolume * MainVars.musicVolume;
                if (!this.sndMusic.isPlaying) {
                    this.sndMusic.Play();
                }
            }
            else {
                if ((this.musicVolume > this.musicVolumeTarget)) {
                    this.musicVolume -= UnityEngine.Time.deltaTime * 0.5f;
                    if (this.musicVolume < this.musicVolumeTarget) {
                        this.musicVolume = this.musicVolumeTarget;
                        this.sndMusic.Stop();
                    }
                    this.sndMusic.volume = this.musicVolume * MainVars.musicVolume;
                }
            }
        }
    }
    public virtual void Main() {
    }
    /// <summary>
    /// Sets the same flag values as the field initialisers.
    /// </summary>
    public MainMenuControl() {
        this.isInit = true;
        this.isFaded = true;
        this.livesOffer = true;
    }
}
