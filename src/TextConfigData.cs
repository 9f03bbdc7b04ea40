/*
 * Holds the localized texts as a ScriptableObject asset. Each string array is one text, with one
 * entry per language in the row order of TextConfig's language constants (0 for Slovak up to 6 for
 * Italian). TextConfig.loadConfig receives the asset, and initVar uses _iTotalSupportLanguages and
 * _iTotoalTexts to size its table before copying each array into the column of its text constant.
 */
using UnityEngine;

/// <summary>
/// TextConfigData to store portions of text.
/// example of text: "Score:~1.4"  where 1.4 it's size in em 
/// </summary>
public class TextConfigData : ScriptableObject 
{
	/// <summary>
	/// Must not exceed the length of any array that TextConfig.initVar copies, since each one is
	/// read at indexes 0 through this value minus one.
	/// </summary>
	public int _iTotalSupportLanguages;
	/// <summary>
	/// Sets the column count of TextConfig's table, so it must be larger than the highest text
	/// constant written there (73).
	/// </summary>
	public int _iTotoalTexts;
	
	public string _SK;
	public string _EN;
	public string _DE;
	public string _FR;
	public string _PT;
	public string _ES;
	public string _IT;
	
	public string[] _sOptions;
	public string[] _sMusic;
	public string[] _sSound;
	public string[] _sCredits;
	public string[] _sRestart;
	public string[] _sResume;
	
	public string[] _sInstructions;
	public string[] _sPause;
	public string[] _sControlsTouch;
	
	public string[] _sClassicMode;
	public string[] _sStoryMode;
	
	public string[] _sReallyQuit;
	public string[] _sLevel;
	public string[] _sCompleted;
	
	public string[] _sScore;
	public string[] _sTimesup;
	public string[] _sNoMoreMoves;
	public string[] _sGameOver;
	public string[] _sNewRecord;
	public string[] _sWin;
	public string[] _sLose;
	public string[] _sTryAgain;
	public string[] _sBestScore;
	
	public string[] _sGet;
	/// <summary>
	/// TextConfig.initVar copies nothing from this array, the next three, or _sRulesBlock,
	/// _sRulesDownfall and _sRulesEscape. To show a text from here, also add a constant and a copy
	/// line in TextConfig.
	/// </summary>
	public string[] _sBreak;
	public string[] _sBring;
	public string[] _sColorCubes;
	public string[] _sSteelCubes;
	public string[] _sGoals;
	public string[] _sPoints;
	public string[] _sCatch;
	public string[] _sRules;
	
	public string[] _sRulesMoves;
	public string[] _sRulesTime;
	public string[] _sRulesBlock;
	public string[] _sRulesDownfall;
	public string[] _sRulesEscape;
	
	public string[] _sReach;
	public string[] _sReach2;
	public string[] _sTimePerception;
	public string[] _sPuzzle;
	
	public string[] _sTutrorialPart1;
	public string[] _sTutorialPart2;
	public string[] _sTutorialPart3;
	
	public string[] _sAtchievementUnlocked;
	public string[] _sWarriorUnlocked;
	public string[] _sWarriorUnlockedBig;
		
	public string[] _sClassicModeGoal;
	
	public string[] _sWarriorName1;
	public string[] _sWarriorName2;
	public string[] _sWarriorName3;
	public string[] _sWarriorName4;
	public string[] _sWarriorName5;
	public string[] _sWarriorName6;
	public string[] _sWarriorName7;
	public string[] _sWarriorName8;
	public string[] _sWarriorName9;
	public string[] _sWarriorName10;
	public string[] _sWarriorName11;
	public string[] _sWarriorName12;
	public string[] _sWarriorName13;
	
	public string[] _sUnlockStoryLevel;
	public string[] _sUnlockClassicLevel;
	
	public string[] _sReachWarrior;
	public string[] _sLimitedMoves;
	public string[] _sCollectArmy;
	public string[] _sAnd;
	public string[] _sUnlockAllCharacters;
	
	public string[] _sTutorialClick;
	
	public string[] _sNoCompinations;
    public string[] _sSecreteGame;
    public string[] _sLoadGame;
	
	public string[] _sTimePlusCollector;
	public string[] _sTimeDownPlusCollector;
	public string[] _sMovesAndMaxValue;
	public string[] _sTimePlusMaxVal;
	public string[] _sTimeDownPlusMaxVal;
	
	public string[] _sLevelsComplete;
}
