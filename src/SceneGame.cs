/*
 * Runs one level of a tile-matching board: init caches the child components and wires the
 * sub-controllers, then PlayLevel or RestartLevel loads a level, picks its goal mode from the
 * level config flags, enables the matching rule widgets and opens the goal window before play.
 * While the state is _ePlay, Update ticks the countdown, moves pending points into the shown score
 * and tests the active mode's win and lose rules, reporting any result through the AppController's
 * showGameOver. The public entry points incScore, incMoves, updateCollectorsStats and
 * SaveActualState change the counters that Update reads. The show and hide methods switch buttons,
 * animations and the state between _eGoal, _ePlay and _ePause.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;

using UnityEngine;

/// <summary>
/// Game, GoalController and BackInTime are fetched with GetComponent from this same GameObject;
/// every other object is reached through the references held in _gameObjects.
/// </summary>
public class SceneGame : MonoBehaviour
{

    /// <summary>
    /// IsGameState treats only _ePlay as running, so Update's timer, score and end checks stop in
    /// every other state. checkGameOver switches to _eOverWin or _eOverLose as it reports a result,
    /// and that keeps the same result from being reported again on the next frame.
    /// </summary>
    public enum eGameState
    {
        _eWait,
        _eInit,
        _eGoal,
        _ePlay,
        _ePause,
        _eOver,
        _eOverWin,
        _eOverLose
    }

	/// <summary>
	/// Chosen per level by setGameMode and forced to _eClassic for classic levels; checkGameOver,
	/// setGameProperty, the prepare methods and updateCollectorsStats all branch on it.
	/// </summary>
	public eGameMode _eGameMode = eGameMode._eClassic;

    // Logic
    public eGameState _eGameState = eGameState._eWait;
    /// <summary>
    /// Set by init; results, records, achievements, sounds and tutorial queries all go through it.
    /// </summary>
    private AppController _appController = null;
    private bool _bDeactivate = false;
    /// <summary>
    /// Set by PlayLevel and reused by RestartLevel. When true, moves are not counted, no rule
    /// widgets are prepared and checkGameOver applies only the classic end rules.
    /// </summary>
    private bool _bClassicMode;
    /// <summary>
    /// Gate for checkGameOver: Update and incScore set it, and isPossibleCombination clears it
    /// whenever it finds a matching neighbour pair.
    /// </summary>
    public bool _bCheckGameOver;
    //Vars
    private float _fTimeToEndLevel;
    /// <summary>
    /// Time used since the timer was last filled. updateTime turns it into a fraction of _iSeconds
    /// for the circle, and incMoves winds it back when a move buys time.
    /// </summary>
    private float _fElapsedTime;
    private float _fTimeInc;
    private float _fTimePerception;
    private float _fStarDimensionTmpX;
    /// <summary>
    /// Best stored score for this level id, loaded when the level starts; the new-record notice
    /// needs the live score to pass it.
    /// </summary>
    private int _iScoreMax;
    private int _iScore;
    /// <summary>
    /// Points earned but not yet shown; updateScore moves them into _iScore over several frames.
    /// </summary>
    private int _iScoreInc;
    /// <summary>
    /// Divisor for that draining: an even remainder moves half per frame, and an odd one first
    /// moves its odd part of 1.
    /// </summary>
    private int _iScoreDelimiter = 2;
    /// <summary>
    /// Moves left, loaded from the level and counted down by incMoves; it can go below zero.
    /// </summary>
    private int _iMoves;
    /// <summary>
    /// Collector goal slots: each holds an index from 0 to 12 into the level's warrior counts,
    /// chosen by prepareGameCollectorProperty. The matching Count fields hold how many of that type
    /// are still needed.
    /// </summary>
    private int _iCollectorType1;
    private int _iCollectorType2;
    private int _iCollectorType3;
    /// <summary>
    /// updateCollectorsStats floors these counts at 0, and all three at 0 is the collector win
    /// condition.
    /// </summary>
    public int _iCollectorType1Count;
    public int _iCollectorType2Count;
    public int _iCollectorType3Count;
    private int _iActualValue;
    public string _sCollectionSprite;
    //Configs
    private GameConfig _gameConfig = null;
    private TextConfig _textConfig = null;
    //Scripts
    public SceneGameObject _gameObjects;
    /// <summary>
    /// Board component; it owns the tile grid that the end checks and the save routine read.
    /// </summary>
    private Game _game = null;
    private LevelConfig _levelConfig = null;
    /// <summary>
    /// Holds board snapshots for the back-step button; it is used only when the level enables back
    /// steps.
    /// </summary>
    private BackInTime _scrBackInTime;
    //Graphics
    //Components
    private Animation _animationFnt;
    private Animation _animationWorld;
    private Animation _animatinoUI;
    private Animation _animationRules;
    /// <summary>
    /// Shown score, written by PlayLevel, RestartLevel and updateScore.
    /// </summary>
    private EasyFontTextMesh _fntScore;
    private EasyFontTextMesh _fntMoves;
    private EasyFontTextMesh _fntTime;
    private EasyFontTextMesh _fntCollectionCount1;
    private EasyFontTextMesh _fntCollectionCount2;
    private EasyFontTextMesh _fntCollectionCount3;
    private EasyFontTextMesh _fntMaxVal;
    private tk2dSprite _tk2dCollection1;
    private tk2dSprite _tk2dCollection2;
    private tk2dSprite _tk2dCollection3;
    private tk2dSprite _tk2dTime;
    private tk2dSlicedSprite _tk2dScoreSprite;
    private ButtonNavigate _scrBtnBackStep;
    private ButtonNavigate _scrBtnPause;
    private ButtonNavigate _scrBtnGoal;
    private GoalController _scrGoals;
    private WindowLoad _scrLoad;
    private TutorialController _scrTutorial;

    void Update()
    {
        // Pause, the goal window and finished levels all freeze the timer and score here.
        if (!IsGameState())
        {
			return;
		}
        // Time is ticked before score, and both run before the end check, so a timer that reaches
        // zero and points drained this frame are both seen by checkGameOver in the same frame.
        updateTime();
        updateScore();

        // Forced on every frame, so the end check runs on every playing frame even after
        // isPossibleCombination cleared it.
        _bCheckGameOver = true;
        //Check Mode
        checkGameOver();
    }

    /// <summary>
    /// Must run once before PlayLevel, which uses the components cached here, and _gameObjects must
    /// already be set because every lookup goes through it.
    /// </summary>
    public void init(AppController _AppController)
    {
        _appController = _AppController;

        // _eInit keeps Update idle during setup.
        setGameState(eGameState._eInit);
        resetComponents();

        _scrBackInTime = GetComponent<BackInTime>();

        // Both config sections are read once from the config manager; getGameConfig and
        // getTextConfig hand out these same objects.
        _gameConfig = _appController.getConfigManager()._confGame;
        _textConfig = _appController.getConfigManager()._confText;

        _fntScore = _gameObjects._goFntScore.GetComponent<EasyFontTextMesh>();

        _animationFnt = _gameObjects._goFntScore.GetComponent<Animation>();
        _animationWorld = _gameObjects._goWorldAnimation.GetComponent<Animation>();
        _animatinoUI = _gameObjects._goGameUI.GetComponent<Animation>();
        _animationRules = _gameObjects._goRules.GetComponent<Animation>();

        _scrBtnPause = _gameObjects._goBtnPause.GetComponent<ButtonNavigate>();
        _scrBtnBackStep = _gameObjects._goBtnBackStep.GetComponent<ButtonNavigate>();
        _scrBtnGoal = _gameObjects._goBtnGoal.GetComponent<ButtonNavigate>();
        _game = GetComponent<Game>();
        _scrGoals = GetComponent<GoalController>();
        _scrLoad = _gameObjects._goWindowLoad.GetComponent<WindowLoad>();
        _scrTutorial = _gameObjects._goTutorial.GetComponent<TutorialController>();

        // Buttons are initialised before the sub-controllers, and _game.init receives this
        // instance so the board can reach the public methods here.
        _scrBtnPause.Init();
        _scrBtnBackStep.Init();
        _scrBtnGoal.Init();

        _game.init(this);
        _scrGoals.Init(_appController);
        _scrLoad.Init(_appController);
        _scrTutorial.Init(this);
    }

    public void PlayLevel(string _sLevel, bool _bClassic, bool _bLoad = false)
    {
        // The state is set to wait first, so Update does nothing while the level is rebuilt; play
        // resumes only when hideGoal runs showGameBoard.
        setGameState(eGameState._eWait);
        _bClassicMode = _bClassic;
        resetComponents();

        resetVars();
        _gameObjects._goWorldAnimation.transform.localScale = Vector3.one;
        _animationWorld.gameObject.transform.localScale = Vector3.one;

        // The config manager loads the level from its path and hands it to the board; _levelConfig
        // is then read back from the board, not from the loader.
        _game.startGame(_appController.getConfigManager().loadLevelWithPath(_sLevel, _bClassic), _bLoad);
        _levelConfig = _game.getLevelConfig();

        //If we play classic mode and select new game, start new game.
        if (_bClassic && _bLoad)
        {
            // If the saved state can't be applied, the board is freed (which sets the state back
            // to _eWait) and the level starts again with the score left at 0 from resetVars. On
            // success the saved score is restored.
            if (!_levelConfig.setSavedDataToActualLevel())
            {
                free();
                _game.startGame(_appController.getConfigManager().loadLevelWithPath(_sLevel, _bClassic), _bLoad);
                _levelConfig = _game.getLevelConfig();
            }
            else
            {
                _iScore = _levelConfig._iSavedScore;
            }
        }

        // Concatenating onto string.Empty gives the plain number, e.g. "1500", without the comma
        // grouping that updateScore applies later.
        _fntScore.Text = string.Empty + _iScore;

        // BackInTime is reset with the level config now in use, after any reload above.
        _scrBackInTime.init(_appController, _gameConfig, _levelConfig);

        // Classic levels skip setGameProperty, so no rule widgets come back on after
        // resetComponents; other levels pick their mode and prepare its widgets here.
        if (_bClassic)
        {
            _eGameMode = eGameMode._eClassic;
        }
        else
		{
			setGameProperty();
		}
        // UI and board are scaled to zero, so nothing shows until the goal window closes and the
        // show animations run.
        _gameObjects._goGameUI.transform.localScale = Vector3.zero;
        _gameObjects._goWorldAnimation.transform.localScale = Vector3.zero;
        _animationWorld.gameObject.transform.localScale = Vector3.zero;

        // The goal window gets the mode and the three collector types; resetVars does not clear
        // the collector types, so for non-collector levels they keep whatever the last collector
        // setup left.
        _scrGoals.SetGoal(_bClassic, _eGameMode);
        _scrGoals.SetCollectorSprites(_iCollectorType1, _iCollectorType2, _iCollectorType3);
        // The sprite index is one less than _iGoalValue, as in prepareGameMaxValueProperty.
        _scrGoals.SetMaxValSprite(_levelConfig._iGoalValue - 1);

        // The record key is a mode prefix plus TmpData._iLevelId, so classic and story scores for
        // the same id are stored apart.
        if (_bClassic)
        {
            _iScoreMax = Data.LoadLevelScore(Data._LEVEL_CLASSIC_SCORE + TmpData._iLevelId);

        }
        else
        {
            _iScoreMax = Data.LoadLevelScore(Data._LEVEL_STORY_SCORE + TmpData._iLevelId);
        }

        hideButtons();

        // The goal window opens 0.4 s later; the state is still _eWait then, so showGoal takes its
        // short branch.
        StartCoroutine(showGoalWithDelaey());
    }

    private IEnumerator<WaitForSeconds> showGoalWithDelaey()
    {
        yield return new WaitForSeconds( 0.4f  );
        showGoal();
    }

    public void RestartLevel()
    {
        // Reuses _bClassicMode and _levelConfig from the last PlayLevel, so PlayLevel must have
        // run first.
        resetComponents();

        resetVars();

        if (_bClassicMode)
        {
            _eGameMode = eGameMode._eClassic;
            // A classic restart resets the level's data through setDefaultData instead of picking
            // a mode.
            _levelConfig.setDefaultData();
        }
        else
        {
            setGameProperty();
        }

        _fntScore.Text = "0";
        _animationWorld.transform.localScale = Vector3.one;
        _game.restartGame();
        // The state is set to _ePlay before showGoal, so showGoal takes its in-play branch, which
        // returns without opening the goal window unless _game.isGameWait() is true.
        setGameState(eGameState._ePlay);

        _gameObjects._goGameUI.transform.localScale = Vector3.zero;
        _gameObjects._goWorldAnimation.transform.localScale = Vector3.zero;

        if (_bClassicMode)
        {
            _iScoreMax = Data.LoadLevelScore(Data._LEVEL_CLASSIC_SCORE + TmpData._iLevelId);
        }
        else
        {
            _iScoreMax = Data.LoadLevelScore(Data._LEVEL_STORY_SCORE + TmpData._iLevelId);
        }

        hideButtons();
        showGoal();
    }

    /// <summary>
    /// Turns off every rule widget, collector icon and the score bar; the prepare methods turn back
    /// on only the ones the current mode needs.
    /// </summary>
    private void resetComponents()
    {
        _gameObjects._goModeCollChar1.SetActive(false);
        _gameObjects._goModeCollChar2.SetActive(false);
        _gameObjects._goModeCollChar3.SetActive(false);
        _gameObjects._goModeCollFnt1.SetActive(false);
        _gameObjects._goModeCollFnt2.SetActive(false);
        _gameObjects._goModeCollFnt3.SetActive(false);
        _gameObjects._goRulesTime.SetActive(false);
        _gameObjects._goRulesMoves.SetActive(false);
        _gameObjects._goRulesPuzzle.SetActive(false);
        _gameObjects._goRulesMaxVal.SetActive(false);
        _gameObjects._goRulesCollector.SetActive(false);
        _gameObjects._goRulesScore.SetActive(false);
        _gameObjects._goScoreBar.SetActive(false);
    }

    private void resetVars()
    {
        // Only moves, score and pending score are reset here; the timers and collector counts are
        // set by their prepare methods.
        _iMoves = 0;
        _iScore = 0;
        _iScoreInc = 0;
    }

    public void free()
    {
        // The board is released before the state drops to _eWait.
        _game.free();
        setGameState(eGameState._eWait);
    }

    //Loading Window Control
    public void showLoad()
    {
        // UI and buttons are hidden and the board hide animation is played before the load window
        // shows.
        hideUI();
        hideButtons();
        _animationWorld.Play("gameBoardHide");
        _scrLoad.Show();
    }
    public void hideLoad()
    {
        _scrLoad.Hide();
    }
    //Goal Window Control
    public void showGoal()
    {
        // During play the goal window opens only when the board is idle; mid-move it returns and
        // nothing changes.
        if (_eGameState == eGameState._ePlay)
        {
            if(!_game.isGameWait() )
            {
                return;
            }
            setGameState(eGameState._eGoal);
            // Playing the clip, stopping it and then scaling to zero hides the UI at once instead
            // of waiting for the hide animation.
            _animatinoUI.Play("hideUi");
            _animatinoUI.Stop();
            _animatinoUI.transform.gameObject.transform.localScale = Vector3.zero;
            _animationWorld.Play("gameBoardHide");

            //Hide back step button
            if (_bClassicMode)
            {
                // Classic hides the back-step button outright; story levels hide it only when back
                // steps are enabled and it is currently shown.
                _scrBtnBackStep.Hide();
            }
            else if(_levelConfig._bEnableBackStep)
            {
                if (_scrBtnBackStep.IsShowed())
                {
                    _scrBtnBackStep.Hide();        
                }
            }

            //Hide pause and goal
            _scrBtnPause.Hide();
            _scrBtnGoal.Hide();
        }
        else
        {
            // Outside play, e.g. the delayed open after PlayLevel, only the state changes, because
            // the UI and board are already hidden by scale.
            setGameState(eGameState._eGoal);
        }

        _scrGoals.Show();
    }
    public void hideGoal()
    {
        // Closing the goal window is what starts play: showGameBoard sets _ePlay, and the tutorial
        // is built only after the board is shown.
        _scrGoals.Hide();
        showGameBoard();
        if (_appController.isTutorial())
        {
            createAndStartTutorial();
        }

    }
    public void hideUI()
    {
        _gameObjects._goGameUI.transform.localScale = Vector3.zero;
    }

    public void hideButtons()
    {
        // All three buttons are hidden unconditionally, unlike hideNavigateButtons, which leaves
        // the back-step button alone when the level disables back steps.
        _scrBtnBackStep.Hide();
        _scrBtnGoal.Hide();
        _scrBtnPause.Hide();
    }
    public void hideNavigateButtons()
    {
        if(_levelConfig._bEnableBackStep)
        {
            _scrBtnBackStep.Hide();
        }
        _scrBtnGoal.Hide();
        _scrBtnPause.Hide();
    }

    public void ShowBntPause()
    {
        _scrBtnBackStep.Show();
        _scrBtnGoal.Show();
        _scrBtnPause.Show();
        // The back-step button is shown without its effect here; ShowBtnBackStep shows it with the
        // effect.
        _scrBtnBackStep.DisableEffect();
    }
    public void ShowBtnBackStep()
    {
        _scrBtnBackStep.ShowWithEffect();
    }
    private void prepareGoal()
    {
    }
    private void showGameBoard()
    {
        setGameState(eGameState._ePlay);

        _scrBtnPause.Show();
        _scrBtnGoal.Show();

        _animatinoUI.Play("showUi");
        _animationWorld.Play("gameBoardShow");
        // The rules animation starts 0.1 s after the show animations.
        StartCoroutine( pulseRules(0.1f) );
    }

    private IEnumerator<WaitForSeconds> pulseRules(float _fDelay)
    {
        yield return new WaitForSeconds(_fDelay);
        _animationRules.Play();
    }

    private void hideGameBoard()
    {
        setGameState(eGameState._ePause);

        _animatinoUI.Play("hideUi");
        // The board hide animation plays only if the board is not already scaled to zero.
        if (_animationWorld.gameObject.transform.localScale.x > 0f)
        {
            _animationWorld.Play("gameBoardHide");
        }
    }

    //BackStep
    private void setBackStepBtn()
    {
        // Matches the back-step button to whether BackInTime holds a step to undo, calling Show or
        // Hide only when the visibility has to change.
        if(_levelConfig._bEnableBackStep)
        {
            if (_scrBackInTime.isPossibleBackStep())
            {
                if (! _scrBtnBackStep.IsShowed())
                {
                    _scrBtnBackStep.Show();
                }
            }
            else
            {
                if (_scrBtnBackStep.IsShowed())
                {
                    _scrBtnBackStep.Hide();
                }
            }
        }
    }

    /// <summary>
    /// Preapare game features - Optional
    /// </summary>
    private void setGameMode()
    {
        //Time Down GameMode
        if (_levelConfig._bModeTimeDown)
        {
            // Flags are tested in a fixed order of precedence: time-down, then time-perception,
            // puzzle, score, max value, moves and collection. Within each branch the first
            // matching secondary flag wins, so time-down plus score and collection gives
            // _eTimePlusScore and the collection goal is not used.
            if(_levelConfig._bModePuzzle)
            {
                _eGameMode = eGameMode._eTimePlusPuzzle;
            }
            else if(_levelConfig._bModeScore)
            {
                _eGameMode = eGameMode._eTimePlusScore;
            }
            else if(_levelConfig._bModeMaxValues)
            {
                _eGameMode = eGameMode._eTimePlusMax;
            }
            else if(_levelConfig._bModeCollection)
            {
                _eGameMode = eGameMode._eTimePlusCollector;
            }
            else
            {
                _eGameMode = eGameMode._eTime;
            }
        }
        // Time Perception GameMode
        else if (_levelConfig._bModeTimePerception) {
            if (_levelConfig._bModePuzzle)
            {
                _eGameMode = eGameMode._eTimePerPlusPuzzle;
            }
            else if (_levelConfig._bModeScore)
            {
                _eGameMode = eGameMode._eTimePerPlusScore;
            }
            else if (_levelConfig._bModeMaxValues)
            {
                _eGameMode = eGameMode._eTimePerPlusMax;
            }
            else if (_levelConfig._bModeCollection)
            {
                _eGameMode = eGameMode._eTimePerPlusCollector;
            }
            else
            {
                _eGameMode = eGameMode._eTimePerception;
            }
        }
        //Puzzle GameMode
        else if (_levelConfig._bModePuzzle)
        {
            if (_levelConfig._bModeMaxValues)
            {
                _eGameMode = eGameMode._ePuzzlePlusMax;
            }
            else
            {
                _eGameMode = eGameMode._ePuzzle;
            }
        }
        //Score Goal GameMode
        else if (_levelConfig._bModeScore)
		{
			// Moves is tested before max value, so a score level with both flags gets
			// _eScorePlusMoves.
			if (_levelConfig._bEnableMoves)
			{
				_eGameMode = eGameMode._eScorePlusMoves;
			}
			else if (_levelConfig._bModeMaxValues)
			{
				_eGameMode = eGameMode._eScorePlusMax;
			}
			else
			{
				_eGameMode = eGameMode._eScore;
			}
		}
		//Max value GameMode
		else if (_levelConfig._bModeMaxValues)
		{
			if (_levelConfig._bEnableMoves)
			{
				_eGameMode = eGameMode._eMaxPlusMoves;
			}
			else
			{
				_eGameMode = eGameMode._eMaxValue;
			}
		}
		//Moves GameMode
		else if (_levelConfig._bEnableMoves)
		{
			_eGameMode = eGameMode._eMoves;
		}
		//Collector
		else if (_levelConfig._bModeCollection)
		{
			// With none of these flags set, no branch assigns anything and _eGameMode keeps its
			// previous value.
			_eGameMode = eGameMode._eCollector;
		}
    }

    // Feature Preparation is in here
    private void setGameProperty()
    {
        // The mode is set first because every branch below depends on it.
        setGameMode();

        if(_bClassicMode)
        {
            // Classic returns before any widget is enabled.
            return;
        }
        // Each mode enables the widgets of its parts, and combined modes call two prepare methods.
        // Modes missing from this chain, such as _eClassic, prepare nothing.
        if (_eGameMode == eGameMode._eTime)
        {
            prepareGameTimeProperty();
        }
        else if(_eGameMode == eGameMode._eTimePerception)
        {
            prepareGameTimePrerceptionProperty();
        }
		else if (_eGameMode == eGameMode._eMoves)
		{
			prepareGameMoveProperty();
		}
        else if (_eGameMode == eGameMode._ePuzzle)
        {
            prepareGamePuzzleProperty();
        }
        else if (_eGameMode == eGameMode._eScore)
        {
            prepareGameScoreProperty();
        }
        else if (_eGameMode == eGameMode._eMaxValue)
        {
            prepareGameMaxValueProperty();
        }
        else if (_eGameMode == eGameMode._eCollector)
        {
            prepareGameCollectorProperty();
        }
        else if (_eGameMode == eGameMode._eTimePlusCollector )
        {
            prepareGameTimeProperty();
            prepareGameCollectorProperty();
        }
        else if (_eGameMode == eGameMode._eTimePlusMax)
        {
            prepareGameTimeProperty();
            prepareGameMaxValueProperty();
        }
        else if (_eGameMode == eGameMode._eTimePlusPuzzle)
        {
            prepareGameTimeProperty();
            prepareGamePuzzleProperty();
        }
        else if (_eGameMode == eGameMode._eTimePlusScore)
        {
            prepareGameTimeProperty();
            prepareGameScoreProperty();
        }
        else if (_eGameMode == eGameMode._eTimePerPlusCollector)
        {
            prepareGameTimePrerceptionProperty();
            prepareGameCollectorProperty();
        }
        else if (_eGameMode == eGameMode._eTimePerPlusMax)
        {
            prepareGameTimePrerceptionProperty();
            prepareGameMaxValueProperty();
        }
        else if (_eGameMode == eGameMode._eTimePerPlusPuzzle)
        {
            prepareGameTimePrerceptionProperty();
            prepareGamePuzzleProperty();
        }
        else if (_eGameMode == eGameMode._eTimePerPlusScore)
        {
            prepareGameTimePrerceptionProperty();
            prepareGameScoreProperty();
        }
        else if (_eGameMode == eGameMode._eMaxPlusMoves)
        {
            prepareGameMaxValueProperty();
            prepareGameMoveProperty();
        }
        else if (_eGameMode == eGameMode._ePuzzlePlusMax)
        {
            prepareGameMaxValueProperty();
            prepareGamePuzzleProperty();
        }
        else if (_eGameMode == eGameMode._eScorePlusMax)
        {
            prepareGameMaxValueProperty();
            prepareGameScoreProperty();
        }
        else if (_eGameMode == eGameMode._eScorePlusMoves)
        {
            prepareGameScoreProperty();
            prepareGameMoveProperty();
        }
    }

    private void prepareGameMoveProperty()
    {
        _iMoves = _levelConfig._iMoves;
		_gameObjects._goRulesMoves.SetActive(true);
        _fntMoves = _gameObjects._goFntModeMove.GetComponent<EasyFontTextMesh>();
        _fntMoves.Text = " :" + _iMoves;
        // Low-moves particles are stopped; incMoves starts them again at 5 or fewer moves left.
        _fntMoves.gameObject.GetComponentInChildren<ParticleSystem>().Stop();
    }

    private void prepareGameTimeProperty()
    {
        // The timer starts full with zero time used, so updateTime runs the circle from the
        // beginning.
        _fTimeToEndLevel        = _levelConfig._iSeconds;
        _fElapsedTime = 0;


        //TurnOn
        _gameObjects._goRulesTime.SetActive(true);

        //Animation Reset
        _gameObjects._goTimeCircleDark.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        // The light half is reset to full size at -180 degrees; updateTime turns it from there to
        // -360 over the first half of the time.
        _gameObjects._goTimeCircleLight.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        _gameObjects._goTimeCircleLight.transform.localScale = Vector3.one;
        _gameObjects._goTimeCircleLight.transform.rotation = Quaternion.Euler(0f, 0f, -180f);

        _tk2dTime = _gameObjects._goTimeCircleStatic.GetComponent<tk2dSprite>();

        // The colour is set from the full time so it is correct before the first tick.
        setTimeColor(_fTimeToEndLevel);

        // The time widget's third child moves to the combined spot when the timer shares the UI
        // with puzzle, and to the standalone spot otherwise.
        if(_eGameMode == eGameMode._eTimePlusPuzzle)
        {
            _gameObjects._goRulesTime.transform.GetChild(2).transform.position = _gameObjects._tTimeCombPos.position;
        }
        else
        {
            _gameObjects._goRulesTime.transform.GetChild(2).transform.position = _gameObjects._tTimePos.position;
        }
    }

    //Time for move feature
    private void prepareGameTimePrerceptionProperty()
    {
        _fTimeToEndLevel        = _levelConfig._iSeconds;
        // _fTimePerMove is also what incMoves adds to the clock for each move.
        _fTimePerception        = _levelConfig._fTimePerMove;
        _fElapsedTime = 0;

        //TurnOn
        _gameObjects._goRulesTime.SetActive(true);

        //Animation Reset
        _gameObjects._goTimeCircleDark.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        _gameObjects._goTimeCircleLight.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        _gameObjects._goTimeCircleLight.transform.rotation = Quaternion.Euler(0f, 0f, -180f);
        _gameObjects._goTimeCircleLight.transform.localScale = Vector3.one;

        _tk2dTime = _gameObjects._goTimeCircleStatic.GetComponent<tk2dSprite>();

        setTimeColor(_fTimeToEndLevel);

        // Same placement rule as the plain timer, keyed on the time-perception puzzle combo.
        if (_eGameMode == eGameMode._eTimePerPlusPuzzle)
        {
            _gameObjects._goRulesTime.transform.GetChild(2).transform.position = _gameObjects._tTimeCombPos.position;
        }
        else
        {
            _gameObjects._goRulesTime.transform.GetChild(2).transform.position = _gameObjects._tTimePos.position;
        }
    }

    private void prepareGameCollectorProperty()
    {
        //TurnOn
        _gameObjects._goRulesCollector.SetActive(true);
        // Thirteen per-type target counts from the level, indexed 0 to 12.
        int[] _iCollectorsIds = new int[13];
        int[] _iTypes = new int[3];
        int[] _iCount = new int[3];

        _iCollectorsIds[0] = _levelConfig._iWarriorType1;
        _iCollectorsIds[1] = _levelConfig._iWarriorType2;
        _iCollectorsIds[2] = _levelConfig._iWarriorType3;
        _iCollectorsIds[3] = _levelConfig._iWarriorType4;
        _iCollectorsIds[4] = _levelConfig._iWarriorType5;
        _iCollectorsIds[5] = _levelConfig._iWarriorType6;
        _iCollectorsIds[6] = _levelConfig._iWarriorType7;
        _iCollectorsIds[7] = _levelConfig._iWarriorType8;
        _iCollectorsIds[8] = _levelConfig._iWarriorType9;
        _iCollectorsIds[9] = _levelConfig._iWarriorType10;
        _iCollectorsIds[10] = _levelConfig._iWarriorType11;
        _iCollectorsIds[11] = _levelConfig._iWarriorType12;
        _iCollectorsIds[12] = _levelConfig._iWarriorType13;

        int j = 0;
        // Takes the first three indexes with a positive count, in index order. For example, counts
        // 4 at index 1, 2 at index 3 and 5 at index 9 give types {1, 3, 9} and counts {4, 2, 5}.
        // With fewer than three positive counts, the unused slots stay at type 0 and count 0.
        for (int i = 0; i < _iCollectorsIds.Length; i++)
        {
            // Stops once three slots are filled.
            if( j > 2)
            {
                break;
            }
            
            if (_iCollectorsIds[i] > 0)
            {
                _iTypes[j] = i;
                _iCount[j] = _iCollectorsIds[i];
                j = j + 1;
            }
        }
        //Feature possibility
        _iCollectorType1 = _iTypes[0];
        _iCollectorType2 = _iTypes[1];
        _iCollectorType3 = _iTypes[2];
        _iCollectorType1Count = _iCount[0];
        _iCollectorType2Count = _iCount[1];
        _iCollectorType3Count = _iCount[2];

        _gameObjects._goModeCollChar1.SetActive(true);
        _gameObjects._goModeCollChar2.SetActive(true);
        _gameObjects._goModeCollChar3.SetActive(true);

        _gameObjects._goModeCollFnt1.SetActive(true);
        _gameObjects._goModeCollFnt2.SetActive(true);
        _gameObjects._goModeCollFnt3.SetActive(true);

        // warriorCollectReset is played on each icon's parent; updateCollectorsStats plays
        // warriorCollect on the same parent when a count reaches zero.
        _gameObjects._goModeCollChar1.transform.parent.GetComponent<Animation>().Play("warriorCollectReset");
        _gameObjects._goModeCollChar2.transform.parent.GetComponent<Animation>().Play("warriorCollectReset");
        _gameObjects._goModeCollChar3.transform.parent.GetComponent<Animation>().Play("warriorCollectReset");
        
        _fntCollectionCount1 = _gameObjects._goModeCollFnt1.GetComponent<EasyFontTextMesh>();
        _fntCollectionCount2 = _gameObjects._goModeCollFnt2.GetComponent<EasyFontTextMesh>();
        _fntCollectionCount3 = _gameObjects._goModeCollFnt3.GetComponent<EasyFontTextMesh>();

        _fntCollectionCount1.Text = "  : " + _iCollectorType1Count;
        _fntCollectionCount2.Text = "  : " + _iCollectorType2Count;
        _fntCollectionCount3.Text = "  : " + _iCollectorType3Count;

        // Each icon is animated with its slot's type index.
        _gameObjects._goModeCollChar1.GetComponent<CharactersMiniAnimation>().Animate(_iCollectorType1);
        _gameObjects._goModeCollChar2.GetComponent<CharactersMiniAnimation>().Animate(_iCollectorType2);
        _gameObjects._goModeCollChar3.GetComponent<CharactersMiniAnimation>().Animate(_iCollectorType3);
    }
    private void prepareGameScoreProperty()
    {
        _iMoves                  = _levelConfig._iMoves;
        // The score bar starts at zero width and height 75; updateScore widens it as points
        // arrive.
        _fStarDimensionTmpX = 0f;
        //TurnOn
        _gameObjects._goRulesScore.SetActive(true);
        _gameObjects._goScoreBar.SetActive(true);

        _tk2dScoreSprite        = _gameObjects._goScoreBar.GetComponent<tk2dSlicedSprite>();
        _tk2dScoreSprite.dimensions = new Vector2(0f, 75f);

        // The score widget's first child moves to the combined spot when sharing with max value,
        // and to the standalone spot otherwise.
        if (_eGameMode == eGameMode._eScorePlusMax)
        {
            _gameObjects._goRulesScore.transform.GetChild(0).transform.position = _gameObjects._tScoreCombPos.position;
        }
        else
        {
            _gameObjects._goRulesScore.transform.GetChild(0).transform.position = _gameObjects._tScorePos.position;
        }
    }
    private void prepareGamePuzzleProperty()
    {
        //TurnOn
        _gameObjects._goRulesPuzzle.SetActive(true);

        // The puzzle widget takes the combined spot when paired with either timer.
        if (_eGameMode == eGameMode._eTimePerPlusPuzzle || _eGameMode == eGameMode._eTimePlusPuzzle)
        {
            _gameObjects._goRulesPuzzle.transform.GetChild(0).transform.position = _gameObjects._tPuzzleCombPos.position;
        }
        else
        {
            _gameObjects._goRulesPuzzle.transform.GetChild(0).transform.position = _gameObjects._tPuzzlePos.position;
        }
    }
    private void prepareGameMaxValueProperty()
    {
        //TurnOn
        _gameObjects._goRulesMaxVal.SetActive(true);
        // The sprite index is _iGoalValue - 1. The text is the configured _TEXT_GET string
        // followed by the goal value, sized by that text's configured height.
        _gameObjects._goMaxVal.GetComponent<CharactersMiniAnimation>().Animate(_levelConfig._iGoalValue - 1);
        _fntMaxVal = _gameObjects._goFntMaxVal.GetComponent<EasyFontTextMesh>();
        _fntMaxVal.Size = _textConfig.getTextHeight(TextConfig._TEXT_GET);
        _fntMaxVal.Text = _textConfig.getString(TextConfig._TEXT_GET) + _levelConfig._iGoalValue;
    }

    /// <summary>
    /// Update score and update SubUI
    /// </summary>
    private void updateScore()
    {
        // With nothing pending, the bar update and record check are skipped too.
        if(_iScoreInc <= 0)
        {
            return;
        }

        if(_iScoreInc > 0)
        {
            // Drains pending points over several frames. For example, 7 pending moves its odd 1
            // first, then 3 of the remaining 6, then 1, 1 and 1, reaching the full 7 over five
            // frames.
            if (_iScoreInc % _iScoreDelimiter == 0)
            {
                incScoreLocal(_iScoreInc / _iScoreDelimiter);
                _iScoreInc -= _iScoreInc / _iScoreDelimiter;
            }
            else
            {
                incScoreLocal(_iScoreInc % _iScoreDelimiter);
                _iScoreInc -= _iScoreInc % _iScoreDelimiter;
            }
        }

        // Bar width is 854 × _iScore / _iMinScore in float arithmetic, capped at 845; min 1000 and
        // score 500 give 427. Once _iScore reaches _iMidScore the bar stops growing and the
        // particle system under the score widget plays instead.
        if (_levelConfig._bModeScore)
        {
            if(_iScore < _levelConfig._iMidScore)
            {
               
                _fStarDimensionTmpX = (854f / _levelConfig._iMinScore) * _iScore;
                if (_fStarDimensionTmpX > 845f)
                {
                    _fStarDimensionTmpX = 845f;
                }
                
                _tk2dScoreSprite.dimensions = new Vector2(_fStarDimensionTmpX, 75f);
            }
            else
            {
                _gameObjects._goRulesScore.transform.GetChild(0).transform.GetChild(2).transform.GetComponent<ParticleSystem>().Play();
            }
        }

        // The notice fires on every draining frame while the score is above a stored best greater
        // than 1, so a stored best of 0 or 1 never triggers it.
        if (_iScore > _iScoreMax && _iScoreMax > 1)
        {
            _appController.ShowNewRecord();
        }

        // prepareScore adds comma grouping for display.
        _fntScore.Text = prepareScore(_iScore);
    }

    /// <summary>
    /// Update time and update SubUI
    /// </summary>
    private void updateTime()
    {
        // Only timed levels count down.
        if(!_levelConfig._bModeTimeDown && !_levelConfig._bModeTimePerception)
        {
            return;
        }

        // The clock stays frozen until the board reports its first input.
        if (!_game.GetFirstInput())
        {
            return;
        }
        
		float _fTimeDelta = UnityEngine.Time.deltaTime;
		// Remaining time is clamped at 0; 0.01 left with a 0.016 s frame becomes 0, not negative,
		// and checkGameOver's <= 0 tests then see it.
		if(_fTimeToEndLevel > 0 )
		{
			if(_fTimeToEndLevel - _fTimeDelta > 0)
			{
				_fTimeToEndLevel -= _fTimeDelta;
			}
			else
			{
				_fTimeToEndLevel = 0;
			}
		}
        // Time-down only: the warning animation and particles start at 10 s or less and stop once
        // the time is above 10 again, e.g. after a restart refills the timer. The isPlaying checks
        // keep them from restarting each frame.
        if(_levelConfig._bModeTimeDown)
        {
            if(_fTimeToEndLevel <= 10f )
            {
                if(!_gameObjects._goRulesTime.GetComponent<Animation>().isPlaying)
                {
                    _gameObjects._goRulesTime.GetComponent<Animation>().Play();
                    _gameObjects._goRulesTime.transform.GetChild(2).transform.GetChild(0).GetComponent<ParticleSystem>().Play();
                }
            }
            else
            {
                if (_gameObjects._goRulesTime.GetComponent<Animation>().isPlaying)
                {
                    _gameObjects._goRulesTime.GetComponent<Animation>().Stop();
                    _gameObjects._goRulesTime.transform.GetChild(2).transform.GetChild(0).GetComponent<ParticleSystem>().Stop();
                }
            }
        }

        // The colour is refreshed every frame from the time left.
        setTimeColor(_fTimeToEndLevel);

        _fElapsedTime += Time.deltaTime;

        // Fraction of _iSeconds used, clamped to 1 below; _iSeconds 60 with 15 s used gives 0.25.
        float _fLocalTime = _fElapsedTime / _levelConfig._iSeconds;
    
        int _iDisplaySecound = (int)Mathf.Round(_fTimeToEndLevel);

        if (_fLocalTime > 1f ) { _fLocalTime = 1f; }
        if (_fLocalTime > 1f ) { _fLocalTime = 1f; }


        // In the first half the light half turns from -180 to -360 degrees, so 0.25 gives -270. In
        // the second half the light half is hidden by scale zero and the dark half turns instead,
        // so 0.75 gives -450.
        if(_fLocalTime < 0.5f)
        {
            if (_levelConfig._bModeTimePerception)
            {
                _gameObjects._goTimeCircleLight.transform.rotation = Quaternion.Euler(0f, 0f, (-_fLocalTime * 360) - 180f);
            }
            else
            {
                _gameObjects._goTimeCircleLight.transform.rotation = Quaternion.Euler(0f, 0f, (-_fLocalTime * 360) - 180f);
            }
        }
        else
        {
            if(_gameObjects._goTimeCircleLight.transform.localScale.x > 0f)
            {
                _gameObjects._goTimeCircleLight.transform.localScale = Vector3.zero;
            }
            _gameObjects._goTimeCircleDark.transform.rotation = Quaternion.Euler(0f, 0f, (-_fLocalTime * 360) - 180f);
            _fLocalTime -= 0.5f;
        }
    }

    private void setTimeColor(float _fLocalTime)
    {
        // The colour index follows the seconds left. Time-down uses 2 at 5 s or less, 1 at 10 s or
        // less and 0 otherwise, while time-perception uses 1 s and 2 s as its thresholds.
        // _cTimeColors needs at least three entries.
        if (_levelConfig._bModeTimeDown)
        {
            if (_fLocalTime <= 5f)
            {
                _tk2dTime.color = _gameObjects._cTimeColors[2];
            }
            else if (_fLocalTime <= 10f)
            {
                _tk2dTime.color = _gameObjects._cTimeColors[1];
            }
            else
            {
                _tk2dTime.color = _gameObjects._cTimeColors[0];
            }
        }
        else
        {
            if (_fLocalTime <= 1f)
            {
                _tk2dTime.color = _gameObjects._cTimeColors[2];
            }
            else if (_fLocalTime <= 2f)
            {
                _tk2dTime.color = _gameObjects._cTimeColors[1];
            }
            else
            {
                _tk2dTime.color = _gameObjects._cTimeColors[0];
            }
        }
    }

    /// <summary>
    /// Increment Score stage
    /// </summary>
    /// <param name="_iValue"></param>
    private void incScoreLocal(int _iValue)
    {
        _iScore += _iValue;
    }

    /// <summary>
    /// Pad score
    /// </summary>
    /// <param name="_iScore"></param>
    /// <returns></returns>
    private string prepareScore(int _iScore)
    {
        string _sReturnString;

        // Commas are inserted by digit count, left to right, so each insert shifts the later
        // positions: 1234567 becomes "1,234567" and then "1,234,567", and 123456789 becomes
        // "123,456789" and then "123,456,789". Values below 1000, negatives included, come back
        // unchanged.
        _sReturnString = string.Empty + _iScore;
        if (_iScore >= 1000000000)
        {
            _sReturnString = _sReturnString.Insert(1, ",");
            _sReturnString = _sReturnString.Insert(5, ",");
            _sReturnString = _sReturnString.Insert(9, ",");
        }
        else if(_iScore >= 100000000)
        {
            _sReturnString = _sReturnString.Insert(3, ",");
            _sReturnString = _sReturnString.Insert(7, ",");
        }
        else if(_iScore >= 10000000)
        {
            _sReturnString = _sReturnString.Insert(2, ",");
            _sReturnString = _sReturnString.Insert(6, ",");
        }
        else if(_iScore >= 1000000)
        {
            _sReturnString = _sReturnString.Insert(1, ",");
            _sReturnString = _sReturnString.Insert(5, ",");
        }
        else if (_iScore >= 100000)
        {
            _sReturnString = _sReturnString.Insert(3, ",");
        }
        else if (_iScore >= 10000)
        {
            _sReturnString = _sReturnString.Insert(2, ",");
        }
        else if (_iScore >= 1000)
        {
            _sReturnString = _sReturnString.Insert(1, ",");
        }
        return _sReturnString;
    }

    /// <summary>
    /// Increment general score
    /// </summary>
    /// <param name="_iValue"></param>
    public void incScore(int _iValue)
    {
        // Points go to the pending total rather than the score, so updateScore shows them
        // gradually; the font animation plays on every call and the end check is re-armed.
        _iScoreInc += _iValue;
        _animationFnt.Play();
        _bCheckGameOver = true;
    }

    public void incMoves(int _iValue = 1)
    {
        // Classic levels don't count moves, so none of the timer or rotation logic below runs
        // there either.
        if(_bClassicMode)
        {
            return;
        }
        // Moves are subtracted before the display and rotation checks, so both see the count after
        // this move.
        _iMoves -= _iValue;

        if (_levelConfig._bEnableMoves && _bClassicMode == false &&_fntMoves != null)
        {
            _fntMoves.Text = ": " + _iMoves;
            // Particles start at 5 or fewer moves and are not restarted while already playing.
            if (_iMoves <= 5 )
            {
                if (!_fntMoves.gameObject.GetComponentInChildren<ParticleSystem>().isPlaying)
                {
                    _fntMoves.gameObject.GetComponentInChildren<ParticleSystem>().Play();
                }
            }
        }

        // Each move buys _fTimePerMove seconds, never beyond _iSeconds. With _iSeconds 10 and 2
        // per move, 9 left becomes 10 and the time used resets to 0, while 4 left becomes 6 and
        // the time used drops by 2.
        if(_levelConfig._bModeTimePerception)
        {
            if (_fTimeToEndLevel + _levelConfig._fTimePerMove > _levelConfig._iSeconds)
            {
                _fTimeToEndLevel = _levelConfig._iSeconds;
                _fElapsedTime = 0f;
                if(_gameObjects._goTimeCircleLight.transform.localScale.x == 0f)
                {
                    _gameObjects._goTimeCircleLight.transform.localScale = Vector3.one;
                    _gameObjects._goTimeCircleDark.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                }
            }
            else
            {
                _fTimeToEndLevel += _levelConfig._fTimePerMove;
                _fElapsedTime -= _levelConfig._fTimePerMove;

                // _iSeconds / 2 is integer division (15 gives 7). Above that, the light half is
                // shown again and the dark half reset, undoing updateTime's second-half state.
                if(_fTimeToEndLevel > (_levelConfig._iSeconds / 2))
                {
                    if (_gameObjects._goTimeCircleLight.transform.localScale.x == 0f)
                    {
                        _gameObjects._goTimeCircleLight.transform.localScale = Vector3.one;
                        _gameObjects._goTimeCircleDark.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                    }
                }
            }
        }

        // Rotate Check
        if (_levelConfig._bEnableRotation && _iMoves != 0 && (_iMoves % _levelConfig._iStepPerRotation ) == 0 )
        {
            // Rotation triggers when the moves left are a non-zero multiple of _iStepPerRotation,
            // e.g. at 9, 6 and 3 for a step of 3, and the step must not be 0 because % by zero
            // throws. Direction preference is left, then right, then random, where an even roll
            // from 0 to 99 means left.
            if(_levelConfig._bEnableRotationLeft)
            {
                rotateGameField(true);
            }
            else if(_levelConfig._bEnableRotationRight)
            {
                rotateGameField(false);
            }
            else if(_levelConfig._bEnableRotationRandom)
            {
                rotateGameField(UnityEngine.Random.Range(0, 100) % 2 == 0);
            }
        }
    }

    
    private void rotateGameField(bool _bLeft)
    {
        if (_levelConfig._bEnableRotationAngle90)
        {
            if (_bLeft)
            {
            }
        }
        else if (_levelConfig._bEnableRotationAngle180)
        {
            if (_bLeft)
            {
            }
        }
        else if (_levelConfig._bEnableRotationAngle270)
        {
            if (_bLeft)
            {
            }
        }
    }


    private void rotate(AnimationClip _clip)
    {
        //Transform animation Complete
        _game.rotateTiles();
    }
    private void Rotation()
    {
        _game.TransforMe();
    }

    public float PlayWinAnimation()
    {
        // Starts the board's win coroutine and returns its delay without waiting for it.
        StartCoroutine(_game.playWin());
        return _game.getWinDelay();
    }

    public float PlayLoseAnimation()
    {
        // Hides the board and returns a fixed 0.05 s delay.
        _animationWorld.Play("gameBoardHide");
        return 0.05f;
    }

    public void WinThisFuckenLevel()
    {
        // Sets the win state directly and reports a win with the try-again text, without going
        // through checkGameOver's mode rules.
        _eGameState = eGameState._eOverWin;

        _appController.showGameOver(_game.getLevelConfig(), _iScore, true, _bClassicMode, TextConfig._TEXT_TRY_AGAIN, 5);
    }

    private void checkGameOver()
    {
        // Three gates apply: the board must be idle, the check armed and no tile still animating;
        // if any one fails, the check waits for a later frame.
        if(!_game.isGameWait())
        {
            return;
        }
        if( !_bCheckGameOver)
        {
            return;
        }
        if(!enableCheckTiles() )
        {
            return;
        }

        // Classic always ends as a win: with no matching neighbours it reports the no-combinations
        // text, and a tile of 13 or more reports a win too. Both results pass the highest tile
        // value where other results pass 5.
        if(_bClassicMode)
        {
            if(!isPossibleCombination())
            {
                // Tile animation and board idleness are checked again right before reporting.
                if (!enableCheckTiles())
                {
                    return;
                }
                if( !_game.isGameWait())
                {
                    return;
                }
                _eGameState = eGameState._eOverWin;
                _appController.showGameOver(_game.getLevelConfig(), _iScore, true, _bClassicMode, TextConfig._TEXT_NO_POSSIBLE_COMBINATIONS, _game.getMaxTileValue() );
            }
            else if(_game.getMaxTileValue() >= 13)
            {
                _eGameState = eGameState._eOverWin;
                _appController.showGameOver(_game.getLevelConfig(), _iScore, true, _bClassicMode, TextConfig._TEXT_WIN, _game.getMaxTileValue() );
            }
            return;
        }

        // In story modes a board with no matching pair loses at once, except on puzzle levels,
        // which get their puzzle check first.
        if(!isPossibleCombination() && !_levelConfig._bModePuzzle)
        {
            _eGameState = eGameState._eOverLose;
            _appController.showGameOver(_game.getLevelConfig(), _iScore, false, _bClassicMode, TextConfig._TEXT_NO_POSSIBLE_COMBINATIONS, 5);
            return;
        }

        // Per-mode rules follow, and each branch reports at most one result and then returns.
        if(_eGameMode == eGameMode._eCollector)
        {
            if(_iCollectorType1Count <= 0 && _iCollectorType2Count <= 0 && _iCollectorType3Count <= 0)
            {
                _eGameState = eGameState._eOverWin;
                _appController.showGameOver(_game.getLevelConfig(), _iScore, true, _bClassicMode, TextConfig._TEXT_TRY_AGAIN, 5);
                return;
            }
        }
        else if(_eGameMode == eGameMode._eMaxPlusMoves)
        {
            // A goal warrior made on the last move still wins.
            if(_iMoves > 0 || _game._iMaxTileValue >= _levelConfig._iGoalValue)
            {
                if(_game._iMaxTileValue >= _levelConfig._iGoalValue )
                {
                    _eGameState = eGameState._eOverWin;
                    _appController.showGameOver(_game.getLevelConfig(), _iScore, true, _bClassicMode, TextConfig._TEXT_TRY_AGAIN, 5);
                    return;
                }
            }
            else
            {
                _eGameState = eGameState._eOverLose;
                _appController.showGameOver(_game.getLevelConfig(), _iScore, false, _bClassicMode, TextConfig._TEXT_NO_MORE_MOVES, 5);
                return;
            }
        }
        else if(_eGameMode == eGameMode._eMaxValue)
        {
            // Max-value mode wins as soon as _iMaxTileValue reaches the goal; it has no losing
            // rule of its own, so only the final no-pair check can end it as a loss.
            if( _game._iMaxTileValue >= _levelConfig._iGoalValue)
            {
                _eGameState = eGameState._eOverWin;
                _appController.showGameOver(_game.getLevelConfig(), _iScore, true, _bClassicMode, TextConfig._TEXT_TRY_AGAIN, 5);
                return;
            }
        }
        else if(_eGameMode == eGameMode._eMoves)
        {
            // When moves run out the score decides the result: 0 moves with _iMinScore met wins,
            // and short of it loses.
            if(_iMoves <= 0)
            {
                if(_iScore >= _levelConfig._iMinScore)
                {
                    _eGameState = eGameState._eOverWin;
                    _appController.showGameOver(_game.getLevelConfig(), _iScore, true, _bClassicMode, TextConfig._TEXT_TRY_AGAIN, 5);
                    return;
                }
                else
                {
                    _eGameState = eGameState._eOverLose;
                    _appController.showGameOver(_game.getLevelConfig(), _iScore, false, _bClassicMode, TextConfig._TEXT_NO_MORE_MOVES, 5);
                    return;
                }
            }
        }
        else if(_eGameMode == eGameMode._ePuzzle)
        {
            // A puzzle is won only through puzzleGameOver.
            if(puzzleGameOver())
            {
                _eGameState = eGameState._eOverWin;
                _appController.showGameOver(_game.getLevelConfig(), _iScore, true, _bClassicMode, TextConfig._TEXT_TRY_AGAIN, 5);
                return;
            }
        }
        else if(_eGameMode == eGameMode._ePuzzlePlusMax)
        {
            if(puzzleGameOver())
            {
                _eGameState = eGameState._eOverWin;
                _appController.showGameOver(_game.getLevelConfig(), _iScore, true, _bClassicMode, TextConfig._TEXT_TRY_AGAIN, 5);
                return;
            }
        }
        else if(_eGameMode == eGameMode._eScore)
        {
            if(_iScore >= _levelConfig._iMinScore)
            {
                _eGameState = eGameState._eOverWin;
                _appController.showGameOver(_game.getLevelConfig(), _iScore, true, _bClassicMode, TextConfig._TEXT_TRY_AGAIN, 5);
                return;
            }
        }
        else if(_eGameMode == eGameMode._eScorePlusMax)
        {
            // Reaching the goal tile ends the check for this frame even when the score is still
            // short, so the final no-pair test below is skipped then.
            if(_game._iMaxTileValue >= _levelConfig._iGoalValue)
            {
                if(_iScore >= _levelConfig._iMinScore)
                {
                    _eGameState = eGameState._eOverWin;
                    _appController.showGameOver(_game.getLevelConfig(), _iScore, true, _bClassicMode, TextConfig._TEXT_TRY_AGAIN, 5);
                }
                return;
            }
        }
        else if(_eGameMode == eGameMode._eScorePlusMoves)
        {
            // A met score wins while moves are not negative, even at exactly 0. A short score with
            // exactly 0 moves loses, and so does any negative move count.
            if(_iMoves >= 0)
            {
                if(_iScore >= _levelConfig._iMinScore)
                {
                    _eGameState = eGameState._eOverWin;
                    _appController.showGameOver(_game.getLevelConfig(), _iScore, true, _bClassicMode, TextConfig._TEXT_TRY_AGAIN, 5);
                    return;
                }
                else if( _iMoves == 0)
                {
                    _eGameState = eGameState._eOverLose;
                    _appController.showGameOver(_game.getLevelConfig(), _iScore, false, _bClassicMode, TextConfig._TEXT_NO_MORE_MOVES, 5);
                    return;
                }
            }
            else
            {
                _eGameState = eGameState._eOverLose;
                _appController.showGameOver(_game.getLevelConfig(), _iScore, false, _bClassicMode, TextConfig._TEXT_NO_MORE_MOVES, 5);
                return;
            }
        }
        else if(_eGameMode == eGameMode._eTime )
        {
            // Time-only modes judge the score when time is up.
            if(_fTimeToEndLevel <= 0)
            {
                if(_iScore >= _levelConfig._iMinScore)
                {
                    _eGameState = eGameState._eOverWin;
                    _appController.showGameOver(_game.getLevelConfig(), _iScore, true, _bClassicMode, TextConfig._TEXT_TRY_AGAIN, 5);
                    return;
                }
                else
                {
                    _eGameState = eGameState._eOverLose;
                    _appController.showGameOver(_game.getLevelConfig(), _iScore, false, _bClassicMode, TextConfig._TEXT_TIMES_UP, 5);
                    return;
                }
            }
        }
        else if(_eGameMode == eGameMode._eTimePerception )
        {
            if(_fTimeToEndLevel <= 0 )
            {
                if(_iScore >= _levelConfig._iMinScore)
                {
                    _eGameState = eGameState._eOverWin;
                    _appController.showGameOver(_game.getLevelConfig(), _iScore, true, _bClassicMode, TextConfig._TEXT_TRY_AGAIN, 5);
                    return;
                }
                else
                {
                    _eGameState = eGameState._eOverLose;
                    _appController.showGameOver(_game.getLevelConfig(), _iScore, false, _bClassicMode, TextConfig._TEXT_TIMES_UP, 5);
                    return;
                }
            }
        }
        else if(_eGameMode == eGameMode._eTimePerPlusCollector)
        {
            // In timed combos the goal is tested before the clock, so meeting it on the frame the
            // time runs out still wins.
            if(_iCollectorType1Count <= 0 && _iCollectorType2Count <= 0 && _iCollectorType3Count <= 0)
            {
                _eGameState = eGameState._eOverWin;
                _appController.showGameOver(_game.getLevelConfig(), _iScore, true, _bClassicMode, TextConfig._TEXT_TRY_AGAIN, 5);
                return;
            }
            if(_fTimeToEndLevel <= 0)
            {
                _eGameState = eGameState._eOverLose;
                _appController.showGameOver(_game.getLevelConfig(), _iScore, false, _bClassicMode, TextConfig._TEXT_TIMES_UP, 5);
                return;
            }
        }
        else if(_eGameMode == eGameMode._eTimePerPlusMax)
        {
            if(_game._iMaxTileValue >= _levelConfig._iGoalValue)
            {
                _eGameState = eGameState._eOverWin;
                _appController.showGameOver(_game.getLevelConfig(), _iScore, true, _bClassicMode, TextConfig._TEXT_TRY_AGAIN, 5);
                return;
            }
            else if(_fTimeToEndLevel <= 0)
            {
                _eGameState = eGameState._eOverLose;
                _appController.showGameOver(_game.getLevelConfig(), _iScore, false, _bClassicMode, TextConfig._TEXT_TIMES_UP, 5);
                return;
            }
        }
        else if(_eGameMode == eGameMode._eTimePerPlusPuzzle)
        {
            if(puzzleGameOver())
            {
                _eGameState = eGameState._eOverWin;
                _appController.showGameOver(_game.getLevelConfig(), _iScore, true, _bClassicMode, TextConfig._TEXT_TRY_AGAIN, 5);
                return;
            }
            else if(_fTimeToEndLevel <= 0)
            {
                _eGameState = eGameState._eOverLose;
                _appController.showGameOver(_game.getLevelConfig(), _iScore, false, _bClassicMode, TextConfig._TEXT_TIMES_UP, 5);
                return;
            }
        }
        else if(_eGameMode == eGameMode._eTimePerPlusScore)
        {
            if(_iScore >= _levelConfig._iMinScore)
            {
                _eGameState = eGameState._eOverWin;
                _appController.showGameOver(_game.getLevelConfig(), _iScore, true, _bClassicMode, TextConfig._TEXT_TRY_AGAIN, 5);
                return;
            }
            else if(_fTimeToEndLevel <= 0)
            {
                _eGameState = eGameState._eOverLose;
                _appController.showGameOver(_game.getLevelConfig(), _iScore, false, _bClassicMode, TextConfig._TEXT_TIMES_UP, 5);
                return;
            }
        }
        else if(_eGameMode == eGameMode._eTimePlusCollector )
        {
            if(_iCollectorType1Count <= 0 && _iCollectorType2Count <= 0 && _iCollectorType3Count <= 0)
            {
                _eGameState = eGameState._eOverWin;
                _appController.showGameOver(_game.getLevelConfig(), _iScore, true, _bClassicMode, TextConfig._TEXT_TRY_AGAIN, 5);
                return;
            }
            else if(_fTimeToEndLevel <= 0)
            {
                _eGameState = eGameState._eOverLose;
                _appController.showGameOver(_game.getLevelConfig(), _iScore, false, _bClassicMode, TextConfig._TEXT_TIMES_UP, 5);
                return;
            }
        }
        else if(_eGameMode == eGameMode._eTimePlusMax)
        {
            if(_game._iMaxTileValue >= _levelConfig._iGoalValue)
            {
                _eGameState = eGameState._eOverWin;
                _appController.showGameOver(_game.getLevelConfig(), _iScore, true, _bClassicMode, TextConfig._TEXT_TRY_AGAIN, 5);
                return;
            }
            else if(_fTimeToEndLevel <= 0)
            {
                _eGameState = eGameState._eOverLose;
                _appController.showGameOver(_game.getLevelConfig(), _iScore, false, _bClassicMode, TextConfig._TEXT_TIMES_UP, 5);
                return;
            }
        }
        else if(_eGameMode == eGameMode._eTimePlusPuzzle)
        {
            if(puzzleGameOver())
            {
                _eGameState = eGameState._eOverWin;
                _appController.showGameOver(_game.getLevelConfig(), _iScore, true, _bClassicMode, TextConfig._TEXT_TRY_AGAIN, 5);
                return;
            }
            else if(_fTimeToEndLevel <= 0)
            {
                _eGameState = eGameState._eOverLose;
                _appController.showGameOver(_game.getLevelConfig(), _iScore, false, _bClassicMode, TextConfig._TEXT_TIMES_UP, 5);
                return;
            }
        }
        else if(_eGameMode == eGameMode._eTimePlusScore)
        {
            if(_iScore >= _levelConfig._iMinScore)
            {
                _eGameState = eGameState._eOverWin;
                _appController.showGameOver(_game.getLevelConfig(), _iScore, true, _bClassicMode, TextConfig._TEXT_TRY_AGAIN, 5);
                return;
            }
            else if(_fTimeToEndLevel <= 0)
            {
                _eGameState = eGameState._eOverLose;
                _appController.showGameOver(_game.getLevelConfig(), _iScore, false, _bClassicMode, TextConfig._TEXT_TIMES_UP, 5);
                return;
            }
        }

        // Fallback for modes that reached here without a result, including puzzle levels excluded
        // above: no matching pair means a loss.
        if(!isPossibleCombination())
        {
            _eGameState = eGameState._eOverLose;
            _appController.showGameOver(_game.getLevelConfig(), _iScore, false, _bClassicMode, TextConfig._TEXT_NO_POSSIBLE_COMBINATIONS, 5);
            return;
        }
    }

    private bool enableCheckTiles()
	{
		// Scans columns and rows from _iStartValue and returns false at the first active tile
		// whose isAnimatedPS or IsAnimated is true.
		for (int _iCol = _gameConfig._iStartValue; _iCol < _levelConfig._iTOTAL_COLS; _iCol++)
		{
			for (int _iRow = _gameConfig._iStartValue; _iRow < _levelConfig._iTOTAL_ROWS; _iRow++)
			{
				if(_game.isActiveGameTile(_iCol, _iRow) && _game.getGameTiles()[_iCol,_iRow].isAnimatedPS())
				{
					return false;
				}
                if (_game.isActiveGameTile(_iCol, _iRow) && _game.getGameTiles()[_iCol, _iRow].IsAnimated())
                {
                    return false;
                }
            }
		}
		return true;
	}

    private bool isPossibleCombination()
    {
        for (int _iCol = _gameConfig._iStartValue; _iCol < _levelConfig._iTOTAL_COLS; _iCol++)
        {
            for (int _iRow = _gameConfig._iStartValue; _iRow < _levelConfig._iTOTAL_ROWS; _iRow++)
            {
                // For every active tile this looks at the four neighbours _iDefIntVal away. The &&
                // tests isActiveGameTile first, so the grid is indexed only for neighbours it
                // accepts. The first pair with equal _iType returns true and disarms
                // _bCheckGameOver.
                if (_game.isActiveGameTile(_iCol, _iRow))
                {
                    if (_game.isActiveGameTile(_iCol + _gameConfig._iDefIntVal, _iRow) && _game.getGameTiles()[_iCol, _iRow]._iType == _game.getGameTiles()[_iCol + _gameConfig._iDefIntVal, _iRow]._iType )
                    {
                        _bCheckGameOver = false;
                        return true;
                    }
                    if (_game.isActiveGameTile(_iCol - _gameConfig._iDefIntVal, _iRow) && _game.getGameTiles()[_iCol, _iRow]._iType == _game.getGameTiles()[_iCol - _gameConfig._iDefIntVal, _iRow]._iType )
                    {
                        _bCheckGameOver = false;
                        return true;
                    }
                    if (_game.isActiveGameTile(_iCol, _iRow + _gameConfig._iDefIntVal) && _game.getGameTiles()[_iCol, _iRow]._iType == _game.getGameTiles()[_iCol, _iRow + _gameConfig._iDefIntVal]._iType )
                    {
                        _bCheckGameOver = false;
                        return true;
                    }
                    if (_game.isActiveGameTile(_iCol, _iRow - _gameConfig._iDefIntVal) && _game.getGameTiles()[_iCol, _iRow]._iType == _game.getGameTiles()[_iCol, _iRow - _gameConfig._iDefIntVal]._iType )
                    {
                        _bCheckGameOver = false;
                        return true;
                    }
                }
            }
        }

        return false;
    }

    private bool puzzleGameOver()
    {
        int _iTileCount = 0;
        int _iMaxTileValue = 0;
        for (int _iCol = _gameConfig._iStartValue; _iCol < _levelConfig._iTOTAL_COLS; _iCol++)
        {
            for (int _iRow = _gameConfig._iStartValue; _iRow < _levelConfig._iTOTAL_ROWS; _iRow++)
            {
                if (_game.isActiveGameTile(_iCol, _iRow))
                {
                    _iTileCount++;
                    if( _iMaxTileValue < _game.getGameTiles()[_iCol,_iRow]._iType)
                    {
                        _iMaxTileValue = _game.getGameTiles()[_iCol, _iRow]._iType;
                    }
                } 
            }
        }

        // The puzzle is solved when exactly one active tile remains and its type is at least
        // _iGoalValue - _iDefIntVal; two or more tiles, or none, give false.
        if( _iTileCount == 1 )
        {
            if(_iMaxTileValue >= _levelConfig._iGoalValue - _gameConfig._iDefIntVal )
            {
                return true;
            }
        }
        return false;
    }

    private void updateTimeDown()
    {
    }

    public void incTime(int _iValue)
    {
    }

    //Collector Feature
    public void updateCollectorsStats(int _iType, int _iCount)
    {
        // Achievements are counted only in classic mode, before the collector check.
        if(_eGameMode == eGameMode._eClassic)
        {
            _appController.incrementAchievement(_iType, _iCount);
        }

        // Only Collector Game Mode
        if(!_levelConfig._bModeCollection)
        {
            return;
        }

        // Slots are tried in order and the first with a matching type takes the call; a slot
        // already at 0 returns without trying later slots. Counts floor at 0, so 4 left with 6
        // collected gives 0 and plays warriorCollect.
        if(_iType == _iCollectorType1)
        {
            if (_iCollectorType1Count <= 0)
            {
                return;
            }

            _iCollectorType1Count -= _iCount;

            if(_iCollectorType1Count <= 0)
            {
                _iCollectorType1Count = 0;
                _gameObjects._goModeCollChar1.transform.parent.GetComponent<Animation>().Play("warriorCollect");
            }
            _fntCollectionCount1.Text = "  : " + _iCollectorType1Count;
        }
        else if (_iType == _iCollectorType2)
        {
            if (_iCollectorType2Count <= 0)
            {
                return;
            }
            _iCollectorType2Count -= _iCount;
            if (_iCollectorType2Count <= 0)
            {
                _iCollectorType2Count = 0;
                _gameObjects._goModeCollChar2.transform.parent.GetComponent<Animation>().Play("warriorCollect");
            }
            _fntCollectionCount2.Text = "  : " + _iCollectorType2Count;
        }
        else if (_iType == _iCollectorType3)
        {
            if (_iCollectorType3Count <= 0)
            {
                return;
            }
            _iCollectorType3Count -= _iCount;
            if (_iCollectorType3Count <= 0)
            {
                _iCollectorType3Count = 0;
                _gameObjects._goModeCollChar3.transform.parent.GetComponent<Animation>().Play("warriorCollect");
            }
            _fntCollectionCount3.Text = "  : " + _iCollectorType3Count;
        }
    }

    private string prepareScoreToDraw(int _iValue)
    {
        return "NaN";
    }


    public GameConfig getGameConfig() {
        return _gameConfig;
    }
    public TextConfig getTextConfig() {
        return _textConfig;
    }

    public void PauseGame()
    {
        setGameState(eGameState._ePause);
    }
    public void ContinueGame()
    {
        setGameState(eGameState._ePlay);
    }

    private void setGameState(eGameState _eState)
    {
        _eGameState = _eState;
    }
    public bool IsGameState()
    {
        if(_eGameState == eGameState._ePlay )
        {
            return true;
        }
        return false;
    }

    private void setCollectorSprite(tk2dSprite _sprite, int _iType)
    {
        // Sprite names follow "animation_<type>_0", so type 3 gives "animation_3_0".
        _sprite.SetSprite("animation_" + _iType + "_0");
    }

    public void SaveActualState(GameTile[,] _gameTiles)
    {
        // Snapshots are taken only when the level allows back steps, and the button is refreshed
        // after each save so it appears once an undo is possible.
        if(_levelConfig._bEnableBackStep)
        {
			_scrBackInTime.saveActualState(_gameTiles);
            setBackStepBtn();
        }
    }

    public void GetBackStep()
    {
        if(_levelConfig._bEnableBackStep)
        {
            // The board's tile grid is handed to BackInTime to restore a step, and the button is
            // then refreshed for the steps that remain.
            _scrBackInTime.getState(_game.getGameTiles());
            setBackStepBtn();
        }
    }

    public string getLevelToSave()
    {
        int _num = 0;

        JSONClass _jsLevelStruct = new JSONClass();
        // Rows are walked from the top index down to 0 and columns from _iStartValue, and cells
        // are numbered in that order. In a 4×4 grid with _iStartValue 0, entry 0 is column 0 of
        // row 3 and entry 4 is column 0 of row 2. Empty or disabled cells are written as 0.
        for (int _iRow = _levelConfig._iTOTAL_ROWS - 1; _iRow >= 0; _iRow--)
        {
            for (int _iCol = _gameConfig._iStartValue; _iCol < _levelConfig._iTOTAL_COLS; _iCol++)
            {
                if ( _game.getGameTiles()[_iCol, _iRow] == null )
                {
                    _jsLevelStruct["tiles"][_num].AsInt = 0;
                }
				else if (!_game.getGameTiles()[_iCol, _iRow].isEnable() )
                {
                    _jsLevelStruct["tiles"][_num].AsInt = 0;
                }
                else
                {
                    _jsLevelStruct["tiles"][_num].AsInt = _game.getGameTiles()[_iCol, _iRow]._iType;
                }
                _num++;
            }
        }

        // The shown score is saved with the tiles; points still pending in _iScoreInc are not.
        _jsLevelStruct["score"].AsInt = _iScore;

        return _jsLevelStruct.ToString();
    }

    // Enable sounds getter
    public bool EnableSounds()
    {
        return _appController.isEnableSounds();
    }

    public bool IsTutorial()
    {
        return _appController.isTutorial();
    }

    public void createAndStartTutorial()
    {
        // Both tutorial coroutines start in the same frame, and the board's tile objects and grid
        // are passed as they are at that moment.
        StartCoroutine(_scrTutorial.CreateTutorial(_game, _levelConfig, _game.getGameTileGameObj(), _game.getGameTiles()));
        StartCoroutine(_scrTutorial.setFirstStep());
    }
    public void TutorialNextStep()
    {
        _scrTutorial.SetTutorialStep();
    }
    public void DestroyTutorial()
    {
        _scrTutorial.DestroyTutorial();
    }
    public void Show()
    {
        Activate();
    }
    public void Hide()
    {

    }

    public bool IsLowend()
    {
       return _appController.IsLowendDevice();
    }

    public void Activate()
    {
        gameObject.SetActive(true);
    }
    private void Deactivate()
    {
        gameObject.SetActive(false);
    }
}
