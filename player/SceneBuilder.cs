// Stands in for the Unity scene file: builds the game's scene in code, as the scene held it (used by the program and the tests).
using UnityEngine;

/// <summary>
/// Its fields are static and shared by every helper below, so Build must set root and config before
/// any button is made, and it resets slot and the tile size so that building a second time gives
/// the same layout.
/// </summary>
public static class SceneBuilder
{
    /// <summary>
    /// Button reads this as the target of every tk2dUIItem, so it must be assigned before the first
    /// Button call.
    /// </summary>
    static GameObject root;     // "1.AppController": every button sends its message here
    /// <summary>
    /// LevelButton hands this object to every level button, so Levels and LevelsClassic have to run
    /// after it is created.
    /// </summary>
    static GameObject config;
    /// <summary>
    /// Counts the buttons made so far; Button turns it into a grid position and then increments it.
    /// </summary>
    static int slot;            // buttons sit side by side right of the screen, off the board
    /// <summary>
    /// Both start at 1 and are replaced by ReadTileSize when the game config gives sizes; Tile,
    /// Card and TutorialTile read them when sizing colliders.
    /// </summary>
    static float tileW = 1f, tileH = 1f;

    /// <summary>Builds the whole scene between Engine.BeginScene and Engine.EndScene (Awake runs there).</summary>
    public static AppController Build()
    {
        slot = 0;
        // Must run before the panels are built, because the tile and card prefabs created inside
        // them take their collider size from these values.
        ReadTileSize();
        Engine.BeginScene();

        root = new GameObject("1.AppController");
        var app = root.AddComponent<AppController>();
        // This looping source is the first AudioSource on the root, and the shell reads it as the
        // music that is playing.
        root.AddComponent<AudioSource>().loop = true;

        config = Go("Config", null);
        config.AddComponent<ConfigManager>();
        config.AddComponent<AppConfig>();
        config.AddComponent<GameConfig>();
        config.AddComponent<LevelConfig>();
        config.AddComponent<TextConfig>();

        var camera = Go("Main Camera", null, 0f, 0f, -10f);
        camera.tag = "MainCamera";
        var cam = camera.AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 5f;
        camera.AddComponent<ShakeCamera>();

        app._goMainCamera = camera;
        app._goConfig = config;
        app._colors = new GameColors
        {
            _buttonLight = new Color(1f, 1f, 1f), _buttonDark = new Color(0.4f, 0.4f, 0.4f),
            _buttonLock = new Color(0.2f, 0.2f, 0.2f), _galleryCharacters = Colors(0.8f),
        };
        // Panels are built in this order, and each button takes the next slot, so reordering them
        // moves every later button's off-screen position.
        app._scenes = new Scenes
        {
            _sceneIntro = Intro(),
            _sceneMenu = Menu(),
            _sceneGameMode = GameMode(),
            _sceneGame = GamePanel(),
            _sceneGallery = Gallery(),
            _sceneOptions = Options(),
            _sceneGameOver = GameOver(),
            _sceneLevels = Levels(),
            _sceneLevelsClassic = LevelsClassic(),
            _scenePause = Pause(),
            _sceneView = QuickView(),
            _sceneInstructions = Instructions(),
            _sceneCredits = Credits(),
            _sceneCredits_v2 = Go("SceneCredits_v2", root),
            _scenePexesso = Pexeso(),
        };
        // SceneCredits_v2 is a bare, inactive object: it has no script and no children.
        app._scenes._sceneCredits_v2.SetActive(false);

        var locked = Go("LockedLevel", root);
        locked.AddComponent<LvlLockController>();
        var achievement = Go("AchievementUnlocked", root);
        achievement.AddComponent<AtchievementsController>();
        // The two-second clip named "achievementShow" is the pop-up's only animation.
        achievement.AddComponent<Animation>().clip = new AnimationClip { name = "achievementShow", length = 2f };
        var record = Go("NewRecord", root);
        record.AddComponent<NewRecordController>()._acShow = new AnimationClip { name = "newRecordShow", length = 2f };
        var horizon = Go("Horizont", root);
        horizon.AddComponent<HorizontController>();
        app._goLockedLevel = locked;
        app._goAchievementUnlocked = achievement;
        app._goNewRecord = record;
        app._goHorizont = horizon;

        // Scene-attached helpers nothing else creates.
        var focus = Go("FocusController", null).AddComponent<FocusController>();
        focus._bInit = true;
        focus._iTotalPositions = 4;
        focus._fRangeMinX = 0.5f; focus._fRangeMaxX = 2f;
        focus._fRangeMinY = 0.5f; focus._fRangeMaxY = 2f;
        var skeleton = Go("TestSript", null);
        skeleton.AddComponent<SkeletonAnimation>();
        skeleton.AddComponent<TestSript>();
        // The Inspector's level path: the story levels of stage 1 (the exporter appends 1.._iTotalLevels-1).
        Go("JavaExporter", null).AddComponent<JavaExporter>()._sPathLevels = "Levels/Story/1/levels";
        Go("ConfigsGenerator", null).AddComponent<ConfigsGenerator>();

        Engine.EndScene();
        return app;
    }

    // ---- panels ----

    static GameObject Intro()
    {
        var p = Go("SceneIntro", root);
        var s = p.AddComponent<SceneIntro>();
        var character = Go("Character", p);
        character.AddComponent<tk2dSprite>();
        character.AddComponent<Animation>();
        // Four bare parts are added because the fourth child is reached by index to get its own
        // Animation.
        for (int i = 0; i < 4; i++) Go("Part" + i, character);
        character.transform.GetChild(3).gameObject.AddComponent<Animation>();
        var container = Go("Characters", p);
        container.AddComponent<Animation>();
        var minis = new GameObject[13];
        // Minis are named "1.Mini" to "13.Mini", one for each of the thirteen entries that Colors
        // and Offsets produce.
        for (int i = 0; i < 13; i++) minis[i] = Mini((i + 1) + ".Mini", container);
        s._components = new SceneIntroComponents
        {
            _goCharacter = character, _goCharactersContiner = container, _goMiniCharacters = minis,
            _fntColor = Colors(1f), _fTextureOffset = Offsets(),
        };
        return p;
    }

    static GameObject Menu()
    {
        var p = Go("SceneMenu", root);
        p.AddComponent<SceneMenu>()._gameObjects = new MenuGameObjects
        {
            _goBtnPlay = Button<ButtonNavigate>("Play", p, "showGameMode"),
            _goBtnGallery = Button<ButtonNavigate>("Gallery", p, "showGallery"),
            _goBtnOptions = Button<ButtonNavigate>("Options", p, "showOption"),
            _goBtnQuit = Button<ButtonNavigate>("Quit", p, "quitApplication"),
        };
        return p;
    }

    static GameObject GameMode()
    {
        var p = Go("SceneGameMode", root);
        var story = Button<ButtonNavigate>("Story", p, "showLevels");
        // The unlocked and locked contents are children of the Story button; the shell marks the
        // button "(locked)" while the "StoryLocked" child is active.
        var unlocked = Go("StoryUnlocked", story);
        var locked = Go("StoryLocked", story);
        var classic = Button<ButtonNavigate>("Classic", p, "showLevelsClassic");
        p.AddComponent<SceneGameMode>()._components = new GameModeComponents
        {
            _goBtnBack = Button<ButtonNavigate>("Back", p, "hideGameMode"),
            _goBtnStory = story, _goBtnStoryContentUnlocked = unlocked, _goBtnStoryContentLocked = locked,
            _goBtnClassic = classic,
            _goBtnGallery = Button<ButtonNavigate>("Gallery", p, "showGallery"),
            _goBtnOptions = Button<ButtonNavigate>("Options", p, "showOptionFromGameMode"),
            _goFntClassic = Go("Label", classic), _goFntStory = Go("Label", unlocked), _goFntStoryLocked = Go("Label", locked),
        };
        return p;
    }

    static GameObject Options()
    {
        var p = Go("SceneOptions", root);
        p.AddComponent<AudioSource>();
        var music = Toggle("1.BtnMusic", p, "setMusic");
        var sound = Toggle("2.BtnSound", p, "setSounds");
        var instructions = Button<ButtonControls>("Instructions", p, "showInstruction");
        var credits = Button<ButtonControls>("Credits", p, "showCredits");
        p.AddComponent<SceneOptions>()._gameObjects = new OptionGameObjects
        {
            _goTitle = Go("Title", p),
            _goMusic = Go("Label", music), _goSound = Go("Label", sound),
            _goInstructions = Go("Label", instructions), _goCredits = Go("Label", credits),
            _goBtn = Button<ButtonNavigate>("Back", p, "hideOption"),
        };
        return p;
    }

    static GameObject Instructions()
    {
        var p = Go("SceneInstructions", root);
        p.AddComponent<AudioSource>();
        p.AddComponent<SceneInstruction>()._components = new InstructionComponents
        {
            _goBtnBack = Button<ButtonNavigate>("Back", p, "hideInstuctions"),
        };
        return p;
    }

    static GameObject Credits()
    {
        var p = Go("SceneCredits", root);
        string[] names = { "Graphics", "Designer", "Programmer", "Testers", "Sound" };
        var buttons = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // The down and up messages are passed as null, which Button turns into empty message
            // names.
            buttons[i] = Button<ButtonCredits>(names[i], p, "buttonCreditsClick", null, null);   // click only: a press clip would block the click clip
            var credit = buttons[i].GetComponent<ButtonCredits>();
            credit._bAnimatedButton = true;
            // _iType is the index into names, so Graphics is 0 and Sound is 4.
            credit._iType = i;
        }
        p.AddComponent<SceneCredits>()._components = new CreditsComponents
        {
            _goTitle = Go("Title", p),
            _goBtnBack = Button<ButtonNavigate>("Back", p, "hideCredits"),
            _goBtnGraphics = buttons[0], _goBtnDesigner = buttons[1], _goBtnProgrammer = buttons[2],
            _goBtnTesters = buttons[3], _goBtnSound = buttons[4],
            _goTester1 = Mini("Tester1", p), _goTester2 = Mini("Tester2", p),
        };
        return p;
    }

    static GameObject Levels()
    {
        var p = Go("SceneLevels", root);
        var content = Go("Content", p);
        // Five stages of sixteen buttons make eighty story buttons, each numbered 1 to 16 within
        // its stage and given a view reference of 0.
        for (int stage = 1; stage <= 5; stage++)
        {
            var s = Go(stage + ".Stage", content);
            for (int n = 1; n <= 16; n++) LevelButton(n + ".Level", s, p, false, 0);
        }
        p.AddComponent<SceneLevels>()._components = new SceneLevelsComponent
        {
            _goContetnt = content, _goBtnBack = Button<ButtonNavigate>("Back", p, "hideLevels"),
        };
        return p;
    }

    static GameObject LevelsClassic()
    {
        var p = Go("SceneLevelsClassic", root);
        var content = Go("Content", p);
        var stage = Go("1.Stage", content);
        // A classic level's quick view shows the story board of the same number.
        for (int n = 1; n <= 4; n++) LevelButton(n + ".Level", stage, p, true, n);
        p.AddComponent<SceneLevelsClassic>()._components = new SceneLevelsComponent
        {
            _goContetnt = content, _goBtnBack = Button<ButtonNavigate>("Back", p, "hideLevelsClassic"),
        };
        return p;
    }

    static GameObject QuickView()
    {
        var p = Go("SceneQuickView", root);
        var best = Button<ButtonNavigate>("BestWarrior", p, "ShowMyBestWarrior");
        best.GetComponent<BoxCollider>().enabled = false;   // hidden until a classic level has a best warrior
        // The window is deactivated before its children are added, so the mini character and both
        // labels start hidden with it.
        var bestWindow = Hidden(Go("BestWarriorWindow", p));
        p.AddComponent<SceneQuickView>()._components = new QuicViewComponents
        {
            _goTitle = Go("Title", p),
            _goBtnPlay = Button<ButtonNavigate>("Play", p, "clickBtnPlayLevel"),
            _goBtnBack = Button<ButtonNavigate>("Back", p, "hideQuickView"),
            _goBtnBest = best,
            _goCharacter = Mini("BestWarriorCharacter", bestWindow),
            _goWindowMaxWarrior = bestWindow,
            _goMaxValTitle = Go("MaxValTitle", bestWindow), _goMaxValDesc = Go("MaxValDesc", bestWindow),
            _goMedal = Go("Medal", p),
        };
        return p;
    }

    static GameObject GamePanel()
    {
        var p = Go("SceneGame", root);
        var scene = p.AddComponent<SceneGame>();
        // SceneGame, Game, GoalController and BackInTime share the panel object, so each can reach
        // the others with GetComponent.
        var game = p.AddComponent<Game>();
        var goals = p.AddComponent<GoalController>();
        p.AddComponent<BackInTime>()._goPS = Go("BackInTime", p);
        p.AddComponent<AudioSource>();

        // The board: tiles live under "Tiles", whose parent "Board" (at the origin) takes the level's scale.
        var board = Go("Board", p);
        var field = Go("Field", board);
        var tiles = Go("Tiles", board);
        var score = Go("ScoreController", p).AddComponent<ScoreController>();
        score._acPoints = new AnimationClip { name = "pointsShow", length = 1f };
        var shuffle = Go("ShuffleController", p).AddComponent<ShuffleController>();
        game._gameObjects = new GameGameobjects
        {
            _goPrefGameTile = Tile("GameTile", false), _goPrefGameTileLowend = Tile("GameTileLowend", true),
            _goGameTilesBackgroundField = field, _goGameTilesContainer = tiles,
            _goScoreController = score.gameObject, _goShuffleController = shuffle.gameObject,
        };

        // The rules strip: the children and grandchildren SceneGame reaches by index.
        var ui = Go("GameUI", p);
        // SceneGame zeroes the strip's scale until showGameBoard plays this clip, which shows it as its art does.
        ui.AddComponent<Animation>().clip = new AnimationClip { name = "showUi", localScale = Vector3.one };
        // The order in which these children and grandchildren are created fixes their indices, so
        // inserting, removing or reordering any of them shifts what SceneGame finds.
        var rulesTime = Go("RulesTime", ui);
        Go("CircleBack", rulesTime);
        Go("CircleFront", rulesTime);
        var clock = Go("Clock", rulesTime);
        Go("Warning", clock).AddComponent<ParticleSystem>();
        var rulesMoves = Go("RulesMoves", ui);
        var moves = Go("Moves", rulesMoves);
        Go("Warning", moves).AddComponent<ParticleSystem>();
        var rulesPuzzle = Go("RulesPuzzle", ui);
        Go("Icon", rulesPuzzle);
        var rulesScore = Go("RulesScore", ui);
        var stars = Go("Stars", rulesScore);
        Go("Star1", stars);
        Go("Star2", stars);
        Go("Effect", stars).AddComponent<ParticleSystem>();
        var rulesMax = Go("RulesMaxValue", ui);
        var rulesCollector = Go("RulesCollector", ui);
        var collect = new GameObject[3];
        var counts = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Each holder is followed by its count label as a sibling, so rulesCollector's
            // children run Collector1, Count1, Collector2, Count2, Collector3, Count3.
            var holder = Go("Collector" + (i + 1), rulesCollector);
            holder.AddComponent<Animation>();
            collect[i] = Mini("Warrior", holder);
            counts[i] = Go("Count" + (i + 1), rulesCollector);
        }

        var load = Go("LoadWindow", p);
        load.AddComponent<Animation>();
        var window = load.AddComponent<WindowLoad>();
        window._goBtnYes = Button<ButtonNavigate>("Yes", load, "LoadExistGame");
        window._goBtnNo = Button<ButtonNavigate>("No", load, "NoLoadExistGame");
        // The load window is deactivated only after its Yes and No buttons exist, so those two
        // buttons still take slots but start hidden.
        load.SetActive(false);

        var tutorial = Go("Tutorial", p).AddComponent<TutorialController>();
        tutorial._components = new TutorialComponents { _goTutorialTile = TutorialTile() };

        var backStep = Button<ButtonNavigate>("BackStep", p, "backStep");
        Go("Effect", backStep).AddComponent<ParticleSystem>();
        scene._gameObjects = new SceneGameObject
        {
            _goGameUI = ui, _goFntScore = Go("Score", ui),
            _goRulesTime = rulesTime, _goRulesMoves = rulesMoves, _goRulesPuzzle = rulesPuzzle,
            _goRulesScore = rulesScore, _goRulesMaxVal = rulesMax, _goRulesCollector = rulesCollector,
            _goFntModeMove = moves, _goFntModeTime = Go("Time", rulesTime),
            _goModeCollChar1 = collect[0], _goModeCollChar2 = collect[1], _goModeCollChar3 = collect[2],
            _goModeCollFnt1 = counts[0], _goModeCollFnt2 = counts[1], _goModeCollFnt3 = counts[2],
            _goMaxVal = Mini("MaxWarrior", rulesMax), _goFntMaxVal = Go("MaxLabel", rulesMax),
            _goBtnBackStep = backStep,
            _goBtnPause = Button<ButtonNavigate>("Pause", p, "showPause"),
            _goBtnGoal = Button<ButtonNavigate>("Goal", p, "showGoals"),
            _goWindowLoad = load, _goTutorial = tutorial.gameObject,
            _cTimeColors = new[] { new Color(0.3f, 0.9f, 0.3f), new Color(1f, 0.8f, 0.1f), new Color(1f, 0.2f, 0.2f) },
        };

        // The goal window: a tap on it (HideGoals) closes it; its texts and icons are its children.
        var goal = Button<Component>("GoalWindow", p, "HideGoals", null, null);
        var rulesClassic = Go("RulesClassic", goal);
        // The sprite-name prefix given to GoalController.
        goals._sSprName = "animation_";
        goals._components = new GoalComponent
        {
            _goWindow = goal, _goFntTitle = Go("Title", goal), _goInstructions = Go("Rules", goal),
            _goRulesClassic = rulesClassic, _goFntClassic = Go("ClassicRules", rulesClassic),
            _goRulesTime = Go("IconTime", goal), _goRulesMoves = Go("IconMoves", goal), _goRulesPuzzle = Go("IconPuzzle", goal),
            _goRulesMaxVale = Go("IconMaxValue", goal), _goRulesScore = Go("IconScore", goal), _goRulesCollect = Go("IconCollect", goal),
            _goModeCollectWar1 = Go("CollectWarrior1", goal), _goModeCollectWar2 = Go("CollectWarrior2", goal),
            _goModeCollectWar3 = Go("CollectWarrior3", goal), _goModeMaxWar = Go("MaxWarrior", goal),
        };
        // The goal window and all its children start hidden; the shell lists it as the "goals"
        // pop-up while it is active.
        goal.SetActive(false);
        return p;
    }

    static GameObject Pause()
    {
        var p = Go("ScenePause", root);
        p.AddComponent<AudioSource>();
        var restart = Button<ButtonControls>("Restart", p, "restart");
        var music = Toggle("1.BtnMusic", p, "setMusic");
        var sound = Toggle("2.BtnSound", p, "setSounds");
        var instructions = Button<ButtonControls>("Instructions", p, "showInstruction");
        // Resume and Back both send hidePause, so either one closes the pause panel.
        var resume = Button<ButtonControls>("Resume", p, "hidePause");
        p.AddComponent<ScenePause>()._gameObjects = new GamePauseGameObjects
        {
            _goBtnBack = Button<ButtonNavigate>("Back", p, "hidePause"),
            _goBtnHome = Button<ButtonNavigate>("Home", p, "goToMenuFromGame"),
            _goBtnRestart = restart, _goBtnMusic = music, _goBtnSounds = sound,
            _goBtnInstruction = instructions, _goBtnResume = resume,
            _goFntTitle = Go("Title", p), _goFntRestart = Go("Label", restart), _goFntMusic = Go("Label", music),
            _goFntSounds = Go("Label", sound), _goFntInstr = Go("Label", instructions), _goFntResume = Go("Label", resume),
        };
        return p;
    }

    static GameObject GameOver()
    {
        var p = Go("SceneGameOver", root);
        p.AddComponent<AudioSource>();
        p.AddComponent<SceneGameOver>()._sceneObjs = new SceneGameOverObjects
        {
            _goFntTitle = Go("Title", p), _goFntBestScoreTitle = Go("BestScoreTitle", p),
            _goFntBestScore = Go("BestScore", p), _goFntActScore = Go("Score", p),
            _goClasssicCharacter = Mini("ClassicCharacter", p),
            _goBtnRestart = Button<ButtonNavigate>("Restart", p, "restart"),
            _goBtnHome = Button<ButtonNavigate>("Home", p, "goToMenuFromGame"),
            _goBtnNext = Button<ButtonNavigate>("Next", p, "goToMenuFromGame"),
        };
        return p;
    }

    static GameObject Gallery()
    {
        var p = Go("SceneGallery", root);
        p.AddComponent<AudioSource>();
        // The character a swipe starts on (SceneGallery matches its name); behind the cards of the memory game.
        var characterCollider = Go("CharacterCollider", p, 0f, 0f, 5f);
        // The collider is 5 by 6 units at z 5, big enough to cover the character where a swipe
        // starts.
        characterCollider.AddComponent<BoxCollider>().size = new Vector3(5f, 6f, 1f);
        var siluets = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            siluets[i] = Go((i + 1) + ".Siluet", p);
            siluets[i].AddComponent<Animation>();
            siluets[i].AddComponent<SiluetController>();
        }
        var warriors = new GameObject[14];
        for (int i = 0; i < 14; i++)
        {
            // Warriors 1 to 13 send clickBtnGallery, the fourteenth sends ShowPuzzle, and all
            // fourteen use the gallery's press and release messages.
            warriors[i] = Button<ButtonWarrior>((i + 1) + ".Warrior", p, i < 13 ? "clickBtnGallery" : "ShowPuzzle", "pressBtnGallery", "releaseBtnGallery");
            var warrior = warriors[i].GetComponent<ButtonWarrior>();
            warrior._cSelected = new Color(1f, 1f, 1f);
            warrior._cFree = new Color(0.6f, 0.6f, 0.6f);
            warrior._cLocked = new Color(0.2f, 0.2f, 0.2f);
        }
        var unlock = Go("UnlockWindow", p);
        unlock.AddComponent<Animation>().clip = new AnimationClip { name = "unlockShow", length = 2f };   // the reveal's window, seen while it plays
        var voices = new AudioClip[13];
        // Voice clips are named "voice1" to "voice13" and have no length set.
        for (int i = 0; i < 13; i++) voices[i] = new AudioClip { name = "voice" + (i + 1) };
        var gallery = p.AddComponent<SceneGallery>();
        gallery._cGalleryColors = Colors(0.8f);
        gallery._gameObjects = new GameObjectGallery
        {
            _goCharacterName = Go("Name", p), _goCharacterProgerss = Go("Progress", p), _goFntUnlock = Go("Unlocked", p),
            _goCharacterCollider = characterCollider,
            _goSiluet1 = siluets[0], _goSiluet2 = siluets[1], _goSiluet3 = siluets[2], _goSiluet4 = siluets[3],
            _goBtnBack = Button<ButtonNavigate>("Back", p, "hideGallery"),
            _goMiniWarrior = warriors, _goUnlckWin = unlock, _goUnlckWinTitle = Go("Title", unlock),
            _acWarriorVoices = voices, _colorsFnt = Colors(1f), _fTextureOffset = Offsets(),
        };
        return p;
    }

    static GameObject Pexeso()
    {
        var p = Go("ScenePexeso", root);
        p.AddComponent<ScenePexesso>()._components = new ScenePexessoComponents
        {
            _goBackBtn = Button<ButtonNavigate>("Back", p, "HidePuzzle"), _goFntTitle = Go("Title", p),
        };
        p.AddComponent<PexesoGame>()._components = new PexesoComponents
        {
            _goCardsContainer = Go("Cards", p), _goCard = Card("Card", false), _goCardLowend = Card("CardLowend", true),
        };
        return p;
    }

    // ---- prefabs (outside the live scene) ----

    static GameObject Tile(string name, bool lowend)
    {
        // With no parent, the prefab sits at the origin outside every panel, and MarkPrefab marks
        // it at the end.
        var t = Go(name, null);
        t.AddComponent<Animation>();
        t.AddComponent<AudioSource>();
        // The collider is 95% of the tile size in each direction; with a 1 by 1 tile it is 0.95 by
        // 0.95, smaller than a full cell.
        t.AddComponent<BoxCollider>().size = new Vector3(tileW * 0.95f, tileH * 0.95f, 0.5f);
        var tile = t.AddComponent<GameTile>();
        var effects = t.AddComponent<ParticleController>();
        effects._goPSWarrior = Go("Warrior", t);
        effects._goPSStars = Go("Stars", t);
        tile._cOutlineColors = Colors(1f);
        tile._cFntColor = Colors(0.5f);
        tile._animClips = new AnimationTile
        {
            _aTileShow = new AnimationClip { name = "warriorShow", length = 0.3f },
            _alTileWin = new AnimationClip { name = "warriorWin", length = 0.3f },
        };
        tile._audioClips = new AudioClips
        {
            _acLevelUp = Sounds("levelUp"), _acSelect = Sounds("select"), _acUnelect = Sounds("unselect"), _acConnect = Sounds("connect"),
        };
        if (lowend) Go("Lowend", t);
        Engine.MarkPrefab(t);
        return t;
    }

    static GameObject Card(string name, bool lowend)
    {
        var c = Go(name, null);
        c.AddComponent<Animation>();
        c.AddComponent<AudioSource>();
        c.AddComponent<BoxCollider>().size = new Vector3(tileW * 0.95f, tileH * 0.95f, 0.5f);
        c.AddComponent<PexesoGameCard>()._components = new CardComponents { _fntColors = Colors(0.5f) };
        if (lowend) Go("Lowend", c);
        Engine.MarkPrefab(c);
        return c;
    }

    static GameObject TutorialTile()
    {
        var t = Go("TutorialTile", null);
        // Its show clip grows the blocking tile from the zero scale TutorialController gives it.
        t.AddComponent<Animation>().clip = new AnimationClip { name = "TutorialTileShow", localScale = Vector3.one };
        // Unlike tiles and cards, the tutorial tile's collider covers the full tile size.
        t.AddComponent<BoxCollider>().size = new Vector3(tileW, tileH, 0.5f);
        Engine.MarkPrefab(t);
        return t;
    }

    // ---- pieces ----

    static GameObject Go(string name, GameObject parent, float x = 0f, float y = 0f, float z = 0f)
    {
        var go = new GameObject(name);
        // The parent is set before localPosition, so x, y and z are measured from the parent.
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    // A button: its script, a collider (placed right of the screen, so it never covers the board or the cards)
    // and a tk2dUIItem sending its messages to AppController.
    static GameObject Button<T>(string name, GameObject parent, string click, string down = "buttonPressed", string up = "buttonReleased") where T : Component
    {
        var b = Go(name, parent);
        // The position is set in world space: forty buttons per row, 1.5 units apart, starting at
        // (20, -20). Slot 0 lands at (20, -20), slot 39 at (78.5, -20), and slot 40 at (20,
        // -18.5).
        b.transform.position = new Vector3(20f + (slot % 40) * 1.5f, -20f + (slot / 40) * 1.5f, 0f);
        slot++;
        // Asking for Component adds no button script; the goal window uses this to get only a
        // collider and a tk2dUIItem.
        if (typeof(T) != typeof(Component)) b.AddComponent<T>();
        if (typeof(T) == typeof(ButtonNavigate))
        {
            // The "new" marker only the gallery buttons show; hidden until then.
            var mark = Go("Notification", b);
            mark.AddComponent<Animation>();
            mark.SetActive(false);
            b.GetComponent<ButtonNavigate>()._goNotificaion = mark;
        }
        b.AddComponent<BoxCollider>();
        var item = b.AddComponent<tk2dUIItem>();
        item.sendMessageTarget = root;
        item.SendMessageOnClickMethodName = click;
        // An empty method name means no message is sent on press or release; Credits and the goal
        // window rely on this.
        item.SendMessageOnDownMethodName = down ?? "";
        item.SendMessageOnUpMethodName = up ?? "";
        return b;
    }

    // A music or sound toggle: ButtonControls reads the setting by the button's name and moves the toggle,
    // whose first child carries the sprite, between the on and off positions.
    static GameObject Toggle(string name, GameObject parent, string click)
    {
        // A toggle is a normal ButtonControls button, so it also takes a slot and sends the
        // default press and release messages.
        var b = Button<ButtonControls>(name, parent, click);
        var control = b.GetComponent<ButtonControls>();
        control._bToggleBtn = true;
        control._goToggleBtn = Go("Toggle", b);
        Go("Sprite", control._goToggleBtn).AddComponent<tk2dSprite>();
        // Along x, the On position is 0.3 units to the left of the button and the Off position 0.3
        // units to the right.
        control._tPositionOn = Go("On", b, -0.3f).transform;
        control._tPositionOff = Go("Off", b, 0.3f).transform;
        return b;
    }

    static void LevelButton(string name, GameObject stage, GameObject panel, bool classic, int viewReference)
    {
        var b = Button<ButtonLevel>(name, stage, classic ? "clickBtnLevelClassic" : "clickBtnLevel", "pressBtnLevel", "releaseBtnLevel");
        b.AddComponent<Animation>();
        var level = b.GetComponent<ButtonLevel>();
        level._bClassicLevel = classic;
        level._iLevelViewReference = viewReference;
        // Every level button points to the same Config object as its controller.
        level._gameObjects = new BtnLevelGameObjects { _goMyController = config };
        // Only one parent field is filled in, chosen by mode: classic buttons get the classic
        // panel and story buttons get the story panel.
        if (classic) level._gameObjects._goParentClassic = panel;
        else level._gameObjects._goParentStory = panel;
    }

    static GameObject Hidden(GameObject go)
    {
        // Deactivating the object before anything is added under it means those children start
        // hidden too.
        go.SetActive(false);
        return go;
    }

    // A small animated character (sprite frames switched by CharactersMiniAnimation).
    static GameObject Mini(string name, GameObject parent)
    {
        var m = Go(name, parent);
        m.AddComponent<tk2dSprite>();
        m.AddComponent<CharactersMiniAnimation>();
        return m;
    }

    // One colour per warrior.
    static Color[] Colors(float brightness)
    {
        var colors = new Color[13];
        for (int i = 0; i < 13; i++)
        {
            // The hue runs once round the colour wheel in thirteen steps. i = 0 gives h = 0 and
            // pure red; i = 1 gives h ≈ 0.46, so (1, 0.46, 0); i = 12 gives h ≈ 5.54, so (1, 0,
            // 0.46).
            float h = i / 13f * 6f;
            float f = h - (int)h;
            float[] rgb = ((int)h) switch
            {
                0 => new[] { 1f, f, 0f }, 1 => new[] { 1f - f, 1f, 0f }, 2 => new[] { 0f, 1f, f },
                3 => new[] { 0f, 1f - f, 1f }, 4 => new[] { f, 0f, 1f }, _ => new[] { 1f, 0f, 1f - f },
            };
            // Brightness scales red, green and blue only; alpha stays 1.
            colors[i] = new Color(rgb[0] * brightness, rgb[1] * brightness, rgb[2] * brightness, 1f);
        }
        return colors;
    }

    // The warriors' strip texture: one horizontal offset each.
    static float[] Offsets()
    {
        var offsets = new float[13];
        // Offsets step by one thirteenth: 0, 0.077, and so on up to 0.923 for the thirteenth.
        for (int i = 0; i < 13; i++) offsets[i] = i / 13f;
        return offsets;
    }

    static AudioClip[] Sounds(string name)
    {
        var clips = new AudioClip[13];
        for (int i = 0; i < 13; i++) clips[i] = new AudioClip { name = name + (i + 1), length = 0.5f };
        return clips;
    }

    // The tile size the game config gives, so the tiles' and cards' colliders match the board's spacing.
    static void ReadTileSize()
    {
        // The sizes are reset first, so if either config fails to load the sizes stay at 1 and are
        // not left over from an earlier Build.
        tileW = tileH = 1f;
        var app = Resources.Load("Configs/_configApp", typeof(AppConfigData)) as AppConfigData;
        // The app config gives the path of the device's game config; without the app config, the
        // game config is never looked up.
        var game = app == null ? null : Resources.Load(app._sPathConfigGameDevice, typeof(GameConfigData)) as GameConfigData;
        if (game == null) return;
        if (game._fTileWidth > 0f) tileW = game._fTileWidth;
        // The height is multiplied by the scale's y when that is positive, while the width is not
        // scaled. A height of 0.8 with a y scale of 1.25 gives 1.0; a y scale of 0 or less leaves
        // 0.8.
        if (game._fTileHeight > 0f) tileH = game._fTileHeight * (game._v3Scale.y > 0f ? game._v3Scale.y : 1f);
    }
}
