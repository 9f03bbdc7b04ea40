/*
 * Drives the whole app as one state machine over UI panels. It fetches each panel's script from
 * objects assigned in the Inspector and hands each panel this controller; button handlers and the
 * Escape key then route back through it. The current panel is held in _eScene, which only setScene
 * writes. Most show/hide pairs read _eScene to choose where to return, for example options opened
 * from the menu versus from the game-mode panel. Transitions usually hide one panel with a delay
 * and start a coroutine that shows the next one after a wait; music and sound switches persist in
 * PlayerPrefs, and level choice reaches the game scene through static TmpData fields.
 */
using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Needs an AudioSource on the same GameObject, because init fetches it with GetComponent and every
/// music call uses it.
/// </summary>
public class AppController : MonoBehaviour
{

	/// <summary>
	/// Panel holders, music clips and gallery colours are assigned in the Inspector and read during
	/// init, so they must be set before Awake runs.
	/// </summary>
	public Scenes _scenes;
	public Music  _music;
    public GameColors _colors;

    /// <summary>
    /// Each of these objects must carry the component that init fetches from it: ShakeCamera,
    /// ConfigManager, LvlLockController, AtchievementsController, NewRecordController and
    /// HorizontController.
    /// </summary>
    public GameObject _goMainCamera;
    public GameObject _goConfig;
	public GameObject _goLockedLevel;
	public GameObject _goAchievementUnlocked;
	public GameObject _goNewRecord;
	public GameObject _goHorizont;

    private ConfigManager _configManager;

    /// <summary>
    /// Paired members such as _eOptions and _eOptions_GameMode name the same panel reached from the
    /// menu or from the game-mode panel. The hide handlers use that pairing to reopen the right
    /// origin.
    /// </summary>
    public enum eScene
    {
        _eMenu,
        _eGameMode,
        _eGame,
        _eGamePause,
        _eOptions,
        _eOptions_GameMode,
        _eGallery,
        _eGallery_GameMode,
        _eGameOver,
        _ePause,
        _eLevels,
        _eLevels_Classic,
        _eCredits,
        _eCredits_GameMode,
        _eInstructions,
        _eInstructionsGame,
        _eInstructionsGameMode,
        _eGoals,
        _eQuickView,
        _eLoad,
        _eMiniGameGameMode,
        _eMiniGameMenu,
        _eMyBestWarrior
    }

    // scene
    public AppController.eScene _eScene;

    // music
    private bool _bEnableMusic;
    // sounds
    private bool _bEnableSound;
    

    /// <summary>
    /// Mirrors Data.LoadFirstCharacter and gates the one-time detour to the gallery in
    /// goToMenuFromGame.
    /// </summary>
    private bool _bWasFirstCharacter;
    /// <summary>
    /// Set when the tutorial level starts from showGameMode. While it is true, udpateBackBtn
    /// ignores Escape, and the first backStep clears it.
    /// </summary>
    private bool _bTutorial;

    /// <summary>
    /// Decided once in init from graphics memory and device model, and read through IsLowendDevice.
    /// </summary>
    private bool _bLowendDevice;

    private AudioSource _audioSource;

    private SceneMenu         _sceneMenu;
    private SceneGame         _sceneGame;
    private SceneGameMode     _sceneGameMode;
    private ScenePause        _sceneGamePause;
    private SceneGallery      _sceneGallery;
    private SceneOptions      _sceneOptions;
    private SceneGameOver     _sceneGameOver;
    private SceneInstruction  _sceneInstruction;
    private SceneCredits      _sceneCredits;
    private SceneLevels       _sceneLevels;
    private SceneLevelsClassic       _sceneLevelsClassic;
    private SceneQuickView    _sceneQuickView;
    private ScenePexesso      _scenePexesso;
    private SceneIntro        _sceneIntro;

    private LvlLockController _scrLocked;
	private AtchievementsController _scrAchievementController;
	private NewRecordController _scrNewRecord;
	private ShakeCamera _scrShakeCamera;
    private HorizontController _scrHorizontController;


    /// <summary>
    /// Written only by setScene, when the two level lists or the game-mode panel are entered.
    /// </summary>
    private bool isInEndless = false;
    private bool isInLevels = false;
    private float timeInMode;
    /// <summary>
    /// Is -1 for classic runs and holds the story level id otherwise. showGameOver and
    /// showGameOverAfter compare it with 80.
    /// </summary>
    private int levelID;

    /// <summary>
    /// While this is true, udpateBackBtn returns before checking any key. LockEscapeButton sets it
    /// and clears it again.
    /// </summary>
    private bool escapeLocked;


    private void Awake()
    {    
        // All setup happens once, here, through init.
        init();
    }

    private void Update()
    {
        // Escape is polled every frame, so back navigation never waits on a UI event.
        udpateBackBtn();

		if(_eScene == eScene._eGame && Input.GetKeyDown(KeyCode.P))
		{
			_sceneGame.WinThisFuckenLevel();
		}
    }

		public void playcard()
	{
		// Sets the state to _eMiniGameMenu, so Escape goes through HidePuzzle, which returns to
		// the gallery rather than the menu.
		setScene(eScene._eMiniGameMenu);
		_sceneMenu.Hide(true);
		_scenePexesso.Show();
		_scenePexesso.Play();
	}

    private void OnApplicationPause(bool pauseStatus)
    {
        // Sending the app to the background during play pauses the game, and through showPause
        // this also saves a classic level.
        if (pauseStatus && _eScene == eScene._eGame)
            showPause();
    }

    private void init()
    {
        // A device counts as low-end with 128 MB or less of graphics memory, or when its model
        // string contains one particular device name.
        if(SystemInfo.graphicsMemorySize <= 128)
        {
            _bLowendDevice = true;
        }
        else if(SystemInfo.deviceModel.Contains("Desire X"))
        {
            _bLowendDevice = true;
        }
        Application.targetFrameRate = 60;
        Data.setAchievementData();

        // ConfigManager, camera shake and the popup controllers are initialised before the panel
        // scripts.
        _configManager = _goConfig.GetComponent<ConfigManager>();
        _configManager.init();

        _scrShakeCamera = _goMainCamera.GetComponent<ShakeCamera>();
        _scrShakeCamera.Init();

		_scrLocked = _goLockedLevel.GetComponent<LvlLockController>();
        _scrLocked.Init(this);

		_scrNewRecord = _goNewRecord.GetComponent<NewRecordController>();
		_scrNewRecord.Init(this);

		_scrAchievementController = _goAchievementUnlocked.GetComponent<AtchievementsController>();
        _scrAchievementController.Init(this);

        // HorizontController gets no Init call; only ActivateHorizont and DeactivateHorizont are
        // used on it.
        _scrHorizontController = _goHorizont.GetComponent<HorizontController>();

        _audioSource = GetComponent<AudioSource>();

        // Read once at start, so goToMenuFromGame can test it without going back to storage.
        _bWasFirstCharacter = Data.LoadFirstCharacter();

        // Scene scripts must be fetched before loadSettings and the intro, because those paths
        // call into _sceneMenu and _sceneGame.
        initScenesScipts();

        loadSettings();

		// The menu track starts only when music is enabled in the settings loadSettings just read.
		if (_bEnableMusic) {
			playMusic(_music._acMusicMenu);
		}

        // Every panel is turned off first, so only the intro is visible; it opens the menu when it
        // ends, and the menu's Play calls showGameMode.
        disableAllScenes();

        _sceneIntro.PlayIntro();

        
    }


    /// <summary>
    /// Fetches fourteen panel scripts from the Scenes holder, then calls each one's init or Init
    /// with this controller.
    /// </summary>
    private void initScenesScipts()
    {
        _sceneMenu = _scenes._sceneMenu.GetComponent<SceneMenu>();
        _sceneGame = _scenes._sceneGame.GetComponent<SceneGame>();
        _sceneGallery = _scenes._sceneGallery.GetComponent<SceneGallery>();
        _sceneOptions = _scenes._sceneOptions.GetComponent<SceneOptions>();
        _sceneGameOver = _scenes._sceneGameOver.GetComponent<SceneGameOver>();
        _sceneGamePause = _scenes._scenePause.GetComponent<ScenePause>();
        _sceneInstruction = _scenes._sceneInstructions.GetComponent<SceneInstruction>();
        _sceneGameMode = _scenes._sceneGameMode.GetComponent<SceneGameMode>();
        _sceneCredits = _scenes._sceneCredits.GetComponent<SceneCredits>();
        _sceneLevels = _scenes._sceneLevels.GetComponent<SceneLevels>();
        _sceneLevelsClassic = _scenes._sceneLevelsClassic.GetComponent<SceneLevelsClassic>();
        _sceneQuickView = _scenes._sceneView.GetComponent<SceneQuickView>();
        _scenePexesso = _scenes._scenePexesso.GetComponent<ScenePexesso>();
        _sceneIntro = _scenes._sceneIntro.GetComponent<SceneIntro>();

        _sceneMenu.init(this);
        _sceneGame.init(this);
        _sceneGameOver.Init(this);
        _sceneGallery.init(this);
        _sceneOptions.init(this);
        _sceneGamePause.init(this);
        _sceneInstruction.Init(this);
        _sceneGameMode.Init(this);
        _sceneCredits.Init(this);
        _sceneLevels.Init(this);
        _sceneLevelsClassic.Init(this);
        _sceneQuickView.Init(this);
        _scenePexesso.Init(this);
        _sceneIntro.Init(this);

    }

    /// <summary>
    /// Deactivates the GameObjects of the listed panels. The intro's object is not among them, so
    /// the intro can still play.
    /// </summary>
    private void disableAllScenes()
    {
        _sceneMenu.gameObject.SetActive(false);
        _sceneGame.gameObject.SetActive(false);
        _sceneGameMode.gameObject.SetActive(false);
        _sceneGameOver.gameObject.SetActive(false);
        _sceneGamePause.gameObject.SetActive(false);
        _sceneGallery.gameObject.SetActive(false);
        _sceneOptions.gameObject.SetActive(false);
        _sceneInstruction.gameObject.SetActive(false);
        _sceneCredits.gameObject.SetActive(false);
        _sceneLevels.gameObject.SetActive(false);
        _sceneQuickView.gameObject.SetActive(false);
        _scenePexesso.gameObject.SetActive(false);
    }

    



    private void loadSettings()
    {
        // A stored 0 means on. PlayerPrefs.GetInt returns 0 for a missing key, so on first run
        // both music and sounds start enabled. setMusic and setSounds write 1 to switch them off.
        _bEnableMusic = PlayerPrefs.GetInt("music") == 0 ? true : false;
        _bEnableSound = PlayerPrefs.GetInt("sounds") == 0 ? true : false;
    }

    // interface methods

    public void showMenu()
    {
        // Shows the menu with its logo and records the state, with no delay or coroutine.
        _sceneMenu.show(true);

        setScene(eScene._eMenu);
    }

    public void showOption()
    {
        setScene(eScene._eOptions);
        // The menu begins a 0.2 s hide, and the options panel appears by coroutine once the same
        // 0.2 s have passed.
        _sceneMenu.hideWithDelay(0.2f, true);

        StartCoroutine(WaitForShowOptions(0.2f));
    }

    public void showOptionFromGameMode()
    {
        // Records the game-mode origin, so hideOption, showInstruction and showCredits later
        // return to the game-mode panel.
        setScene(eScene._eOptions_GameMode);
        _sceneGameMode.hideWithDelay(0.2f, true, true);
        StartCoroutine(WaitForShowOptions(0.2f));
    }

    public void showGameMode()
    {
        // With the tutorial flag set, the menu hides almost at once and the first classic level
        // starts directly, skipping the game-mode panel. Otherwise the game-mode panel appears 0.2
        // s after the menu starts its 0.4 s hide.
        if(Data.LoadTurorial())
        {
            _sceneMenu.hideWithDelay(0.01f, true);
            firstPlay();
            _bTutorial = true;
        }
        else
        {
            setScene(eScene._eGameMode);
            _sceneMenu.hideWithDelay(0.4f, false);
            StartCoroutine(WaitForShowGameMode(0.2f, true));
        }
    }

    public void showGallery()
    {
        // Only the menu and game-mode states change the scene. From any other state the gallery
        // opens while _eScene stays as it was.
        if(_eScene == eScene._eMenu)
        {
            setScene(eScene._eGallery);
            _sceneMenu.hide();

            Debug.Log("1");
        }
        else if (_eScene == eScene._eGameMode)
        {
            Debug.Log("w");
            setScene(eScene._eGallery_GameMode);
            _sceneGameMode.hideWithDelay(0.1f, true, true);
        }

        _sceneGallery.show();
        // Opening the gallery switches the achievement notification off.
        _scrAchievementController.setNotification(false);
    }

	/// <summary>
	/// Same branching as showGallery, without the debug logs.
	/// </summary>
	public void showGalleryFromGameMode()
	{
		
		if(_eScene == eScene._eMenu)
		{
			setScene(eScene._eGallery);
			_sceneMenu.hide();
		}
		else if (_eScene == eScene._eGameMode)
		{
			setScene(eScene._eGallery_GameMode);
			_sceneGameMode.hideWithDelay(0.1f, true, true);
		}
		
		_sceneGallery.show();
		_scrAchievementController.setNotification(false);
	}

    public void showLevels()
    {
		// If the locked-story button on the game-mode panel is active in the hierarchy, only the
		// lock popup opens and the scene state is left unchanged.
		if (_sceneGameMode._components._goBtnStoryContentLocked.activeInHierarchy) 
		{
			_scrLocked.ShowLockedLevels();
		} 
		else 
		{
			setScene(eScene._eLevels);
			_sceneGameMode.hideWithDelay(0.1f, true, false);
			StartCoroutine(WaitForShowLevel(0.1f, false));
		}
    }

	public void showLevelsClassic()
	{
		// Classic mode starts at level id 1 on path /levels1, the same setup as firstPlay. levelID
		// -1 marks the run as classic.
		TmpData._iLevelId = 1;
		TmpData._sPath = "/levels1";
        TmpData._bClassic = true;
        levelID = -1;
		_sceneGameMode.hideWithDelay(0.1f, false, false);
        _scrHorizontController.DeactivateHorizont();
		
		if (_bEnableMusic) {
			playMusic(_music._acMusicGame);
		}
		_sceneGame.Activate();
		
		// A non-empty saved level for this path, such as showPause writes for classic runs, opens
		// the load prompt in _eLoad. LoadExistGame or NoLoadExistGame then start the level with
		// restore set to true or false.
		if(TmpData._bClassic && !(Data.LoadLevel(TmpData._sPath).Equals(string.Empty)))
		{
			ShowLoad();
			setScene(eScene._eLoad);
		}
		else
		{
			_sceneGame.PlayLevel(TmpData._sPath, TmpData._bClassic, false);
			setScene(eScene._eGoals);
		}
	}

    public void showInstruction()
    {
        // Records the origin (options, game-mode options or pause), so hideInstuctions reopens
        // that same panel. From any other state the instructions show without changing _eScene.
        if(_eScene == eScene._eOptions)
        {
            _sceneOptions.hide();
            setScene(eScene._eInstructions);
        }
        else if(_eScene == eScene._eOptions_GameMode)
        {
            _sceneOptions.hide();
            setScene(eScene._eInstructionsGameMode);
        }
        else if(_eScene == eScene._eGamePause)
        {
            _sceneGamePause.Hide();
            setScene(eScene._eInstructionsGame);
        }

        _sceneInstruction.Show();
    }

    public void showCredits()
    {
        // Options hide in every case. The horizon is turned off while credits show, and
        // hideCredits turns it back on.
        _sceneOptions.hide();

        if(_eScene == eScene._eOptions)
        {
            setScene(eScene._eCredits);
        }
        else if(_eScene == eScene._eOptions_GameMode)
        {
            setScene(eScene._eCredits_GameMode);
        }


        _scrHorizontController.DeactivateHorizont();
        _sceneCredits.Show();
    }

    public void showPause()
    {
        setScene(eScene._eGamePause);

        // Only classic runs are saved on pause, keyed by TmpData._sPath. That is the key the load
        // prompt in showLevelsClassic and clickBtnPlayLevel later checks.
        if(TmpData._bClassic)
            Data.SaveLevel(TmpData._sPath, _sceneGame.getLevelToSave());

        _sceneGame.PauseGame();
        // This is the same GameObject as _sceneGame's, so the game stays hidden while paused until
        // hidePause shows it again.
        _scenes._sceneGame.SetActive(false);
        _sceneGamePause.Show();
    }

    public void showGamePlay()
    {

    }

    /// <summary>
    /// _iMessage and _iEarnedCharacter default to _TEXT_TRY_AGAIN and 5 when the caller gives no value.
    /// </summary>
    public void showGameOver(LevelConfig _config, int _iEarnedScore, bool _bWin, bool _bClassic, int _iMessage = TextConfig._TEXT_TRY_AGAIN, int _iEarnedCharacter = 5)
    {
        _sceneGame.hideNavigateButtons();
        // The state is set before the animation. Escape now reaches the _eGameOver branch, which
        // waits until showGameOverAfter deactivates the game scene.
        setScene(eScene._eGameOver);


        // The delay is the length returned by the win or lose animation, and the game-over panel
        // opens only after it.
        float f_delay = 0;
        if (_bWin)
        {
            f_delay = _sceneGame.PlayWinAnimation();
        }
        else
        {
            f_delay = _sceneGame.PlayLoseAnimation();
        }

        // When levelID is 80, the last setLevelInfo argument is true, and showGameOverAfter
        // returns to the menu on its own 5 s after the panel appears.
        if(levelID == 80)
        {
            _sceneGameOver.setLevelInfo(_config, _iEarnedScore, _bWin, _bClassic, _iMessage, _iEarnedCharacter, true);
        }
        else
        {

            _sceneGameOver.setLevelInfo(_config, _iEarnedScore, _bWin, _bClassic, _iMessage, _iEarnedCharacter, false);
        }

        StartCoroutine(showGameOverAfter(f_delay));

    }

    public IEnumerator showGameOverAfter(float _fDelay)
    {
        yield return new WaitForSeconds(_fDelay);
        _sceneGameOver.Show();

        // Deactivating the game scene here is what makes Escape on the game-over panel work,
        // because udpateBackBtn checks activeInHierarchy.
        _sceneGame.gameObject.SetActive(false);
        if(levelID == 80)
        {
            yield return new WaitForSeconds(5f);
            // Only from the game-over screen: a restart or Escape in the wait has left it already.
            if(_eScene == eScene._eGameOver)
                goToMenuFromGame();
        }
    }

    public void showView()
    {

    }

    public void showGoal()
    {

    }


    // hideScene

    public void hideOption()
    {
        // Returns to whichever panel opened options. From any other state nothing happens.
        if(_eScene == eScene._eOptions)
        {
            setScene(eScene._eMenu);
            _sceneOptions.hide();
            StartCoroutine(WaitForShowMenu(0.2f, true));
        }
        else if (_eScene == eScene._eOptions_GameMode)
        {
            setScene(eScene._eGameMode);
            _sceneOptions.hide();
            StartCoroutine(WaitForShowGameMode(0.2f, true));
        }
    }

    /// <summary>
    /// Each WaitFor helper waits the given seconds of scaled time and then shows one panel, letting
    /// the previous panel's hide play out first.
    /// </summary>
    IEnumerator WaitForShowMenu(float _fDelay, bool _bLogo)
    {
        yield return new WaitForSeconds(_fDelay);
        _sceneMenu.show(_bLogo);
    }

    IEnumerator WaitForShowGameMode(float _fDelay, bool _bLogo = false)
    {
        yield return new WaitForSeconds(_fDelay);
        // _bLogo is passed as both arguments of Show.
        _sceneGameMode.Show(_bLogo, _bLogo);
    }

    IEnumerator WaitForShowLevel(float _fDelay, bool _bShowLogo)
    {
        yield return new WaitForSeconds(_fDelay);
        _sceneLevels.Show(_bShowLogo);
    }

    IEnumerator WaitForShowLevelClassic(float _fDelay, bool _bShowLogo)
    {
        yield return new WaitForSeconds(_fDelay);
        _sceneLevelsClassic.Show(_bShowLogo);
    }

    IEnumerator WaitForShowOptions(float _fDelay)
    {
        yield return new WaitForSeconds(_fDelay);
        _sceneOptions.show();
    }

    IEnumerator WaitForShowQuickView(float _fDelay, int _iIdx)
    {
        yield return new WaitForSeconds(_fDelay);
        // The horizon turns off when the quick view opens, and hideQuickView turns it back on.
        _scrHorizontController.DeactivateHorizont();
        _sceneQuickView.ShowView(_iIdx);
    }

    public void HideMyBestWarrior()
    {

    }

    public void hideGameMode()
    {
        setScene(eScene._eMenu);
        // Game mode hides over 0.2 s, and the menu reappears without its logo once the same 0.2 s
        // have passed.
        _sceneGameMode.hideWithDelay(0.2f, false, false);
        StartCoroutine(WaitForShowMenu(0.2f, false));
    }

    public void hideGallery()
    {
        // From any state other than the two gallery states, the gallery hides and no other panel
        // opens.
        if(_eScene == eScene._eGallery)
        {
            setScene(eScene._eMenu);
            StartCoroutine(WaitForShowMenu(0.2f, true));
        }
        else if (_eScene == eScene._eGallery_GameMode)
        {
            setScene(eScene._eGameMode);
            StartCoroutine(WaitForShowGameMode(0.2f, true));
        }

        _sceneGallery.hide();
    }

    public void hideLevels()
    {
        // The level list and the classic level list both return to the game-mode panel without its
        // logo.
        setScene(eScene._eGameMode);
        StartCoroutine(WaitForShowGameMode(0.2f, false));
        _sceneLevels.Hide(false);
    }

	public void hideLevelsClassic()
	{
		setScene(eScene._eGameMode);
		StartCoroutine(WaitForShowGameMode(0.2f, false));
		_sceneLevelsClassic.Hide(false);
	}

    public void hideInstuctions()
    {
        // The instructions hide first, then the branch reopens the panel recorded by
        // showInstruction.
        _sceneInstruction.Hide();

        if(_eScene == eScene._eInstructions)
        {
            setScene(eScene._eOptions);
            _sceneOptions.show();
        }
        else if(_eScene == eScene._eInstructionsGame)
        {
            setScene(eScene._eGamePause);
            _sceneGamePause.Show();
        }
        else if (_eScene == eScene._eInstructionsGameMode)
        {
            setScene(eScene._eOptions_GameMode);
            _sceneOptions.show();
        }
    }

    public void hideCredits()
    {
        _sceneCredits.Hide();
        // Both credits states reopen options; only the state name differs, so a later hideOption
        // goes to the matching origin.
        if(_eScene == eScene._eCredits)
        {
            setScene(eScene._eOptions);
        }
        else if(_eScene == eScene._eCredits_GameMode)
        {
            setScene(eScene._eOptions_GameMode);
        }
        _sceneOptions.show();

        _scrHorizontController.ActivateHorizont();
    }

    public void hidePause()
    {
        // Reverses showPause: the state goes back to _eGame, the game resumes, and the game scene
        // is shown again.
        setScene(eScene._eGame);

        _sceneGamePause.Hide();
        _sceneGame.ContinueGame();
        _sceneGame.Show();
    }

	public void HideMiniGame()
	{
		// Leaves the mini-game straight to the menu, whatever state it was opened from.
		setScene(eScene._eMenu);
		_scenePexesso.hide();
		_sceneMenu.show(true);
	}

    public void hideGamePlay()
    {
        
    }

    public void hideGameOver()
    {
        
    }

    public void hideView()
    {

    }

    public void hideGoal()
    {

    }


    // controls

    public void play(tk2dUIItem _item)
    {
        // Starts a classic run on the fixed path levelClassic with level id 99999 and levelID -1.
        // The game scene is active while the game-mode panel is still taking 0.7 s to hide.
        _scrNewRecord.Reset();
        _sceneGameMode.hideWithDelay(0.7f, false, false);

        _scrHorizontController.DeactivateHorizont();
        _sceneGame.gameObject.SetActive(true);
        TmpData._iLevelId = 99999;
        TmpData._sPath = "levelClassic";
        levelID = -1;
        TmpData._bClassic = true;
        _sceneGame.PlayLevel("levelClassic", true, false);
        // Every run starts in _eGoals, so the first Escape closes the goals panel through
        // HideGoals instead of pausing.
        setScene(eScene._eGoals);

        if (_bEnableMusic)
            playMusicWithFade(_music._acMusicGame);
    }

    public void playLevel(tk2dUIItem _item)
    {
        _item.GetComponent<ButtonLevel>().click();
        
    }

    public void restart()
    {
        _scrNewRecord.Reset();
        // Any origin other than pause is treated as game over.
        if(_eScene == eScene._eGamePause)
        {
            _sceneGamePause.Hide();
        }
        else
        {
            _sceneGameOver.Hide();
        }

        // The game scene is reactivated because both pause and game over left its GameObject
        // inactive.
        _sceneGame.gameObject.SetActive(true);
        _sceneGame.RestartLevel();
        setScene(eScene._eGoals);
    }

    public void backStep()
    {
        _sceneGame.GetBackStep();
        // Each back step shakes the camera. During the tutorial, the first back step also removes
        // the tutorial, which lets Escape work again.
        _scrShakeCamera.startShake();

        if(_bTutorial)
        {
            _bTutorial = false;
            _sceneGame.DestroyTutorial();
        }
    }

    public void ShakeCamera()
    {
        _scrShakeCamera.startShake();
    }

    public void showGoals()
    {
        _sceneGame.showGoal();
        setScene(eScene._eGoals);
    }

    public void HideGoals()
    {
        _sceneGame.hideGoal();
        setScene(eScene._eGame);
        // Escape is ignored for 2 s after the goals panel closes.
        StartCoroutine(LockEscapeButton(2.0f));
    }

    public IEnumerator LockEscapeButton(float time)
    {
        escapeLocked = true;
        yield return new WaitForSeconds(time);
        escapeLocked = false;
    }

    public void goToMenuFromGame()
    {
        // The game scene is freed and the horizon restored before deciding between gallery and
        // menu.
        _sceneGame.free();
        _scrHorizontController.ActivateHorizont();
	    // When a new achievement is pending, its character was unlocked in this run (its id is not
	    // saved) and the first character has not been shown yet, the player is sent to the gallery
	    // on that unlocked character instead of the menu; this happens only once, because the flag is saved.
	    if (getAchievementController().isNewNotification() && TmpData._iUblockedCharID > 0 && !_bWasFirstCharacter)
	    {
		    Data.SaveFirstCharacter();
		    _bWasFirstCharacter = true;
		    if (_eScene == eScene._eGamePause) {
			    _sceneGamePause.Hide();
		    }
		    else {
			    _sceneGameOver.Hide();
		    }
		    setScene(eScene._eGallery_GameMode);

		    if (_bEnableMusic) {
			    playMusicWithFade(_music._acMusicMenu);
            }
			_scrAchievementController.setNotification(false);
		    _sceneGallery.show(TmpData._iUblockedCharID);
	    }
	    else
	    {
		    // Any other exit resets the in-memory flag to the saved value from SaveFirstCharacter.
		    _bWasFirstCharacter = Data.LoadFirstCharacter();
		    if (_eScene == eScene._eGamePause) {
			    _sceneGamePause.Hide();
		    }
		    else {
			    _sceneGameOver.Hide();
		    }

		    if (_bEnableMusic) {
			    playMusicWithFade(_music._acMusicMenu);
		    }


			// Classic runs return to the game-mode panel and story runs to the level list, chosen
			// by TmpData._bClassic as the last level start left it.
			if (TmpData._bClassic) {
				setScene(eScene._eGameMode);
				_sceneGameMode.Show (true, true);
			} else {
				setScene(eScene._eLevels);
				_sceneLevels.Show(true);
			}
	    }	    
    }

    public void setMusic(tk2dUIItem _item)
    {
        _item.GetComponent<ButtonControls>().click();
        // Toggles music using the encoding loadSettings reads: 1 saved for off, 0 for on. When
        // switched on, the game track plays if the state is pause and the menu track otherwise.
        if(_bEnableMusic)
        {
            _bEnableMusic = !_bEnableMusic;
            save("music", 1);
            stopMusic();
        }
        else
        {
            _bEnableMusic = !_bEnableMusic;
            save("music", 0);

            if(_eScene != eScene._eGamePause)
            {
                playMusic(_music._acMusicMenu);
            }
            else
            {
                playMusic(_music._acMusicGame);
            }
        }
    }

    public void setSounds(tk2dUIItem _item)
    {
        _item.GetComponent<ButtonControls>().click();
        // Only the flag and its saved value change. buttonPressed and buttonReleased read the flag
        // before playing their sounds.
        if(_bEnableSound)
        {
            _bEnableSound = !_bEnableSound;
            save("sounds", 1);
        }
        else
        {
            _bEnableSound = !_bEnableSound;
            save("sounds", 0);
        }
    }

    public void setMusicFadeIn()
    {
    }

    public void setMusicFadeOut()
    {
    }

    public void selectCharacter()
    {

    }

    public void buttonPressed(tk2dUIItem _item)
    {
        // The press visual always runs; the press sound plays only when sounds are on.
        _item.GetComponent<Button>().Pressed();

        if (_bEnableSound)
        {
            _item.GetComponent<Button>().PlayAudioPressed();
        }
    }

    public void buttonReleased(tk2dUIItem _item)
    {
        _item.GetComponent<Button>().Released();

        if (_bEnableSound)
        {
            _item.GetComponent<Button>().PlayAudioReleaed();
        }
    }

    public void buttonCreditsClick(tk2dUIItem _item)
    {
        _item.GetComponent<Button>().Clicked();
    }

    public void pressBtnGallery(tk2dUIItem _item)
    {
        _item.GetComponent<ButtonWarrior>().press();
    }

    public void releaseBtnGallery(tk2dUIItem _item)
    {
        _item.GetComponent<ButtonWarrior>().release();
    }

    public void clickBtnGallery(tk2dUIItem _item)
    {
        // The gallery buttons are reloaded before the character whose value ButtonWarrior.click
        // returns is shown.
        _sceneGallery.reloadButtons();
        _sceneGallery.showCharacter(_item.GetComponent<ButtonWarrior>().click());
    }

    public void pressBtnControlls(tk2dUIItem _item)
    {
        _item.GetComponent<Button>().Pressed();
    }

    public void releaseBtnControlls(tk2dUIItem _item)
    {
        _item.GetComponent<Button>().Released();
    }

    public void pressBtnLevel(tk2dUIItem _item)
    {
        _item.GetComponent<ButtonLevel>().press();
    }

    public void releaseBtnLevel(tk2dUIItem _item)
    {
        _item.GetComponent<ButtonLevel>().release();
    }

    private void clickBtnLevel(tk2dUIItem _item)
    {
        _scrNewRecord.Reset();
        string str = _item.GetComponent<ButtonLevel>().click();

        // An empty string from ButtonLevel.click means the level cannot be opened. The lock popup
        // opens with true and nothing else changes.
        if(str.Equals(string.Empty))
        {
            _scrLocked.ShowWarrior(true);
            return;
        }

        TmpData._bClassic = false;

        TmpData._sPath = str;
        // levelID copies TmpData._iLevelId as it stands after the click call, and the quick view
        // opens on that same id.
        levelID = TmpData._iLevelId;

        _sceneLevels.Hide(true);

        StartCoroutine(WaitForShowQuickView(0.2f, TmpData._iLevelId));

        setScene(eScene._eQuickView);
    }

	private void clickBtnLevelClassic(tk2dUIItem _item)
    {
        _scrNewRecord.Reset();
        string str = _item.GetComponent<ButtonLevel>().click();
		
		if(str.Equals(string.Empty))
		{
            // Classic levels open the same lock popup, but with false.
            _scrLocked.ShowWarrior(false);
			return;
		}

        TmpData._bClassic = true;

        TmpData._sPath = str;
        
        levelID = -1;
       
        _sceneLevelsClassic.Hide(true);

        // The classic quick view is keyed by TmpData._iLevelReference rather than _iLevelId, and
        // hideQuickView passes that same reference back to Hide.
        StartCoroutine(WaitForShowQuickView(0.2f, TmpData._iLevelReference));


        setScene(eScene._eQuickView);
	}

    /// <summary>
    /// Starts the tutorial run: level id 1 on /levels1 in classic mode. It calls PlayLevel
    /// directly, so no load prompt appears even when a saved level exists.
    /// </summary>
    private void firstPlay()
    {
        if (_bEnableMusic)
            playMusic(_music._acMusicGame);

        _sceneGame.Activate();

        TmpData._iLevelId = 1;
        TmpData._sPath = "/levels1";
        TmpData._bClassic = true;
        levelID = -1;
        _sceneGame.PlayLevel(TmpData._sPath, TmpData._bClassic, false);
        setScene(eScene._eGoals);
    }

    private void clickBtnPlayLevel()
    {
        _sceneQuickView.Hide(-1);

        if (_bEnableMusic)
            playMusic(_music._acMusicGame);
        _sceneGame.Activate();
		
		// The load prompt requires _bClassic, so story levels always start fresh.
		if(TmpData._bClassic && !(Data.LoadLevel(TmpData._sPath).Equals(string.Empty)))
		{
			ShowLoad();
			setScene(eScene._eLoad);
		}
		else
		{
			_sceneGame.PlayLevel(TmpData._sPath, TmpData._bClassic, false);
			setScene(eScene._eGoals);
		}
    }

    private void hideQuickView()
    {
        // From the quick view, a classic level returns to the classic list and a story level to
        // the level list, both after 0.15 s. From the best-warrior view it goes back to the quick
        // view. The horizon comes back on in every case.
        if(_eScene == eScene._eQuickView)
        {
			if (TmpData._bClassic) {
				_sceneQuickView.Hide(TmpData._iLevelReference);
				setScene(eScene._eLevels_Classic);
				StartCoroutine(WaitForShowLevelClassic(0.15f, true));
			} else {
				_sceneQuickView.Hide(-1);
				setScene(eScene._eLevels);
				StartCoroutine(WaitForShowLevel(0.15f, true));
			}
        }
        else if(_eScene == eScene._eMyBestWarrior)
        {
            setScene(eScene._eQuickView);
            _sceneQuickView.HideWarriorShowView();
        }
		
        _scrHorizontController.ActivateHorizont();
    }

    private void ShowPuzzle()
	{
		// Records which gallery state to restore in HidePuzzle. From any other state the scene is
		// left unchanged, but the gallery still hides and the mini-game starts.
		if(_eScene == eScene._eGallery)
		{
			setScene(eScene._eMiniGameMenu);
		}
		else if (_eScene == eScene._eGallery_GameMode)
		{
			setScene(eScene._eMiniGameGameMode);
		}
		
		_sceneGallery.hide();
		_scenePexesso.Show();
		_scenePexesso.Play();
	}

	private void HidePuzzle()
	{
		// Returns to the gallery state the mini-game was opened from, then swaps the panels back.
		if(_eScene == eScene._eMiniGameMenu)
		{
			setScene(eScene._eGallery);
		}
		else if (_eScene == eScene._eMiniGameGameMode)
		{
			setScene(eScene._eGallery_GameMode);
		}
		
		_sceneGallery.show();
		_scenePexesso.hide();
	}

    private void ShowLoad()
    {
        setScene(eScene._eLoad);
        _sceneGame.showLoad();
    }

    private void HideLoad()
    {
        _sceneGame.hideLoad();
    }

    private void LoadExistGame()
    {
        HideLoad();
        // Restore set to true resumes the saved level; NoLoadExistGame passes false to start over.
        _sceneGame.PlayLevel(TmpData._sPath, TmpData._bClassic, true);
        setScene(eScene._eGoals);
    }

    private void NoLoadExistGame()
    {
        HideLoad();
        _sceneGame.PlayLevel(TmpData._sPath, TmpData._bClassic, false);
        setScene(eScene._eGoals);
    }

    private void ShowMyBestWarrior()
    {
        // Swaps the quick view for the best-warrior view. hideQuickView handles the way back.
        setScene(eScene._eMyBestWarrior);
        _sceneQuickView.HideViewShowWarrior();
    }

    // getters

    public ConfigManager getConfigManager()
    {
        return _configManager;
    }

	[SerializeField]
	public Color[] getGalleryColors()
	{
        return _colors._galleryCharacters ;
	}

    // utils

    private void quitApplication()
    {
        UnityEngine.Application.Quit();
    }

	private void udpateBackBtn()
	{
        // The early return covers the tutorial and the 2 s lock that HideGoals starts.
        if (_bTutorial || escapeLocked)
            return;

		if (Input.GetKeyDown (KeyCode.Escape)) 
		{
			// Escape maps to the back action of the current state, and from the menu or the
			// game-mode panel it quits. States without a branch here, such as _eLoad and
			// _eMyBestWarrior, ignore Escape.
			if (_eScene == eScene._eMenu)
			{
				quitApplication();
			}
			else if (_eScene == eScene._eOptions)
			{
				hideOption();
			}
			else if (_eScene == eScene._eOptions_GameMode)
			{
				hideOption();
			}
			else if (_eScene == eScene._eGallery)
			{
				hideGallery();
			}
			else if (_eScene == eScene._eGallery_GameMode)
			{
				hideGallery();
			}
			else if (_eScene == eScene._eGameMode)
			{
				quitApplication();
			}
			else if (_eScene == eScene._eInstructions)
			{
				hideInstuctions();
			}
			else if (_eScene == eScene._eInstructionsGame)
			{
				hideInstuctions();
			}
			else if(_eScene == eScene._eInstructionsGameMode)
			{
				hideInstuctions();
			}
			else if(_eScene == eScene._eCredits)
			{
				hideCredits();
			}
			else if(_eScene == eScene._eCredits_GameMode)
			{
				hideCredits();
			}
			else if(_eScene == eScene._eLevels)
			{
				hideLevels();
			}
			else if(_eScene == eScene._eLevels_Classic)
			{
				hideLevelsClassic();
			}
			else if(_eScene == eScene._eQuickView)
			{
				hideQuickView();
			}
            else if (_eScene == eScene._eGoals)
            {
                HideGoals();
            }
            else if (_eScene == eScene._eGame)
            {
                showPause();
            }
            else if (_eScene == eScene._eGamePause)
            {
                hidePause();
            }
            else if (_eScene == eScene._eGameOver && !_sceneGame.gameObject.activeInHierarchy)
            {
                goToMenuFromGame();
            }
			else if(_eScene == eScene._eMiniGameGameMode)
			{
				HidePuzzle();
			}
			else if(_eScene == eScene._eMiniGameMenu)
			{
				HidePuzzle();
			}

		}
	}

    private void setScene(eScene _scene)
    {
        // This is the only place _eScene is written.
        _eScene = _scene;

        // Entering _eLevels_Classic sets isInLevels, and entering _eLevels sets isInEndless; each
        // stamps timeInMode with real time since startup. Entering _eGameMode clears both flags
        // and stamps the time again. Other states leave all three alone.
        if (_eScene == eScene._eLevels_Classic)
        {
            isInEndless = false;
            isInLevels = true;
            timeInMode = Time.realtimeSinceStartup;
        }
        else if(_eScene == eScene._eLevels)
        {
            isInEndless = true;
            isInLevels = false;
            timeInMode = Time.realtimeSinceStartup;
        }
        else if( _eScene == eScene._eGameMode)
        {
            timeInMode = Time.realtimeSinceStartup - timeInMode;
            isInEndless = false;
            isInLevels = false;

            timeInMode = Time.realtimeSinceStartup;
        }
    }

    //music
    private void playMusic(AudioClip _clip)
    {
        
        _audioSource.clip = _clip;
        _audioSource.Play();
    }

    private void playMusicWithFade(AudioClip _clip)
    {
        float _volume = _audioSource.volume;
        _audioSource.volume = 0.3f;

        _audioSource.clip = _clip;

        _audioSource.volume = _volume;
        _audioSource.Play();
    }

    public void FadeIn()
    {
        // FadeIn sets the music volume to 0.4 at once, and FadeOut sets it to 1.0.
        _audioSource.volume = 0.4f;
    }

    public void FadeOut()
    {
        _audioSource.volume = 1.0f;
    }

    private void stopMusic()
    {
       
        _audioSource.Stop();
    }

    //settings

    private void save(string _sKey, int _iValue)
    {
        // Each write is followed by PlayerPrefs.Save, so the value is flushed to storage right
        // away.
        PlayerPrefs.SetInt(_sKey, _iValue);
        PlayerPrefs.Save();
    }

    private void save(string _sKey, string _sValue)
    {
        PlayerPrefs.SetString(_sKey, _sValue);
        PlayerPrefs.Save();
    }

    public bool isEnableMusic()
    {
        return _bEnableMusic;
    }

    public bool isEnableSounds()
    {
        return _bEnableSound;
    }

    public bool isTutorial()
    {
        return _bTutorial;
    }

    public void incrementAchievement(int _iWarrior, int _iValue)
    {
        // Forwards the warrior index and amount to the achievement controller.
        _scrAchievementController.incrementValues(_iWarrior, _iValue);
    }

	public void ShowNewRecord()
	{
		_scrNewRecord.ShowWarrior();
	}

    public AtchievementsController getAchievementController()
    {
        return _scrAchievementController;
    }

    public bool IsLowendDevice()
    {
        return _bLowendDevice;
    }

    private void ClearData()
    {
        // Resets indices 0 through 80 of the classic and story score tables and the
        // shown-character flags. It then resets the best-warrior values of four level paths, the
        // tutorial key, and the achievement and first-warrior data.
        for(int i = 0; i < 81; i++)
        {
            Data.SaveLevelScore(Data._LEVEL_CLASSIC_SCORE + i, 0);
            Data.SaveLevelScore(Data._LEVEL_STORY_SCORE + i, 0);
            Data.SaveShowedCharacter(Data._WARRIOR_SHOWED + i, 0);
        }
        Data.SaveMyBestWarrior("/levels1", 0);
        Data.SaveMyBestWarrior("/levels2", 0);
        Data.SaveMyBestWarrior("/levels3", 0);
        Data.SaveMyBestWarrior("/levels4", 0);

        PlayerPrefs.SetInt(Data._LEVEL_TUTORIAL, 0);
        PlayerPrefs.Save();

        Data.SaveAchievement(Data._WARRIOR_DEFAULT);
        Data.ClearAchievementData();
        Data.ClearFirstWarrior();
    }
}
