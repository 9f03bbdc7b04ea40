/*
 * Fills and shows the goal window for a level. SetGoal stores the game mode, hides every rule
 * icon, writes the title and instruction text, and turns on the one or two icons that match the
 * mode at anchor positions; the classic flag replaces all of this with a fixed rules panel and
 * rules text. Init must run before SetGoal, Show or Hide, because they use the text config, font
 * meshes, animation and audio source that it caches. Show and Hide switch the window object, play
 * its named animation clips, and play a sound only while sounds are enabled.
 */
using UnityEngine;

/// <summary>
/// Serializable lets these references be assigned in the inspector through the controller's
/// _components field.
/// </summary>
[System.Serializable]
public class GoalComponent
{
    public GameObject _goWindow;

    public GameObject _goFntTitle;
    public GameObject _goFntClassic;

    /// <summary>
    /// Rule icons; preapareGraphics turns on one or two of them, and hideAll turns them all off
    /// again.
    /// </summary>
    public GameObject _goRulesTime;
    public GameObject _goRulesMoves;
    public GameObject _goRulesPuzzle;
    public GameObject _goRulesMaxVale;
    public GameObject _goRulesScore;
    public GameObject _goRulesCollect;
    public GameObject _goRulesClassic;

    /// <summary>
    /// Sprites that SetCollectorSprites and SetMaxValSprite change to show specific warrior types.
    /// </summary>
    public GameObject _goModeCollectWar1;
    public GameObject _goModeCollectWar2;
    public GameObject _goModeCollectWar3;

    public GameObject _goModeMaxWar;

    public GameObject _goInstructions;

    /// <summary>
    /// Anchor transforms: a single icon goes to Default, and a pair uses Left with Right or Up with
    /// Down.
    /// </summary>
    public Transform _v3PosIconDefault;

    public Transform _v3PosIconLeft;
    public Transform _v3PosIconRight;
    public Transform _v3PosIconDown;
    public Transform _v3PosIconUp;

    public AudioClip _acShow;
    public AudioClip _acHide;

}

public class GoalController : MonoBehaviour
{

    public GoalComponent _components;
    private AppController _appController;

    private bool _bClassic;

    private TextConfig _configTexts;

    /// <summary>
    /// Prefix joined with a warrior type number to form the sprite names in SetCollectorSprites and
    /// SetMaxValSprite.
    /// </summary>
    public string _sSprName;

    private Animation _animtionWindow;

    private AudioSource _audioSource;

    private EasyFontTextMesh _fntGoal;
    private EasyFontTextMesh _fntInstruction;
    private EasyFontTextMesh _fntInstructionClassic;

    private tk2dSprite _tk2dSprColWar1;
    private tk2dSprite _tk2dSprColWar2;
    private tk2dSprite _tk2dSprColWar3;

    private tk2dSprite _tk2dSprMaxWar;

    private eGameMode _eGameMode;

    public void Init(AppController _AppController)
    {
        _appController = _AppController;
        _configTexts = _appController.getConfigManager()._confText;
        initComponents();
    }

    //Inicialiazcia komponnetov
    private void initComponents()
    {
        _fntGoal = _components._goFntTitle.GetComponent<EasyFontTextMesh>();
        _fntInstruction = _components._goInstructions.GetComponent<EasyFontTextMesh>();
        _fntInstructionClassic = _components._goFntClassic.GetComponent<EasyFontTextMesh>();
        _animtionWindow = _components._goWindow.GetComponent<Animation>();
        _audioSource = GetComponent<AudioSource>();
        _tk2dSprColWar1 = _components._goModeCollectWar1.GetComponent<tk2dSprite>();
        _tk2dSprColWar2 = _components._goModeCollectWar2.GetComponent<tk2dSprite>();
        _tk2dSprColWar3 = _components._goModeCollectWar3.GetComponent<tk2dSprite>();
        _tk2dSprMaxWar = _components._goModeMaxWar.GetComponent<tk2dSprite>();

        // The title starts as the goals text; prepareTexts sets it again on each call.
        _fntGoal.Size = _configTexts.getTextHeight(TextConfig._TEXT_GOLAS);
        _fntGoal.Text = _configTexts.getString(TextConfig._TEXT_GOLAS);
    }

    void Update()
    {
    }

    /// <summary>
    /// Only the rule icons are hidden here; the instruction and classic text objects are switched
    /// in preapareGraphics.
    /// </summary>
    private void hideAll()
    {
        _components._goRulesTime.SetActive(false);
        _components._goRulesMoves.SetActive(false);
        _components._goRulesPuzzle.SetActive(false);
        _components._goRulesMaxVale.SetActive(false);
        _components._goRulesScore.SetActive(false);
        _components._goRulesCollect.SetActive(false);
        _components._goRulesClassic.SetActive(false);
    }

    //Nasatvit spravny text podla typu modu
    private void prepareTexts(bool _bClassic)
    {
        // In classic mode the instruction goes to the separate classic font, the title becomes the
        // rules text, and _fntInstruction keeps whatever it held before.
        if (_bClassic)
        {
            _fntInstructionClassic.Size = _configTexts.getTextHeight(TextConfig._TEXT_CLASSIC_GOAL);
            _fntInstructionClassic.Text = _configTexts.getString(TextConfig._TEXT_CLASSIC_GOAL);
            _fntGoal.Size = _configTexts.getTextHeight(TextConfig._TEXT_RULES);
            _fntGoal.Text = _configTexts.getString(TextConfig._TEXT_RULES);
        }else{
            _fntGoal.Size = _configTexts.getTextHeight(TextConfig._TEXT_GOLAS);
            _fntGoal.Text = _configTexts.getString(TextConfig._TEXT_GOLAS);

            if (_eGameMode == eGameMode._eTime)
            {
                _fntInstruction.Size = _configTexts.getTextHeight(TextConfig._TEXT_REACH);
                // The text is the first reach string, the level's minimum score and the second
                // reach string; with a minimum score of 5000 it reads "<reach> 5000 <reach2>".
                _fntInstruction.Text = _configTexts.getString(TextConfig._TEXT_REACH) + " " + _appController.getConfigManager()._confLevel._iMinScore + " " + _configTexts.getString(TextConfig._TEXT_REACH_2);
            }
            else if (_eGameMode == eGameMode._eTimePerception)
            {
                _fntInstruction.Size = _configTexts.getTextHeight(TextConfig._TEXT_TIME_PERCEPTION);
                _fntInstruction.Text = _configTexts.getString(TextConfig._TEXT_TIME_PERCEPTION);
            }
            else if (_eGameMode == eGameMode._ePuzzle)
            {
                _fntInstruction.Size = _configTexts.getTextHeight(TextConfig._TEXT_PUZZLE);
                _fntInstruction.Text = _configTexts.getString(TextConfig._TEXT_PUZZLE);
            }
            else if (_eGameMode == eGameMode._eScore)
            {
                _fntInstruction.Size = _configTexts.getTextHeight(TextConfig._TEXT_REACH);
                // Score mode builds the same sentence as time mode, using the minimum score from
                // the level config.
                _fntInstruction.Text = _configTexts.getString(TextConfig._TEXT_REACH) + " " + _appController.getConfigManager()._confLevel._iMinScore + " " + _configTexts.getString(TextConfig._TEXT_REACH_2);
            }
            else if (_eGameMode == eGameMode._eTimePlusScore || _eGameMode == eGameMode._eTimePerPlusScore)
            {
                _fntInstruction.Size = _configTexts.getTextHeight(TextConfig._TEXT_REACH);
                // Both score-combined time modes share one branch and the same score sentence.
                _fntInstruction.Text = _configTexts.getString(TextConfig._TEXT_REACH) + " " + _appController.getConfigManager()._confLevel._iMinScore + " " + _configTexts.getString(TextConfig._TEXT_REACH_2);
            }
            else if (_eGameMode == eGameMode._eTimePlusMax)
            {
                _fntInstruction.Size = _configTexts.getTextHeight(TextConfig._TEXT_TIME_PLUS_MAX_VALUE);
                _fntInstruction.Text = _configTexts.getString(TextConfig._TEXT_TIME_PLUS_MAX_VALUE);
            }
            else if (_eGameMode == eGameMode._eTimePerPlusMax)
            {
                _fntInstruction.Size = _configTexts.getTextHeight(TextConfig._TEXT_TIME_PER_PLUS_MAX_VALUE);
                _fntInstruction.Text = _configTexts.getString(TextConfig._TEXT_TIME_PER_PLUS_MAX_VALUE);
            }
            else if (_eGameMode == eGameMode._eTimePlusCollector)
            {
                _fntInstruction.Size = _configTexts.getTextHeight(TextConfig._TEXT_TIME_PLUS_COLLECT);
                _fntInstruction.Text = _configTexts.getString(TextConfig._TEXT_TIME_PLUS_COLLECT);
            }
            else if (_eGameMode == eGameMode._eTimePerPlusCollector)
            {
                _fntInstruction.Size = _configTexts.getTextHeight(TextConfig._TEXT_TIME_PER_PLUS_COLLECT);
                _fntInstruction.Text = _configTexts.getString(TextConfig._TEXT_TIME_PER_PLUS_COLLECT);
            }
            else if (_eGameMode == eGameMode._eCollector)
            {
                _fntInstruction.Size = _configTexts.getTextHeight(TextConfig._TEXT_COLLECT_ARMY);
                _fntInstruction.Text = _configTexts.getString(TextConfig._TEXT_COLLECT_ARMY);
            }
            else if (_eGameMode == eGameMode._eMaxValue)
            {
                _fntInstruction.Size = _configTexts.getTextHeight(TextConfig._TEXT_REACH_WARRIOR);
                _fntInstruction.Text = _configTexts.getString(TextConfig._TEXT_REACH_WARRIOR);
            }
            else if (_eGameMode == eGameMode._eMaxPlusMoves)
            {
                _fntInstruction.Size = _configTexts.getTextHeight(TextConfig._TEXT_MOVES_PLUS_MAX_VALUE);
                _fntInstruction.Text = _configTexts.getString(TextConfig._TEXT_MOVES_PLUS_MAX_VALUE);
            }
            else if (_eGameMode == eGameMode._eScorePlusMax)
            {
                // The size comes from the warrior-goal entry, while the text joins the score line
                // and the warrior line under a leading break.
                _fntInstruction.Size = _configTexts.getTextHeight(TextConfig._TEXT_REACH_WARRIOR);
                // A leading line break moves the text down.
                _fntInstruction.Text = "\n" + _configTexts.getString(TextConfig._TEXT_REACH) + " " + _appController.getConfigManager()._confLevel._iMinScore + " " + _configTexts.getString(TextConfig._TEXT_POINTS) + "\n" + _configTexts.getString(TextConfig._TEXT_REACH_WARRIOR);
            }
            else if (_eGameMode == eGameMode._eScorePlusMoves)
            {
                _fntInstruction.Size = _configTexts.getTextHeight(TextConfig._TEXT_LIMITED_MOVES);
                // Same layout as the branch above: a leading break, a score line, then the
                // limited-moves line, sized by the limited-moves entry.
                _fntInstruction.Text = "\n" + _configTexts.getString(TextConfig._TEXT_REACH) + " " + _appController.getConfigManager()._confLevel._iMinScore + " " + _configTexts.getString(TextConfig._TEXT_POINTS) + "\n" + _configTexts.getString(TextConfig._TEXT_LIMITED_MOVES);
            }else{
                _fntInstruction.Size = 3;
                _fntInstruction.Text = "Doplnit";
            }
        }
    }

    //Zobrazenie grafiky podla typu modu
    private void preapareGraphics(bool _bClassic)
    {
        if (_bClassic)
        {
            // Classic mode shows only the fixed rules panel and hides the instruction text object.
            _components._goRulesClassic.SetActive(true);
            _components._goInstructions.SetActive(false);
        }else{
            // Switching back from classic needs these checks so the classic panel goes off and the
            // instruction text comes on.
            if (_components._goRulesClassic.activeSelf)
                _components._goRulesClassic.SetActive(false);

            if (!_components._goInstructions.activeSelf)
                _components._goInstructions.SetActive(true);

            // Modes with one objective use the default anchor; combined modes split two icons
            // between left and right or up and down.
            if (_eGameMode == eGameMode._eTime || _eGameMode == eGameMode._eTimePerception)
            {
                _components._goRulesTime.SetActive(true);
                _components._goRulesTime.transform.position = _components._v3PosIconDefault.position;
            }else if (_eGameMode == eGameMode._eTimePlusCollector || _eGameMode == eGameMode._eTimePerPlusCollector)
            {
                _components._goRulesTime.SetActive(true);
                _components._goRulesTime.transform.position = _components._v3PosIconUp.position;
                _components._goRulesCollect.SetActive(true);
                _components._goRulesCollect.transform.position = _components._v3PosIconDown.position;
            }else if (_eGameMode == eGameMode._eTimePlusMax || _eGameMode == eGameMode._eTimePerPlusMax)
            {
                _components._goRulesTime.SetActive(true);
                _components._goRulesTime.transform.position = _components._v3PosIconLeft.position;
                _components._goRulesMaxVale.SetActive(true);
                _components._goRulesMaxVale.transform.position = _components._v3PosIconRight.position;
            }else if (_eGameMode == eGameMode._eTimePlusPuzzle || _eGameMode == eGameMode._eTimePerPlusPuzzle)
            {
                _components._goRulesTime.SetActive(true);
                _components._goRulesTime.transform.position = _components._v3PosIconLeft.position;
                _components._goRulesPuzzle.SetActive(true);
                _components._goRulesPuzzle.transform.position = _components._v3PosIconRight.position;
            }else if (_eGameMode == eGameMode._eTimePlusScore || _eGameMode == eGameMode._eTimePerPlusScore)
            {
                _components._goRulesTime.SetActive(true);
                _components._goRulesTime.transform.position = _components._v3PosIconUp.position;
                _components._goRulesScore.SetActive(true);
                _components._goRulesScore.transform.position = _components._v3PosIconDown.position;
            }else if (_eGameMode == eGameMode._eMoves)
            {
                _components._goRulesMoves.SetActive(true);
                _components._goRulesMoves.transform.position = _components._v3PosIconDefault.position;
            }else if (_eGameMode == eGameMode._eMaxValue)
            {
                _components._goRulesMaxVale.SetActive(true);
                _components._goRulesMaxVale.transform.position = _components._v3PosIconDefault.position;
            }else if (_eGameMode == eGameMode._eCollector)
            {
                _components._goRulesCollect.SetActive(true);
                _components._goRulesCollect.transform.position = _components._v3PosIconDefault.position;
            }else if (_eGameMode == eGameMode._eScore)
            {
                _components._goRulesScore.SetActive(true);
                _components._goRulesScore.transform.position = _components._v3PosIconDefault.position;
            }else if (_eGameMode == eGameMode._eScorePlusMax)
            {
                _components._goRulesMaxVale.SetActive(true);
                _components._goRulesMaxVale.transform.position = _components._v3PosIconUp.position;
                _components._goRulesScore.SetActive(true);
                _components._goRulesScore.transform.position = _components._v3PosIconDown.position;
            }else if (_eGameMode == eGameMode._eScorePlusMoves)
            {
                _components._goRulesMoves.SetActive(true);
                _components._goRulesMoves.transform.position = _components._v3PosIconUp.position;
                _components._goRulesScore.SetActive(true);
                _components._goRulesScore.transform.position = _components._v3PosIconDown.position;
            }else if (_eGameMode == eGameMode._ePuzzle)
            {
                _components._goRulesPuzzle.SetActive(true);
                _components._goRulesPuzzle.transform.position = _components._v3PosIconDefault.position;
            }else if (_eGameMode == eGameMode._ePuzzlePlusMax)
            {
                _components._goRulesPuzzle.SetActive(true);
                _components._goRulesPuzzle.transform.position = _components._v3PosIconLeft.position;
                _components._goRulesMaxVale.SetActive(true);
                _components._goRulesMaxVale.transform.position = _components._v3PosIconRight.position;
            }else if (_eGameMode == eGameMode._eMaxPlusMoves)
            {
                _components._goRulesMoves.SetActive(true);
                _components._goRulesMoves.transform.position = _components._v3PosIconLeft.position;
                _components._goRulesMaxVale.SetActive(true);
                _components._goRulesMaxVale.transform.position = _components._v3PosIconRight.position;
            }
        }
    }

    public void SetCollectorSprites(int _iType1, int _iType2, int _iType3)
    {
        // Classic levels skip this step, so the collector sprites keep their previous images.
        if (TmpData._bClassic)
            return;

        _tk2dSprColWar1.SetSprite(_sSprName + _iType1);
        _tk2dSprColWar2.SetSprite(_sSprName + _iType2);
        _tk2dSprColWar3.SetSprite(_sSprName + _iType3);
    }

    public void SetMaxValSprite(int _iType)
    {
        // A negative type is ignored and leaves the sprite unchanged.
        if (_iType < 0)
            return;

        _tk2dSprMaxWar.SetSprite(_sSprName + _iType);
    }

    public void SetGoal(bool _bClassic, eGameMode gameMode)
    {
        // The mode has to be stored first because prepareTexts and preapareGraphics read the
        // field; hideAll runs before them so icons from the previous mode do not stay visible.
        _eGameMode = gameMode;

        hideAll();
        prepareTexts(_bClassic);
        preapareGraphics(_bClassic);
    }

    public void Show()
    {
        // The window is activated before its show clip plays.
        _components._goWindow.SetActive(true);
        _animtionWindow.Play("windowShow");
        playAudioClip(_components._acShow);
    }

    public void Hide()
    {
        _animtionWindow.Play("windowHide");
        _components._goWindow.SetActive(false);
        playAudioClip(_components._acHide);
    }

    private void deactivate()
    {
        gameObject.SetActive(false);
    }

    private void playAudioClip(AudioClip _clip)
    {
        // Sound is skipped whenever the app reports that sounds are disabled.
        if (!_appController.isEnableSounds())
            return;
        _audioSource.clip = _clip;
        _audioSource.Play();
        return;
    }
}
