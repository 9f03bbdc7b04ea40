/*
 * Builds a table of localized strings from a TextConfigData asset and returns them by text index
 * for the device language. loadConfig is the only way the asset is supplied, and it must come
 * before init, because initVar reads the asset to size and fill a [language, text] array. init
 * runs from Start, or earlier from the first getter; it picks the language from
 * Application.systemLanguage and rebuilds the table. A stored text may carry a size after a '~':
 * getString returns the part before it, getFullString returns the whole text and getTextHeight
 * returns the number after it.
 */
using UnityEngine;
using System;

public class TextConfig : MonoBehaviour
{
	// Game languages
	public const int _LANG_SK	= 0;
	public const int _LANG_EN	= 1;
	public const int _LANG_DE	= 2;
	public const int _LANG_FR	= 3;
	public const int _LANG_PT	= 4;
	public const int _LANG_ES	= 5;
	public const int _LANG_IT	= 6;
	private const int _LANG_TOTAL	= 7;
	
	// Text indexs cofing file
	public const int _TEXT_RESTART 			= 1;
	public const int _TEXT_INSTRUCTIONS 		= 2;
	public const int _TEXT_CONTROLS_TOUCH 		= 3;
	public const int _TEXT_REALLY_QUIT 		= 4;
	public const int _TEXT_LEVEL 			= 5;
	public const int _TEXT_COMPLETED 		= 6;
	public const int _TEXT_SCORE 			= 7;
	public const int _TEXT_TIMES_UP 			= 8;
	public const int _TEXT_NO_MORE_MOVES 		= 9;
	public const int _TEXT_GAME_OVER 		= 10;
	public const int _TEXT_NEW_RECORD 		= 11;
	public const int _TEXT_WIN 				= 12;
	public const int _TEXT_LOSE 				= 13;
	public const int _TEXT_TRY_AGAIN 		= 14;
	public const int _TEXT_BEST_SCORE 		= 15;
	public const int _TEXT_GOLAS				= 16;
	public const int _TEXT_POINTS 			= 17;
	public const int _TEXT_CATCH 			= 18;
	public const int _TEXT_RULES_MOVE		= 19;
	public const int _TEXT_RULES_TIME 		= 20;
	public const int _TEXT_REACH 			= 21;
	public const int _TEXT_REACH_2 		= 22;
	public const int _TEXT_TIME_PERCEPTION 	= 23;
	public const int _TEXT_PUZZLE	 		= 24;
	public const int _TEXT_TUTORIAL_PART_1 	= 25;
	public const int _TEXT_TUTORIAL_PART_2 	= 26;
	public const int _TEXT_TUTORIAL_PART_3 	= 27;
	public const int _TEXT_OPTIONS 			= 28;
	public const int _TEXT_MUSIC 			= 29;
	public const int _TEXT_SOUNDS 			= 30;
	public const int _TEXT_CREDITS 			= 31;
	public const int _TEXT_PAUSE 			= 32;
	public const int _TEXT_CLASSIC 			= 33;
	public const int _TEXT_STORY 			= 34;
	public const int _TEXT_ATCHIEVEMENT_UNLOCKED = 35;
	public const int _TEXT_CLASSIC_GOAL		= 36;
	public const int _TEXT_WARRIOR_1 = 37;
	public const int _TEXT_WARRIOR_2 = 38;
	public const int _TEXT_WARRIOR_3 = 39;
	public const int _TEXT_WARRIOR_4 = 40;
	public const int _TEXT_WARRIOR_5 = 41;
	public const int _TEXT_WARRIOR_6 = 42;
	public const int _TEXT_WARRIOR_7 = 43;
	public const int _TEXT_WARRIOR_8 = 44;
	public const int _TEXT_WARRIOR_9 = 45;
	public const int _TEXT_WARRIOR_10 = 46;
	public const int _TEXT_WARRIOR_11 = 47;
	public const int _TEXT_WARRIOR_12 = 48;
	public const int _TEXT_WARRIOR_13 = 49;
	public const int _TEXT_RULES = 50;
	public const int _TEXT_LOCKED_LEVEL_CLASSIC = 51;
	public const int _TEXT_LOCKED_LEVEL_STORY = 52;
	public const int _TEXT_GET = 53;
	public const int _TEXT_WARRIOR_UNLOCKED = 54;
	public const int _TEXT_WARRIOR_UNLOCKED_BIG = 55;
	public const int _TEXT_REACH_WARRIOR = 56;
	public const int _TEXT_LIMITED_MOVES = 57;
	public const int _TEXT_COLLECT_ARMY = 58;
	public const int _TEXT_AND = 59;
	public const int _TEXT_UNLOCKED_ALL = 60;
	public const int _TEXT_TURIAL_CLICK = 61;
	public const int _TEXT_NO_POSSIBLE_COMBINATIONS = 62;
    public const int _TEXT_SECRETE_GAME = 64;
    public const int _TEXT_LOAD_GAME = 65;
	public const int _TEXT_TIME_PLUS_COLLECT = 66;
	public const int _TEXT_TIME_PER_PLUS_COLLECT = 67;
	public const int _TEXT_MOVES_PLUS_MAX_VALUE = 68;
	public const int _TEXT_TIME_PLUS_MAX_VALUE = 69;
	public const int _TEXT_TIME_PER_PLUS_MAX_VALUE = 70;
	public const int _TEXT_SCORE_PLUS_MAX_VAL = 71;
	
	public const int _TEXT_RESUME = 72;
	public const int _TEXT_LEVELS_COMPLETE = 73;
	
	/// <summary>
	/// The getters check indexes against this bound, not against the table width, which comes from
	/// the asset's _iTotoalTexts.
	/// </summary>
	public const int _TEXT_TOTAL					= 74;
	
	/// <summary>
	/// Stays -1 until initDeviceLanguage runs; every getter calls init before it reads this value.
	/// </summary>
	private int _iDeviceLanguage				= -1;
	private bool _bInited;
	
	private string[,] _sAllTexts;
	
	private TextConfigData _configTexts;
	
	public int IDeviceLanguage
	{
		get { return _iDeviceLanguage; }
		// init overwrites any value set here before it runs, so set the language after Start or
		// after the first getter call.
		set { _iDeviceLanguage = value; }
	}
	
	/// <summary>
	/// Called when [start].
	/// </summary>
	void Start()
	{
		// Skipped when a getter has already called init before Start.
		if (_bInited==false)
			init();
	}
	
	public void init()
	{
		_bInited = true;
		initDeviceLanguage();
		// Rebuilds the whole table even if loadConfig already built it, so calling loadConfig and
		// then a getter fills the table twice.
		initVar();
	}
	
	private void initDeviceLanguage()
	{
		// The enum name of the system language is matched as a string, and any language not listed
		// falls back to English.
		string _sTmpSystemLanguage = Application.systemLanguage.ToString();
		switch(_sTmpSystemLanguage)
		{
			case  "Slovak"		: _iDeviceLanguage = _LANG_SK; break;
			case  "English"  		: _iDeviceLanguage = _LANG_EN; break;
			case  "Dutch"    		: _iDeviceLanguage = _LANG_DE; break;
			case  "French"    	: _iDeviceLanguage = _LANG_FR; break;
			case  "German"    	: _iDeviceLanguage = _LANG_DE; break;
			case  "Italian"    	: _iDeviceLanguage = _LANG_IT; break;
			case  "Portuguese"    : _iDeviceLanguage = _LANG_PT; break;
			case  "Spanish"    	: _iDeviceLanguage = _LANG_ES; break;
			default    			: _iDeviceLanguage = _LANG_EN; break;
		}
	}
	
	
	private void initVar()
	{
		// Rows come from _iTotalSupportLanguages and columns from _iTotoalTexts. The column count
		// must exceed the largest index written below (73), and each asset array needs an entry
		// for every row, or an index goes out of range.
		_sAllTexts = new string[_configTexts._iTotalSupportLanguages,_configTexts._iTotoalTexts];
		// Fills one language row at a time; each assignment targets its own column, so their order
		// does not matter.
		for(int i = 0 ; i < _configTexts._iTotalSupportLanguages ; i++)
		{
			_sAllTexts[i,_TEXT_RESTART] 		= _configTexts._sRestart[i];
			_sAllTexts[i,_TEXT_INSTRUCTIONS] 	= _configTexts._sInstructions[i];
			_sAllTexts[i,_TEXT_CONTROLS_TOUCH] 	= _configTexts._sControlsTouch[i];
			_sAllTexts[i,_TEXT_REALLY_QUIT] 	= _configTexts._sReallyQuit[i];
			_sAllTexts[i,_TEXT_LEVEL] 			= _configTexts._sLevel[i];
			_sAllTexts[i,_TEXT_COMPLETED] 		= _configTexts._sCompleted[i];
			_sAllTexts[i,_TEXT_SCORE] 			= _configTexts._sScore[i];
			_sAllTexts[i,_TEXT_TIMES_UP] 		= _configTexts._sTimesup[i];
			_sAllTexts[i,_TEXT_NO_MORE_MOVES] 	= _configTexts._sNoMoreMoves[i];
			_sAllTexts[i,_TEXT_GAME_OVER] 		= _configTexts._sGameOver[i];
			_sAllTexts[i,_TEXT_NEW_RECORD] 		= _configTexts._sNewRecord[i];
			_sAllTexts[i,_TEXT_WIN] 		= _configTexts._sWin[i];
			_sAllTexts[i,_TEXT_LOSE] 		= _configTexts._sLose[i];
			_sAllTexts[i,_TEXT_TRY_AGAIN] 		= _configTexts._sTryAgain[i];
			_sAllTexts[i,_TEXT_BEST_SCORE] 		= _configTexts._sBestScore[i];
			_sAllTexts[i,_TEXT_POINTS] 		= _configTexts._sPoints[i];
			_sAllTexts[i,_TEXT_CATCH] 		= _configTexts._sCatch[i];
			_sAllTexts[i,_TEXT_GOLAS] 		= _configTexts._sGoals[i];
			_sAllTexts[i,_TEXT_RULES_MOVE] 	= _configTexts._sRulesMoves[i];
			_sAllTexts[i,_TEXT_RULES_TIME] 	= _configTexts._sRulesTime[i];
			_sAllTexts[i,_TEXT_REACH] 		= _configTexts._sReach[i];
			_sAllTexts[i,_TEXT_REACH_2] 		= _configTexts._sReach2[i];
			_sAllTexts[i,_TEXT_TIME_PERCEPTION]	= _configTexts._sTimePerception[i];
			_sAllTexts[i,_TEXT_PUZZLE] 			= _configTexts._sPuzzle[i];
			_sAllTexts[i,_TEXT_TUTORIAL_PART_1] = _configTexts._sTutrorialPart1[i];
			_sAllTexts[i,_TEXT_TUTORIAL_PART_2] = _configTexts._sTutorialPart2[i];
			_sAllTexts[i,_TEXT_TUTORIAL_PART_3] = _configTexts._sTutorialPart3[i];
			_sAllTexts[i,_TEXT_OPTIONS] 		= _configTexts._sOptions[i];
			_sAllTexts[i,_TEXT_MUSIC] 			= _configTexts._sMusic[i];
			_sAllTexts[i,_TEXT_SOUNDS] 			= _configTexts._sSound[i];
			_sAllTexts[i,_TEXT_CREDITS] 		= _configTexts._sCredits[i];
			_sAllTexts[i,_TEXT_PAUSE] 			= _configTexts._sPause[i];
			_sAllTexts[i,_TEXT_STORY] 			= _configTexts._sStoryMode[i];
			_sAllTexts[i,_TEXT_CLASSIC] 		= _configTexts._sClassicMode[i];
			_sAllTexts[i,_TEXT_ATCHIEVEMENT_UNLOCKED] = _configTexts._sAtchievementUnlocked[i];
			_sAllTexts[i,_TEXT_CLASSIC_GOAL]	= _configTexts._sClassicModeGoal[i];
			_sAllTexts[i,_TEXT_RULES]			= _configTexts._sRules[i];
			_sAllTexts[i,_TEXT_LOCKED_LEVEL_CLASSIC] = _configTexts._sUnlockClassicLevel[i];
			_sAllTexts[i,_TEXT_LOCKED_LEVEL_STORY] = _configTexts._sUnlockStoryLevel[i];
			
			_sAllTexts[i,_TEXT_WARRIOR_1] 	= _configTexts._sWarriorName1[i];
			_sAllTexts[i,_TEXT_WARRIOR_2] 	= _configTexts._sWarriorName2[i];
			_sAllTexts[i,_TEXT_WARRIOR_3] 	= _configTexts._sWarriorName3[i];
			_sAllTexts[i,_TEXT_WARRIOR_4] 	= _configTexts._sWarriorName4[i];
			_sAllTexts[i,_TEXT_WARRIOR_5] 	= _configTexts._sWarriorName5[i];
			_sAllTexts[i,_TEXT_WARRIOR_6] 	= _configTexts._sWarriorName6[i];
			_sAllTexts[i,_TEXT_WARRIOR_7] 	= _configTexts._sWarriorName7[i];
			_sAllTexts[i,_TEXT_WARRIOR_8] 	= _configTexts._sWarriorName8[i];
			_sAllTexts[i,_TEXT_WARRIOR_9] 	= _configTexts._sWarriorName9[i];
			_sAllTexts[i,_TEXT_WARRIOR_10] 	= _configTexts._sWarriorName10[i];
			_sAllTexts[i,_TEXT_WARRIOR_11] 	= _configTexts._sWarriorName11[i];
			_sAllTexts[i,_TEXT_WARRIOR_12] 	= _configTexts._sWarriorName12[i];
			_sAllTexts[i,_TEXT_WARRIOR_13] 	= _configTexts._sWarriorName13[i];
			_sAllTexts[i,_TEXT_GET] 	= _configTexts._sGet[i];
			_sAllTexts[i,_TEXT_WARRIOR_UNLOCKED] 	= _configTexts._sWarriorUnlocked[i];
			_sAllTexts[i,_TEXT_WARRIOR_UNLOCKED_BIG] 	= _configTexts._sWarriorUnlockedBig[i];
			_sAllTexts[i,_TEXT_REACH_WARRIOR] = _configTexts._sReachWarrior[i];
			_sAllTexts[i,_TEXT_LIMITED_MOVES]	= _configTexts._sLimitedMoves[i];
			_sAllTexts[i,_TEXT_COLLECT_ARMY]	= _configTexts._sCollectArmy[i];
			_sAllTexts[i,_TEXT_AND]			= _configTexts._sAnd[i];
			_sAllTexts[i,_TEXT_UNLOCKED_ALL]	= _configTexts._sUnlockAllCharacters[i];
			_sAllTexts[i,_TEXT_TURIAL_CLICK]	= _configTexts._sTutorialClick[i];
			_sAllTexts[i,_TEXT_NO_POSSIBLE_COMBINATIONS] = _configTexts._sNoCompinations[i];
            _sAllTexts[i, _TEXT_SECRETE_GAME] = _configTexts._sSecreteGame[i];
            _sAllTexts[i, _TEXT_LOAD_GAME] = _configTexts._sLoadGame[i];
			_sAllTexts[i,_TEXT_TIME_PLUS_COLLECT]	= _configTexts._sTimePlusCollector[i];
			_sAllTexts[i,_TEXT_TIME_PER_PLUS_COLLECT]	= _configTexts._sTimeDownPlusCollector[i];
			_sAllTexts[i,_TEXT_MOVES_PLUS_MAX_VALUE]	= _configTexts._sMovesAndMaxValue[i];
			_sAllTexts[i,_TEXT_TIME_PLUS_MAX_VALUE]	= _configTexts._sTimePlusMaxVal[i];
			_sAllTexts[i,_TEXT_TIME_PER_PLUS_MAX_VALUE]	= _configTexts._sTimeDownPlusMaxVal[i];
			_sAllTexts[i,_TEXT_RESUME] 			= _configTexts._sResume[i];
			_sAllTexts[i,_TEXT_LEVELS_COMPLETE] = _configTexts._sLevelsComplete[i];
		}
	}
	
	[SerializeField]
	public void loadConfig(TextConfigData _dataTexts)
	{
		_configTexts = _dataTexts;
		// Builds the table but leaves the language unchanged; calling it again after init swaps in
		// the new asset's texts.
		initVar();
	}
	
	/// <summary>
	/// Gets the string.
	/// </summary>
	/// <returns>The string.</returns>
	/// <param name="_iTxtIdx">I text index.</param>
	public string getString(int _iTxtIdx)
	{
		// Lazy init lets texts be read before Start runs, as long as loadConfig has already
		// supplied the asset.
		if(_bInited==false)
			init();
		
		// Returned when the language index or the text index is above its bound, or when the cell
		// holds an empty string.
		string _sTmpReturnValue = "NaN";
		if( _iDeviceLanguage <= _LANG_TOTAL)
		{
			if( _iTxtIdx <= _TEXT_TOTAL)
			{
				if(!_sAllTexts[_iDeviceLanguage, _iTxtIdx].Equals(string.Empty))
				{
					_sTmpReturnValue = _sAllTexts[_iDeviceLanguage , _iTxtIdx];
					
					//cut text
					string[] _sTmpString = _sTmpReturnValue.Split(new char[] {'~'});
					// With no '~', Split returns the whole string as element 0; for "Score:~1.4"
					// the result is "Score:".
					_sTmpReturnValue = _sTmpString[0];
				}
			}
		}
		return _sTmpReturnValue;
	}
	
	/// <summary>
	/// Same lookup as getString(int), but for a language the caller chooses instead of
	/// _iDeviceLanguage.
	/// </summary>
	public string getString(int _iTxtIdx , int _iLanguage)
	{
		if(_bInited==false)
			init();
		
		string _sTmpReturnValue = "NaN";
		if( _iLanguage <= _LANG_TOTAL)
		{
			if( _iTxtIdx <= _TEXT_TOTAL)
			{
				// A null cell returns a separate fixed marker string before Equals is reached,
				// while an empty cell still gives "NaN".
				if(_sAllTexts[_iLanguage, _iTxtIdx] == null)
					return "kok";
				if(!_sAllTexts[_iLanguage, _iTxtIdx].Equals(string.Empty))
				{
					_sTmpReturnValue = _sAllTexts[_iLanguage , _iTxtIdx];
					
					//cut text
					string[] _sTmpString = _sTmpReturnValue.Split(new char[] {'~'});
					_sTmpReturnValue = _sTmpString[0];
				}
			}
		}
		return _sTmpReturnValue;
	}
	
	public string getFullString(int _iTxtIdx)
	{
		if(_bInited==false)
			init();
		
		string _sTmpReturnValue = "NaN";
		if( _iDeviceLanguage <= _LANG_TOTAL)
		{
			if( _iTxtIdx <= _TEXT_TOTAL)
			{
				if(!_sAllTexts[_iDeviceLanguage, _iTxtIdx].Equals(string.Empty))
				{
					// Keeps the '~' suffix, so "Score:~1.4" comes back whole; getTextHeight
					// depends on this.
					_sTmpReturnValue = _sAllTexts[_iDeviceLanguage , _iTxtIdx];
				}
			}
		}
		return _sTmpReturnValue;
	}
	
	/// <summary>
	/// Reads the size stored after '~' for the device language through getFullString, so the cases
	/// that return "NaN" yield 0 here.
	/// </summary>
	public float getTextHeight(int _iTmpIdx)
	{
		if(_bInited==false)
			init();
		
		float _fReturnValue = 0f;
		string _sTmpString = getFullString(_iTmpIdx);
		if( !_iTmpIdx.Equals("NaN") )
		{
			// For "Score:~1.4" the split gives {"Score:", "1.4"}, and element 1 is parsed as 1.4;
			// any text after a second '~' is ignored.
			string[] _sTmpStrings = _sTmpString.Split(new char[] {'~'});
			// With no '~' there is only one element, and the method returns 0.
			if(_sTmpStrings.Length > 1)
			{
				// The sizes are written with a decimal point, so they are read with the invariant
				// culture, whatever the device's locale.
				float.TryParse(_sTmpStrings[1].ToString() , System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out _fReturnValue);
			}
		}
		// Also 0 when TryParse fails, because it sets its out value to 0 on failure.
		return _fReturnValue;
	}
}
