/*
 * Stores one level's settings as a ScriptableObject asset: grid size, number generator bounds,
 * rotation options, move and time limits, score thresholds, thirteen numbered _iWarriorType values
 * and the game-mode flags. It holds only public serialized fields and no logic, so how these
 * values combine is decided by the code that reads the asset.
 */
using UnityEngine;

public class LevelConfigData : ScriptableObject
{
	public int[] _iWorld;
	public int[] _iGameObj;
	public int[] _iGameObjBonus;
	
	/// <summary>
	/// HideInInspector keeps the field serialized in the asset but hides it from the default
	/// Inspector view, so it is set from code rather than by hand.
	/// </summary>
	[HideInInspector]
	public int[] _iTutorial;
	[HideInInspector]
	public int[] _iTutorialTextIdx;
	
	// grid size
	public int _iTOTAL_ROWS;
	public int _iTOTAL_COLS;
	
	// random generator between integers
	public int _iStart_Number;
	public int _iGenerator_Range;
	public int _iRange_Min;
	public int _iRange_Max;
	
	public int _iStepPerRotation;
	
	// for : _GM_FINITY
	public int _iMoves;
	public int _iSeconds;

	// for : _GM_POINTS && _GM_MIN_POINTS
	public int _iMinScore;
	public int _iMidScore;
	public int _iMaxScore;
	
	// for : _GM_POINTS
	public int _iGoalValue;
	
	public int _iWarriorType1;
	public int _iWarriorType2;
	public int _iWarriorType3;
	public int _iWarriorType4;
	public int _iWarriorType5;
	public int _iWarriorType6;
	public int _iWarriorType7;
	public int _iWarriorType8;
	public int _iWarriorType9;
	public int _iWarriorType10;
	public int _iWarriorType11;
	public int _iWarriorType12;
	public int _iWarriorType13;
	
	[HideInInspector]
	public float _fExpPerLevel;
	public float _fTimePerMove;
	
	// turn on default items on the field
	[HideInInspector]
	public bool _bWordIsDefine;
	[HideInInspector]
	public bool _bGameObjIsDefine;
	[HideInInspector]
	public bool _bEnableFillField;
	public bool _bDisableCreateNew;

	public bool _bEnableRotation;
	public bool _bEnableRotationLeft;
	public bool _bEnableRotationRight;
	public bool _bEnableRotationRandom;
	public bool _bEnableRotationAngle90;
	public bool _bEnableRotationAngle180;
	public bool _bEnableRotationAngle270;
	public bool _bEnableBackStep;
	public bool _bEnableBoosters;
	
	[HideInInspector]
	public bool _bTutorial;
	public bool _bEnableMoves;
	/// <summary>
	/// The mode flags are separate booleans, and nothing in this asset stops several of them from
	/// being set at once.
	/// </summary>
	public bool _bModeInfinity;
	public bool _bModeScore;
	public bool _bModeTimeDown;
	public bool _bModeTimePerception;
	public bool _bModeCollection;
	
	[HideInInspector]
	public bool _bMode; //  _bMode && _bModeBattle
	[HideInInspector]
	public bool _bModeBattle;
	public bool _bModePuzzle; //  _bMode && _bModePuzzle
	public bool _bModeInvert;
	public bool _bModeMaxValues;
	
	[HideInInspector]
	public Vector3 _v3ScalePortrait;
	[HideInInspector]
	public Vector3 _v3ScaleLandscape;
	[HideInInspector]
	public Vector3 _v3CenterPortrait;
	[HideInInspector]
	public Vector3 _v3CenterLandscape;
}
