/*
 * Holds one puzzle level's settings and builds its grid as tk2d static sprite batches.
 * loadLevelFromAssetData copies a LevelConfigData asset into public fields, keeps the GameConfig
 * and computes the world scale vector. It must run first, because every later method reads
 * _confGame. Next, one of the init methods sizes the cell grid and position tables and fills each
 * cell's world position. The create methods then walk the flat _iWorld array row by row, top row
 * first, and write one batched sprite per cell. Each create method ends by calling Build on its
 * batcher.
 */
using UnityEngine;
using System;

using System.Xml.Serialization;


public class LevelConfig : MonoBehaviour {


	#region VARIABLES
	/// <summary>
	/// Tint pair for the tiles built by createStaticGameWorldTile. Cells alternate between them by
	/// the parity of their flat index.
	/// </summary>
	public Color _cLight, _cDark;

	/// <summary>
	/// Set by loadLevelFromAssetData: false when either argument is null, otherwise true.
	/// LoadSavedLevel returns this value.
	/// </summary>
	public bool _bLevelWasLoaded { set; get; }
	//asset data
	public int[] _iWorld;
	/// <summary>
	/// Per-cell object values, stored in the same flat order as _iWorld. A saved game may replace
	/// this array with one of a different length.
	/// </summary>
	public int[] _iGameObj;
	public int[] _iGameObjBonus;
	public int[] _iTutorial;
	public int[] _iTutorialTextIdx;
	public int _iTOTAL_ROWS;
	public int _iTOTAL_COLS;
	public int _iStart_Number;
	public int _iGenerator_Range;
	public int _iRange_Min;
	public int _iRange_Max;
	public int _iStepPerRotation;
	public int _iMoves;
	public int _iSeconds;
	public int _iGoalValue;
	public int _iMinScore;
	public int _iMidScore;
	public int _iMaxScore;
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
	public float _fExpPerLevel;
	public float _fTimePerMove;

	public bool _bWordIsDefine;
	public bool _bGameObjIsDefine;
	public bool _bEnableFillField;
	public bool _bEnableRotation;
	public bool _bEnableRotationLeft;
	public bool _bEnableRotationRight;
	public bool _bEnableRotationRandom;
	public bool _bEnableRotationAngle90;
	public bool _bEnableRotationAngle180;
	public bool _bEnableRotationAngle270;
	public bool _bEnableBackStep;
	public bool _bEnableBoosters;
	public bool _bDisableCreateNew;
	public bool _bTutorial;
	public bool _bEnableMoves;

	public bool _bModeInfinity;
	public bool _bModeScore;
	public bool _bModeTimeDown;
	public bool _bModeTimePerception;
	public bool _bModeCollection;
	public bool _bMode;
	public bool _bModePuzzle;
	public bool _bModeBattle;
	public bool _bModeMaxValues;
	public bool _bModeInvert;

	public Vector3 _v3ScalePortrait;
	public Vector3 _v3ScaleLandscape;
	public Vector3 _v3CenterPortrait;
	public Vector3 _v3CenterLandscape;

	public int _iSavedScore;


	//level data
	public int[] _iSavedGameObject;
	/// <summary>
	/// Cell types indexed [column, row]. The create methods copy them from the flat _iWorld as they
	/// walk the grid.
	/// </summary>
	public int[,] _iLevelWorld;


	/// <summary>
	/// Kept across createStaticJewelGameWorldObject calls, and across levels, so that no two
	/// consecutively built cells draw the same random jewel type.
	/// </summary>
	private int _iLastJewelType = 0;

	private GameConfig _confGame;

	private GameObject _goGameWorldStatic;
	private GameObject _goGameWorldStaticShadow;
	private GameObject _goGameWorldJewelStatic;
	private GameObject _goGameWorldBlocksStatic;

	public Vector3 _v3ActivateJewelPosition;
	public Vector3 _v3ScaledVector;
	/// <summary>
	/// Both position tables get _confGame._iDefIntVal extra slots in each dimension.
	/// initAllPositions fills only indices from _confGame._iStartValue up to the column and row
	/// counts.
	/// </summary>
	public Vector3[,] _v3AllGameObjectPosition;
	public Vector3[,] _v3AllStaticObjectPosition;

	private tk2dSpriteCollectionData _tk2dSpriteCollection;
	private tk2dStaticSpriteBatcher _tk2dStaticBatcher;
	private tk2dStaticSpriteBatcher _tk2dStaticBatcherShadow;

	private tk2dStaticSpriteBatcher _tk2dStaticBlocksBatcher;
	private tk2dStaticSpriteBatcher _tk2dStaticJewelBatcher;

	/// <summary>
	/// Created by createLevelWarriorBgLayer and filled there with each cell's type or random type.
	/// createLevelWarriorQuickView later reads it to choose animation sprites.
	/// </summary>
	private int[] _iWarrior;
	/// <summary>
	/// Copy of the asset's object array, taken before the tutorial clearing below, so
	/// setDefaultData can restore the original values.
	/// </summary>
	private int[] _iDefaultWarrior;
	#endregion

	/// <summary>
	/// Copies every setting from the asset and keeps the GameConfig. It returns false, with
	/// _bLevelWasLoaded false, if either argument is null. Array lengths come from the asset, so
	/// _iGameObj and _iGameObjBonus need not match _iWorld.
	/// </summary>
	[SerializeField]
	public bool loadLevelFromAssetData( LevelConfigData _scrLevelData, GameConfig _scrConfGame ) {

		_bLevelWasLoaded = true;


		if ( _scrLevelData == null ) {
			_bLevelWasLoaded = false;
			return false;
		}

		if ( _scrConfGame == null ) {
			_bLevelWasLoaded = false;
			return false;
		}


		_confGame = _scrConfGame;

		_iTOTAL_ROWS = _scrLevelData._iTOTAL_ROWS;
		_iTOTAL_COLS = _scrLevelData._iTOTAL_COLS;
		_iStart_Number = _scrLevelData._iStart_Number;
		_iGenerator_Range = _scrLevelData._iGenerator_Range;
		_iStepPerRotation = _scrLevelData._iStepPerRotation;
		_iRange_Min = _scrLevelData._iRange_Min;
		_iRange_Max = _scrLevelData._iRange_Max;
		_iMoves = _scrLevelData._iMoves;
		_iSeconds = _scrLevelData._iSeconds;
		_iGoalValue = _scrLevelData._iGoalValue;
		_iMinScore = _scrLevelData._iMinScore;
		_iMidScore = _scrLevelData._iMidScore;
		_iMaxScore = _scrLevelData._iMaxScore;
		_iWarriorType1 = _scrLevelData._iWarriorType1;
		_iWarriorType2 = _scrLevelData._iWarriorType2;
		_iWarriorType3 = _scrLevelData._iWarriorType3;
		_iWarriorType4 = _scrLevelData._iWarriorType4;
		_iWarriorType5 = _scrLevelData._iWarriorType5;
		_iWarriorType6 = _scrLevelData._iWarriorType6;
		_iWarriorType7 = _scrLevelData._iWarriorType7;
		_iWarriorType8 = _scrLevelData._iWarriorType8;
		_iWarriorType9 = _scrLevelData._iWarriorType9;
		_iWarriorType10 = _scrLevelData._iWarriorType10;
		_iWarriorType11 = _scrLevelData._iWarriorType11;
		_iWarriorType12 = _scrLevelData._iWarriorType12;
		_iWarriorType13 = _scrLevelData._iWarriorType13;
		_fExpPerLevel = _scrLevelData._fExpPerLevel;
		_fTimePerMove = _scrLevelData._fTimePerMove;

		_bWordIsDefine = _scrLevelData._bWordIsDefine;
		_bGameObjIsDefine = _scrLevelData._bGameObjIsDefine;
		_bEnableFillField = _scrLevelData._bEnableFillField;

		_bEnableRotation = _scrLevelData._bEnableRotation;
		_bEnableRotationLeft = _scrLevelData._bEnableRotationLeft;
		_bEnableRotationRight = _scrLevelData._bEnableRotationRight;
		_bEnableRotationRandom = _scrLevelData._bEnableRotationRandom;
		_bEnableRotationAngle90 = _scrLevelData._bEnableRotationAngle90;
		_bEnableRotationAngle180 = _scrLevelData._bEnableRotationAngle180;
		_bEnableRotationAngle270 = _scrLevelData._bEnableRotationAngle270;

		_bEnableBackStep = _scrLevelData._bEnableBackStep;

		_bEnableBoosters = _scrLevelData._bEnableBoosters;
		_bDisableCreateNew = _scrLevelData._bDisableCreateNew;
		_bTutorial = _scrLevelData._bTutorial;
		_bEnableMoves = _scrLevelData._bEnableMoves;

		_bModeInfinity = _scrLevelData._bModeInfinity;
		_bModeScore = _scrLevelData._bModeScore;
		_bModeTimeDown = _scrLevelData._bModeTimeDown;
		_bModeTimePerception = _scrLevelData._bModeTimePerception;
		_bModeCollection = _scrLevelData._bModeCollection;
		_bMode = _scrLevelData._bMode;
		_bModeBattle = _scrLevelData._bModeBattle;
		_bModeMaxValues = _scrLevelData._bModeMaxValues;
		_bModeInvert = _scrLevelData._bModeInvert;
		_bModePuzzle = _scrLevelData._bModePuzzle;

		_v3ScalePortrait = Vector3.one;
		_v3ScaleLandscape = Vector3.one;
		_v3CenterPortrait = Vector3.one;
		_v3CenterLandscape = Vector3.one;

		// The arrays are fresh allocations, so later edits to _iGameObj leave the asset's arrays
		// unchanged.
		_iWorld = new int[_scrLevelData._iWorld.Length];
		_iGameObj = new int[_scrLevelData._iGameObj.Length];
		_iGameObjBonus = new int[_scrLevelData._iGameObjBonus.Length];
		_iDefaultWarrior = new int[_scrLevelData._iGameObj.Length];

		// The result is read once, before the loop, and used in the clearing test below.
		bool _bFirstUse = Data.LoadTurorial();
		
		// The loop runs over _iWorld's length only. Object and bonus entries past that length stay
		// 0, and shorter object or bonus arrays are copied only up to their own length.
		for ( int i = 0; i < _iWorld.Length; i++ ) {
			_iWorld[i] = _scrLevelData._iWorld[i];
			if ( i < _iGameObj.Length ) {
				_iGameObj[i] = _scrLevelData._iGameObj[i];
				_iDefaultWarrior[i] = _scrLevelData._iGameObj[i];
			}

			if ( i < _iGameObjBonus.Length ) {
			    _iGameObjBonus[i] = _scrLevelData._iGameObjBonus[i];
			}

		    // For classic level 1, when Data.LoadTurorial() returned false, every object cell is
		    // set to 0. _iDefaultWarrior still holds the asset values.
		    if ( i < _iGameObj.Length && TmpData._bClassic && TmpData._iLevelId == 1 && !_bFirstUse) {
				_iGameObj[i] = 0;
			}

		}


		// This needs the row and column counts and _confGame set above. getWorldScale divides by
		// them.
		createScaledVector();
		return _bLevelWasLoaded;
		}

   

	/// <summary>
	/// The key is the classic or story prefix joined with TmpData._iLevelId. The return value is
	/// _bLevelWasLoaded as last set by loadLevelFromAssetData.
	/// </summary>
	public bool LoadSavedLevel( bool _bClassic, GameConfig _scrConfGame) {

		string _sSavedLevel;

		if ( _bClassic ) {
			_sSavedLevel = Data.LoadLevel( Data._LEVEL_CLASSIC + TmpData._iLevelId );
		}
		else {
			_sSavedLevel = Data.LoadLevel( Data._LEVEL_STORY + TmpData._iLevelId );
		}
		

		return _bLevelWasLoaded;

	}


	private bool isBlankTile( int _type ) {
		if ( _type == -1 ) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Sets up the grid for a level drawn without a shadow layer. The batcher gets one empty slot
	/// per cell, so later writes at index _iPosition must stay below columns times rows.
	/// </summary>
	public void initLevel( GameObject _goGameStatic, tk2dSpriteCollectionData _tk2dCollection) {
		_iLevelWorld = new int[_iTOTAL_COLS, _iTOTAL_ROWS];

		_goGameWorldStatic = _goGameStatic;

		// This reads _confGame, so loadLevelFromAssetData must have run first or this throws on
		// null.
		_v3AllGameObjectPosition = new Vector3[ ( _iTOTAL_COLS + _confGame._iDefIntVal ), ( _iTOTAL_ROWS + _confGame._iDefIntVal ) ];
		_v3AllStaticObjectPosition = new Vector3[ ( _iTOTAL_COLS + _confGame._iDefIntVal ), ( _iTOTAL_ROWS + _confGame._iDefIntVal ) ];
		int _iTotalTiles = _iTOTAL_COLS * _iTOTAL_ROWS;

		_tk2dStaticBatcher = _goGameWorldStatic.GetComponent<tk2dStaticSpriteBatcher>();
		_tk2dStaticBatcher.batchedSprites = new tk2dBatchedSprite[_iTotalTiles];

		_tk2dSpriteCollection = _tk2dCollection;

		// Positions are filled last, after the grid sizes are known. Every create method reads
		// _v3AllStaticObjectPosition.
		initAllPositions();
	}

	/// <summary>
	/// Same as initLevel, but also prepares the shadow batcher. Only this method assigns
	/// _tk2dStaticBatcherShadow, so createLevel() and createLevel(true) need it called first.
	/// </summary>
	public void initLevelWithShadows( GameObject _goGameStatic, GameObject _goGameStaticShadow, tk2dSpriteCollectionData _tk2dCollection ) {
		_iLevelWorld = new int[_iTOTAL_COLS, _iTOTAL_ROWS];

		_goGameWorldStatic = _goGameStatic;
		_goGameWorldStaticShadow = _goGameStaticShadow;

		_v3AllGameObjectPosition = new Vector3[ ( _iTOTAL_COLS + _confGame._iDefIntVal ), ( _iTOTAL_ROWS + _confGame._iDefIntVal ) ];
		_v3AllStaticObjectPosition = new Vector3[ ( _iTOTAL_COLS + _confGame._iDefIntVal ), ( _iTOTAL_ROWS + _confGame._iDefIntVal ) ];
		int _iTotalTiles = _iTOTAL_COLS * _iTOTAL_ROWS;

		_tk2dStaticBatcher = _goGameWorldStatic.GetComponent<tk2dStaticSpriteBatcher>();
		_tk2dStaticBatcherShadow = _goGameWorldStaticShadow.GetComponent<tk2dStaticSpriteBatcher>();

		_tk2dStaticBatcher.batchedSprites = new tk2dBatchedSprite[_iTotalTiles];
		_tk2dStaticBatcherShadow.batchedSprites = new tk2dBatchedSprite[_iTotalTiles];

		_tk2dSpriteCollection = _tk2dCollection;

		initAllPositions();
	}

	/// <summary>
	/// Sets up the grid and positions without touching any sprite batcher. It fills _iLevelWorld at
	/// once through createSimpleWorld.
	/// </summary>
	public void initWithOutBatching() {

		_v3AllGameObjectPosition = new Vector3[ ( _iTOTAL_COLS + _confGame._iDefIntVal ), ( _iTOTAL_ROWS + _confGame._iDefIntVal ) ];
		_v3AllStaticObjectPosition = new Vector3[ ( _iTOTAL_COLS + _confGame._iDefIntVal ), ( _iTOTAL_ROWS + _confGame._iDefIntVal ) ];

		_iLevelWorld = new int[_iTOTAL_COLS, _iTOTAL_ROWS];

		int _iTotalTiles = _iTOTAL_COLS * _iTOTAL_ROWS;

		createSimpleWorld();
		initAllPositions();
	}

	/// <summary>
	/// Walks rows from the top (height rows-1) down to 0, and columns left to right. The flat index
	/// rises by one per cell. For example, with start value 0, 3 rows and 4 columns, cell (0,2)
	/// gets _iWorld[0] and cell (0,0) gets _iWorld[8].
	/// </summary>
	private void createSimpleWorld() {
		int _iStaticWorldIdx = _confGame._iStartValue;

		for ( int height =  _iTOTAL_ROWS - 1; height >= 0; height-- ) {
			for ( int width = _confGame._iStartValue; width < _iTOTAL_COLS; width++ ) {

				_iLevelWorld[width, height] = _iWorld[_iStaticWorldIdx];

				_iStaticWorldIdx++;
			}
		}

	}

	/// <summary>
	/// Loads the save stored under TmpData._sPath. It returns false for an empty string or when
	/// "tiles" or "score" is missing. Tiles are applied before the score is checked, so a save with
	/// tiles but no score still replaces _iGameObj.
	/// </summary>
	public bool setSavedDataToActualLevel() {

		// Sized from the current _iGameObj before that array is replaced below.
		_iSavedGameObject = new int[_iGameObj.Length];


		string _sSavedLevel = Data.LoadLevel( TmpData._sPath );

		if ( _sSavedLevel.Equals( string.Empty ) ) {
			return false;
		}

		// SimpleJSON indexing returns null for a missing key, and the checks below rely on that.
		var N = SimpleJSON.JSONNode.Parse( _sSavedLevel );

		if ( N["tiles"] != null ) {
		    // The object array takes the save's length, which may differ from _iWorld.
		    // setDefaultData and createFilledLayer index it by the asset's cell count.
		    _iGameObj = new int[N["tiles"].Count];

			for ( int _iIdx = 0; _iIdx < N["tiles"].Count; _iIdx++ ) {
				_iGameObj[_iIdx] = N["tiles"][_iIdx].AsInt;
			}
		}
		else {
			return false;
		}

		if ( N["score"] != null ) {
			_iSavedScore = N["score"].AsInt;
		}
		else {
			return false;
		}

		return true;

	}

	/// <summary>
	/// Restores the asset's object values. _iGameObj must be at least as long as _iDefaultWarrior;
	/// a shorter array from a save would make this throw.
	/// </summary>
	public void setDefaultData() {
		for ( int _iIdx = 0; _iIdx < _iDefaultWarrior.Length; _iIdx++ ) {
		    _iGameObj[_iIdx] = _iDefaultWarrior[_iIdx];
		}
	}

	/// <summary>
	/// Each cell gets two positions from the same X and Y. Objects sit at depth _fIndexZ and static
	/// sprites at depth _iDefNegIntVal. Both are multiplied by _v3ScalePortrait, which
	/// loadLevelFromAssetData sets to one.
	/// </summary>
	private void initAllPositions() {
		for ( int width = _confGame._iStartValue; width < _iTOTAL_COLS; width++ ) {
			for ( int height = _confGame._iStartValue; height < _iTOTAL_ROWS; height++ ) {

				_v3AllGameObjectPosition[width, height] = Vector3.Scale( new Vector3( getPositionX( width ), getPositionY( height ), _confGame._fIndexZ ), _v3ScalePortrait );
				_v3AllStaticObjectPosition[width, height] = Vector3.Scale( new Vector3( getPositionX( width ), getPositionY( height ), _confGame._iDefNegIntVal ), _v3ScalePortrait );
			}
		}

	}

	/// <summary>
	/// Creates _iWarrior and builds the background batch. It writes _iLevelWorld and reads the
	/// position tables, so an init method must run first. It must also run before
	/// createLevelWarriorQuickView, which reads _iWarrior.
	/// </summary>
	public void createLevelWarriorBgLayer( GameObject _goWarriorLayerBG, tk2dSpriteCollectionData _tk2dCollection) {
	    _goGameWorldBlocksStatic = _goWarriorLayerBG;

	    _iWarrior = new int[_iTOTAL_ROWS * _iTOTAL_COLS];

		int _iTotalTiles = _iTOTAL_COLS * _iTOTAL_ROWS;

	    _tk2dStaticBlocksBatcher = _goWarriorLayerBG.GetComponent<tk2dStaticSpriteBatcher>();
	    _tk2dStaticBlocksBatcher.batchedSprites = new tk2dBatchedSprite[_iTotalTiles];

	    _tk2dSpriteCollection = _tk2dCollection;

	    createLevelWarriorQuickViewBg();

	}

	/// <summary>
	/// Draws one block sprite per cell from _iWorld into the given layer's batcher, then builds it.
	/// It shares _goGameWorldBlocksStatic and _tk2dStaticBlocksBatcher with the other block and
	/// warrior background layers, so the last one created owns those fields.
	/// </summary>
	public void createLevelBlocksLayer( GameObject _goBlockLayer, tk2dSpriteCollectionData _tk2dCollection) {
		_goGameWorldBlocksStatic = _goBlockLayer;

		int _iTotalTiles = _iTOTAL_COLS * _iTOTAL_ROWS;

		_tk2dStaticBlocksBatcher = _goBlockLayer.GetComponent<tk2dStaticSpriteBatcher>();
		_tk2dStaticBlocksBatcher.batchedSprites = new tk2dBatchedSprite[_iTotalTiles];

		_tk2dSpriteCollection = _tk2dCollection;

		int _iStaticWorldIdx = _confGame._iStartValue;

		// Top row first, matching the order in which the flat array is stored.
		for ( int height = _iTOTAL_ROWS-1; height >= 0; height-- ) {
			for ( int width = _confGame._iStartValue; width < _iTOTAL_COLS; width++ ) {
				createStaticBlockGameWorldObject( width, height, _iWorld[_iStaticWorldIdx], _iStaticWorldIdx );
				_iStaticWorldIdx++;
			}
		}

		buildStaticBlockBactch();
	}

	/// <summary>
	/// Same walk and sprite choice as createLevelBlocksLayer, applied to the given layer's batcher.
	/// </summary>
	public void createLevelEscapeLayer( GameObject _goEscapeLayer, tk2dSpriteCollectionData _tk2dCollection ) {
		_goGameWorldBlocksStatic = _goEscapeLayer;

		int _iTotalTiles = _iTOTAL_COLS * _iTOTAL_ROWS;

		_tk2dStaticBlocksBatcher = _goEscapeLayer.GetComponent<tk2dStaticSpriteBatcher>();
		_tk2dStaticBlocksBatcher.batchedSprites = new tk2dBatchedSprite[_iTotalTiles];

		_tk2dSpriteCollection = _tk2dCollection;

		int _iStaticWorldIdx = _confGame._iStartValue;

		for ( int height = _iTOTAL_ROWS - 1; height >= 0; height-- ) {
			for ( int width = _confGame._iStartValue; width < _iTOTAL_COLS; width++ ) {
				createStaticBlockGameWorldObject( width, height, _iWorld[_iStaticWorldIdx], _iStaticWorldIdx );
				_iStaticWorldIdx++;
			}
		}

		buildStaticBlockBactch();
	}

	public void createLevelDownfallLayer( GameObject _goEscapeLayer, tk2dSpriteCollectionData _tk2dCollection ) {
	}

	/// <summary>
	/// Draws one sprite per cell into the jewel batcher. It reads _iGameObj and _iGameObjBonus at
	/// the flat index, so both must hold at least as many entries as the grid has cells.
	/// </summary>
	public void createFilledLayer( GameObject _goJewelLayer, tk2dSpriteCollectionData _tk2dCollection) {

		_goGameWorldJewelStatic = _goJewelLayer;

		int _iTotalTiles = _iTOTAL_COLS * _iTOTAL_ROWS;

		_tk2dStaticJewelBatcher = _goJewelLayer.GetComponent<tk2dStaticSpriteBatcher>();
		_tk2dStaticJewelBatcher.batchedSprites = new tk2dBatchedSprite[_iTotalTiles];

		_tk2dSpriteCollection = _tk2dCollection;

		int _iStaticWorldIdx = _confGame._iStartValue;

		for ( int height = _iTOTAL_ROWS - 1; height >= 0; height-- ) {
			for ( int width = _confGame._iStartValue; width < _iTOTAL_COLS; width++ ) {
				createStaticJewelGameWorldObject( width, height, _iGameObj[_iStaticWorldIdx], _iGameObjBonus[_iStaticWorldIdx], _iStaticWorldIdx );
				_iStaticWorldIdx++;
			}
		}

		buildStaticJewelBactch();
	}



	/// <summary>
	/// Fills _iLevelWorld and draws one tinted tile per cell into the main batcher, then builds
	/// without shadows. initLevel or initLevelWithShadows must have set that batcher.
	/// </summary>
	public void createWarriorLevel() {
		int _iStaticWorldIdx = _confGame._iStartValue;

		for ( int height = _iTOTAL_ROWS - 1; height >= 0; height-- ) {
			for ( int width = _confGame._iStartValue; width < _iTOTAL_COLS; width++ ) {

				_iLevelWorld[width, height] = _iWorld[_iStaticWorldIdx];

				createStaticGameWorldTile( width, height, _iWorld[_iStaticWorldIdx], _iStaticWorldIdx );
				_iStaticWorldIdx++;
			}
		}

		buildStaticBactchWithoutShadows();

	}

	/// <summary>
	/// Fills _iLevelWorld and writes both a shadow and a main sprite for each cell. It needs
	/// initLevelWithShadows, because it uses the shadow batcher.
	/// </summary>
	public void createLevel() {
		int _iStaticWorldIdx = _confGame._iStartValue;

		for ( int height = _iTOTAL_ROWS - 1; height >= 0; height-- ) {
		    for ( int width = _confGame._iStartValue; width < _iTOTAL_COLS; width++ ) {

		        _iLevelWorld[width, height] = _iWorld[_iStaticWorldIdx];

				createStaticGameWorldObjectShadow( width, height, _iWorld[_iStaticWorldIdx], _iStaticWorldIdx );
		        createStaticGameWorldObject( width, height, _iWorld[_iStaticWorldIdx], _iStaticWorldIdx );
		        _iStaticWorldIdx++;
		    }
		}

		buildStaticBactchWithShadows();

	}

	/// <summary>
	/// Warrior background pass. Each cell's sprite is written to the block batcher and its chosen
	/// type to _iWarrior, which the quick-view pass reads next.
	/// </summary>
	public void createLevelWarriorQuickViewBg() {
	    int _iStaticWorldIdx = _confGame._iStartValue;

	    for ( int height = _iTOTAL_ROWS - 1; height >= 0; height-- ) {
	        for ( int width = _confGame._iStartValue; width < _iTOTAL_COLS; width++ ) {

	            _iLevelWorld[width, height] = _iWorld[_iStaticWorldIdx];
	            createLevelWarriorQuickViewBg( width, height, _iWorld[_iStaticWorldIdx], _iStaticWorldIdx );
	            _iStaticWorldIdx++;
	        }
	    }

	    buildStaticWarriorBgBactch();
	}

	/// <summary>
	/// Reads the types that createLevelWarriorQuickViewBg stored in _iWarrior. Running it first
	/// would index a null array.
	/// </summary>
	public void createLevelWarriorQuickView() {
		int _iStaticWorldIdx = _confGame._iStartValue;

		for ( int height = _iTOTAL_ROWS - 1; height >= 0; height-- ) {
			for ( int width = _confGame._iStartValue; width < _iTOTAL_COLS; width++ ) {

				_iLevelWorld[width, height] = _iWorld[_iStaticWorldIdx];
				createLevelWarriorQuickView( width, height, _iWorld[_iStaticWorldIdx], _iStaticWorldIdx );
				_iStaticWorldIdx++;
			}
		}

		buildStaticBactchWithoutShadows();
	
	}

	/// <summary>
	/// With shadows enabled this needs initLevelWithShadows. Without them, initLevel is enough,
	/// since only the main batcher is touched.
	/// </summary>
	public void createLevel( bool _bEnableShadow ) {
		int _iStaticWorldIdx = _confGame._iStartValue;

		for ( int height = _iTOTAL_ROWS - 1; height >= 0; height-- ) {
			for ( int width = _confGame._iStartValue; width < _iTOTAL_COLS; width++ ) {

				_iLevelWorld[width, height] = _iWorld[_iStaticWorldIdx];

				if ( _bEnableShadow ) {
					createStaticGameWorldObjectShadow( width, height, _iWorld[_iStaticWorldIdx], _iStaticWorldIdx );
				}

				createStaticGameWorldObject( width, height, _iWorld[_iStaticWorldIdx], _iStaticWorldIdx );
				_iStaticWorldIdx++;
			}
		}

		if ( _bEnableShadow ) { 
			buildStaticBactchWithShadows();
		}
		else {
			buildStaticBactchWithoutShadows();
		}
	}

	/// <summary>
	/// Destroys only the main and shadow batch objects. Block and jewel layers are left in place.
	/// </summary>
	public void clearAllData() {
		Destroy( _goGameWorldStatic );
		Destroy( _goGameWorldStaticShadow );
	}

	/// <summary>
	/// The sprite name comes from the warrior type stored at this flat index, with frame 0. For
	/// example, stored type 3 gives "animation_3_0".
	/// </summary>
	private void createLevelWarriorQuickView( int _iX, int _iY, int _iType, int _iPosition ) {

		tk2dBatchedSprite _tk2dBatchedSprite = new tk2dBatchedSprite();
		Vector3 _v3Position = _v3AllStaticObjectPosition[_iX, _iY];

		_tk2dBatchedSprite.spriteCollection = _tk2dSpriteCollection;
		_tk2dBatchedSprite.spriteId = ( _tk2dSpriteCollection.GetSpriteIdByName( "animation_" + _iWarrior[_iPosition] + "_0" ) );
		_tk2dBatchedSprite.name = string.Empty + _iX + "_" + _iY;

		_tk2dBatchedSprite.relativeMatrix.SetTRS( _v3AllStaticObjectPosition[_iX, _iY], Quaternion.identity, Vector3.one );

		// _iType is the raw world value, and cells equal to _iDefNegIntVal get the _v3ScaleInv
		// scale.
		if ( _iType == _confGame._iDefNegIntVal ) {
			_tk2dBatchedSprite.localScale = _confGame._v3ScaleInv;
			_tk2dBatchedSprite.baseScale = _confGame._v3ScaleInv;
		}
		else {
		}

		_tk2dStaticBatcher.batchedSprites[_iPosition] = _tk2dBatchedSprite;

		_tk2dStaticBatcher.batchedSprites[_iPosition].position = _v3Position;

	}

	/// <summary>
	/// Positive cell types draw their own "stvorce/" sprite. Zero or negative types draw a random
	/// one of four instead. Either way, the type used is stored in _iWarrior[_iPosition].
	/// </summary>
	private void createLevelWarriorQuickViewBg( int _iX, int _iY, int _iType, int _iPosition ) {
	    tk2dBatchedSprite _tk2dBatchedSprite = new tk2dBatchedSprite();
	    Vector3 _v3Position = _v3AllStaticObjectPosition[_iX, _iY];

	    _tk2dBatchedSprite.spriteCollection = _tk2dSpriteCollection;

	    bool _bIsBlank = false;

        if ( _iType > 0 ) {
	        _tk2dBatchedSprite.spriteId = ( _tk2dSpriteCollection.GetSpriteIdByName( "stvorce/" + _iType ));
	        _iWarrior[_iPosition] = _iType;
	    }
        else {
		    // Remembers the -1 (blank) case now, because _iType is overwritten with a random value
		    // below.
		    if ( _iType == -1 ) {
		        _bIsBlank = true;
		    }

	        // The int Range excludes its upper bound, so the result is 0 to 3.
	        _iType = UnityEngine.Random.Range( 0, 4 );
	        _iWarrior[_iPosition] = _iType;
		    _tk2dBatchedSprite.spriteId = ( _tk2dSpriteCollection.GetSpriteIdByName( "stvorce/" + _iWarrior[_iPosition] ));
		}

	    _tk2dBatchedSprite.name = string.Empty + _iX + "_" + _iY;

	    _tk2dBatchedSprite.relativeMatrix.SetTRS( _v3AllStaticObjectPosition[_iX, _iY], Quaternion.identity, Vector3.one );

	    // Uses the saved blank flag, because _iType now holds the random value rather than the
	    // cell's own.
	    if ( _iType == _confGame._iDefNegIntVal || _bIsBlank ) {
	        _tk2dBatchedSprite.localScale = _confGame._v3ScaleInv;
	        _tk2dBatchedSprite.baseScale = _confGame._v3ScaleInv;
	    }
	    else {
	    }

	    _tk2dStaticBlocksBatcher.batchedSprites[_iPosition] = _tk2dBatchedSprite;

	    _tk2dStaticBlocksBatcher.batchedSprites[_iPosition].position = _v3Position;

	}

	/// <summary>
	/// Every cell uses the same sprite name from the config. A cell whose world type equals
	/// _iStartValue gets the _v3ScaleInv scale.
	/// </summary>
	private void createStaticGameWorldObject( int _iX, int _iY, int _iType, int _iPosition ) {

		tk2dBatchedSprite _tk2dBatchedSprite = new tk2dBatchedSprite();
		Vector3 _v3Position = _v3AllStaticObjectPosition[_iX, _iY];

		_tk2dBatchedSprite.spriteCollection = _tk2dSpriteCollection;
	    _tk2dBatchedSprite.spriteId = ( _tk2dSpriteCollection.GetSpriteIdByName( _confGame._sStaticGameObjName) );
	    _tk2dBatchedSprite.name = string.Empty + _iX + "_" + _iY;

		_tk2dBatchedSprite.relativeMatrix.SetTRS( _v3AllStaticObjectPosition[_iX, _iY], Quaternion.identity, Vector3.one );

		if ( _iType == _confGame._iStartValue ) {
			_tk2dBatchedSprite.localScale = _confGame._v3ScaleInv;
			_tk2dBatchedSprite.baseScale = _confGame._v3ScaleInv;
		}
		else {
		}

		_tk2dStaticBatcher.batchedSprites[_iPosition] = _tk2dBatchedSprite;

		_tk2dStaticBatcher.batchedSprites[_iPosition].position = _v3Position;

	}

	/// <summary>
	/// Draws the "selection2_stvorce" sprite at every cell, tinted from the colour pair.
	/// </summary>
	private void createStaticGameWorldTile( int _iX, int _iY, int _iType, int _iPosition ) {

		tk2dBatchedSprite _tk2dBatchedSprite = new tk2dBatchedSprite();
		Vector3 _v3Position = _v3AllStaticObjectPosition[_iX, _iY];

		_tk2dBatchedSprite.spriteCollection = _tk2dSpriteCollection;
		_tk2dBatchedSprite.spriteId = ( _tk2dSpriteCollection.GetSpriteIdByName( "selection2_stvorce" ) );
		_tk2dBatchedSprite.name = string.Empty + _iX + "_" + _iY;

		_tk2dBatchedSprite.relativeMatrix.SetTRS( _v3AllStaticObjectPosition[_iX, _iY], Quaternion.identity, Vector3.one );

		// Colour follows the parity of the flat index, not of x+y. With an odd column count,
		// vertically adjacent cells alternate; with an even count, each column keeps one colour.
		if ( _iPosition % 2 == 0 ) {
			_tk2dBatchedSprite.color = _cDark;
		}else {
			_tk2dBatchedSprite.color = _cLight;
		}

		// Types below _iStartValue get _v3ScaleInv, where the other cell builders compare for
		// equality.
		if ( _iType < _confGame._iStartValue ) {
		    _tk2dBatchedSprite.localScale = _confGame._v3ScaleInv;
		    _tk2dBatchedSprite.baseScale = _confGame._v3ScaleInv;
		}
		else {

		}

		_tk2dStaticBatcher.batchedSprites[_iPosition] = _tk2dBatchedSprite;

		_tk2dStaticBatcher.batchedSprites[_iPosition].position = _v3Position;

	}

	/// <summary>
	/// Writes into the shadow batcher, which only initLevelWithShadows sets.
	/// </summary>
	private void createStaticGameWorldObjectShadow( int _iX, int _iY, int _iType, int _iPosition ) {

		tk2dBatchedSprite _tk2dBatchedSprite = new tk2dBatchedSprite();

		Vector3 _v3Position = _v3AllStaticObjectPosition[_iX, _iY];

		_tk2dBatchedSprite.spriteCollection = _tk2dSpriteCollection;
		_tk2dBatchedSprite.spriteId = ( _tk2dSpriteCollection.GetSpriteIdByName( _confGame._sWorldSpriteNameS ) );
		// Named by flat index rather than "x_y" as the other sprites are.
		_tk2dBatchedSprite.name = string.Empty + _iPosition;

		_tk2dBatchedSprite.relativeMatrix.SetTRS( _v3Position, Quaternion.identity, Vector3.one );
		if ( _iType == _confGame._iStartValue ) {
			_tk2dBatchedSprite.localScale = _confGame._v3ScaleInv;
			_tk2dBatchedSprite.baseScale = _confGame._v3ScaleInv;
		}
		else {
		}

		_tk2dStaticBatcherShadow.batchedSprites[_iPosition] = _tk2dBatchedSprite;

		_tk2dStaticBatcherShadow.batchedSprites[_iPosition].position = _v3Position;

	}

	private void createStaticBlockGameWorldObject( int _iX, int _iY, int _iType, int _iPosition ) {

		tk2dBatchedSprite _tk2dBatchedSprite = new tk2dBatchedSprite();
		Vector3 _v3Position = _v3AllStaticObjectPosition[_iX, _iY];

		_tk2dBatchedSprite.spriteCollection = _tk2dSpriteCollection;

		// Types 2 and up map to block sprite (type - 2). For example, type 5 selects the block
		// sprite with suffix 3.
		if ( _iType - 2 >= 0 ) {
			// A type of exactly 100 selects the escape-generator sprite instead of a numbered
			// block.
			if ( _iType == 100 ) {
				_tk2dBatchedSprite.spriteId = ( _tk2dSpriteCollection.GetSpriteIdByName( "SprGameObjectEscapeGenerator2" ) );
			}
			else {
				_tk2dBatchedSprite.spriteId = ( _tk2dSpriteCollection.GetSpriteIdByName( _confGame._sWorldBlockName + _confGame._sSeparator + ( _iType-2 ) ) );
			}
		}

		else {
			// Types below 2 fall back to block 0. _iType is reset so that the scale check below
			// compares 0.
			_iType = 0;
			_tk2dBatchedSprite.spriteId = ( _tk2dSpriteCollection.GetSpriteIdByName( _confGame._sWorldBlockName + _confGame._sSeparator + 0 ) );
		}

		_tk2dBatchedSprite.name = string.Empty + _iX + "_" + _iY;

		_tk2dBatchedSprite.relativeMatrix.SetTRS( _v3AllStaticObjectPosition[_iX, _iY], Quaternion.identity, Vector3.one );

		if ( _iType == _confGame._iStartValue ) {
			_tk2dBatchedSprite.localScale = _confGame._v3ScaleInv;
			_tk2dBatchedSprite.baseScale = _confGame._v3ScaleInv;
		}
		else {
		}

		_tk2dStaticBlocksBatcher.batchedSprites[_iPosition] = _tk2dBatchedSprite;

		_tk2dStaticBlocksBatcher.batchedSprites[_iPosition].position = _v3Position;

	}


	/// <summary>
	/// The passed _iType is ignored and replaced with a random jewel 0 to 5. Scaling is decided
	/// from _iWorld at the same index, not from the object value.
	/// </summary>
	private void createStaticJewelGameWorldObject( int _iX, int _iY, int _iType, int _iBonus, int _iPosition ) {

		tk2dBatchedSprite _tk2dBatchedSprite = new tk2dBatchedSprite();
		Vector3 _v3Position = _v3AllStaticObjectPosition[_iX, _iY];

		_tk2dBatchedSprite.spriteCollection = _tk2dSpriteCollection;

		// Drawn at random, so the same saved grid builds differently each time.
		_iType = UnityEngine.Random.Range( 0, 6 );

		// Rerolls until the draw differs from the previous cell's. Each attempt repeats with
		// probability 1/6, so the loop ends quickly.
		while ( _iType == _iLastJewelType ) {
			_iType = UnityEngine.Random.Range( 0, 6 );
		}
		
		_iLastJewelType = _iType;

		if ( _iBonus != 0 ) {
		}
		else {
		}

		_tk2dBatchedSprite.name = string.Empty + _iX + "_" + _iY;

		_tk2dBatchedSprite.relativeMatrix.SetTRS( _v3AllStaticObjectPosition[_iX, _iY], Quaternion.identity, Vector3.one );

		// Cells whose world type equals _iStartValue get the _v3ScaleInv scale.
		if ( _iWorld[_iPosition] == _confGame._iStartValue ) {
			_tk2dBatchedSprite.localScale = _confGame._v3ScaleInv;
			_tk2dBatchedSprite.baseScale = _confGame._v3ScaleInv;
		}
		else {
		}

		_tk2dStaticJewelBatcher.batchedSprites[_iPosition] = _tk2dBatchedSprite;

		_tk2dStaticJewelBatcher.batchedSprites[_iPosition].position = _v3Position;

	}

	/// <summary>
	/// Places the main batch at depth 0.1 with unit scale, turns off collider generation and builds
	/// the mesh.
	/// </summary>
	private void buildStaticBactchWithoutShadows() {
		_goGameWorldStatic.transform.position = new Vector3( _confGame._iStartValue, _confGame._iStartValue, 0.1f );
		_goGameWorldStatic.transform.localScale = Vector3.one;
		_goGameWorldStatic.GetComponent<tk2dStaticSpriteBatcher>().SetFlag( tk2dStaticSpriteBatcher.Flags.GenerateCollider, false );
		_goGameWorldStatic.GetComponent<tk2dStaticSpriteBatcher>().Build();
	
	}

	/// <summary>
	/// Builds the main batch at depth _iDefNegIntVal and the shadow batch at depth _iStartValue, so
	/// the two layers sit at separate depths.
	/// </summary>
	private void buildStaticBactchWithShadows() {
		_goGameWorldStatic.transform.position = new Vector3( _confGame._iStartValue, _confGame._iStartValue, _confGame._iDefNegIntVal );
		_goGameWorldStatic.transform.localScale = Vector3.one;
		_goGameWorldStatic.GetComponent<tk2dStaticSpriteBatcher>().SetFlag( tk2dStaticSpriteBatcher.Flags.GenerateCollider, false );
		_goGameWorldStatic.GetComponent<tk2dStaticSpriteBatcher>().Build();

		
		_goGameWorldStaticShadow.transform.position = new Vector3( _confGame._iStartValue, _confGame._iStartValue, _confGame._iStartValue );
		_goGameWorldStaticShadow.transform.localScale = Vector3.one;
		_goGameWorldStaticShadow.GetComponent<tk2dStaticSpriteBatcher>().SetFlag( tk2dStaticSpriteBatcher.Flags.GenerateCollider, false );
		_goGameWorldStaticShadow.GetComponent<tk2dStaticSpriteBatcher>().Build();
	}

	/// <summary>
	/// Builds whichever layer last set _goGameWorldBlocksStatic, at depth _iDefNegIntVal without
	/// colliders.
	/// </summary>
	private void buildStaticBlockBactch() {

		_goGameWorldBlocksStatic.transform.position = new Vector3( _confGame._iStartValue, _confGame._iStartValue, _confGame._iDefNegIntVal );
		_goGameWorldBlocksStatic.transform.localScale = Vector3.one;
		_goGameWorldBlocksStatic.GetComponent<tk2dStaticSpriteBatcher>().SetFlag( tk2dStaticSpriteBatcher.Flags.GenerateCollider, false );
		_goGameWorldBlocksStatic.GetComponent<tk2dStaticSpriteBatcher>().Build();
	}

	private void buildStaticWarriorBgBactch() {
	    _goGameWorldBlocksStatic.transform.position = new Vector3( _confGame._iStartValue, _confGame._iStartValue, _confGame._iDefNegIntVal );
	    _goGameWorldBlocksStatic.transform.localScale = Vector3.one;
	    _goGameWorldBlocksStatic.GetComponent<tk2dStaticSpriteBatcher>().SetFlag( tk2dStaticSpriteBatcher.Flags.GenerateCollider, false );
	    _goGameWorldBlocksStatic.GetComponent<tk2dStaticSpriteBatcher>().Build();
	}

	private void buildStaticJewelBactch() {

		_goGameWorldJewelStatic.transform.position = new Vector3( _confGame._iStartValue, _confGame._iStartValue, _confGame._iDefNegIntVal );
		_goGameWorldJewelStatic.transform.localScale = Vector3.one;
		_goGameWorldJewelStatic.GetComponent<tk2dStaticSpriteBatcher>().SetFlag( tk2dStaticSpriteBatcher.Flags.GenerateCollider, false );
		_goGameWorldJewelStatic.GetComponent<tk2dStaticSpriteBatcher>().Build();
	}

	/// <summary>
	/// The cell centre, raised by a random float from 0.1 to 1.99 in Y, at depth _fIndexZ.
	/// </summary>
	public Vector3 getActivateVector( int _iX, int _iY ) {

		return new Vector3( getPositionX( _iX ), getPositionY( _iY ) + UnityEngine.Random.Range(0.1f, 1.99f), _confGame._fIndexZ );

	}

	public Vector3 getScaledActivateVector( int _iX, int _iY ) {

		// The random lift here is 2.98 to 4.98 before scaling. The whole vector is then multiplied
		// by _v3ScaledVector, which also multiplies Z by _iDefIntVal.
		return Vector3.Scale( new Vector3( getPositionX( _iX ), getPositionY( _iY ) + UnityEngine.Random.Range( 2.98f, 4.98f ), _confGame._fIndexZ ), _v3ScaledVector );

	}

	/// <summary>
	/// Scales so that the larger grid dimension spans 5 units. For example, 8 columns and 6 rows
	/// give 5/8 = 0.625, and a 5 by 5 grid gives 1.
	/// </summary>
	public float getWorldScale() {
		float _fScale = 1f;

		// When the counts are equal, the row count is used, which gives the same value. With both
		// counts 0, float division gives infinity.
		if ( _iTOTAL_COLS > _iTOTAL_ROWS ) {
			_fScale = 5f / _iTOTAL_COLS;
		}
		else {
			_fScale = 5f / _iTOTAL_ROWS;
		}
		

		return _fScale;
    }

	public Vector3 getScaledVector() {
		return _v3ScaledVector;
	}

	public Vector3 getScaledVector( int _iX, int _iY ) {
	    return Vector3.Scale( _v3AllGameObjectPosition[_iX, _iY] , _v3ScaledVector );
	}

	/// <summary>
	/// X and Y both get the world scale; Z is multiplied by _iDefIntVal.
	/// </summary>
	private void createScaledVector() {

		float _fScale = getWorldScale();

		_v3ScaledVector = new Vector3( _fScale, _fScale, _confGame._iDefIntVal );
	
	}

	/// <summary>
	/// Returns the X of column _iX relative to the grid's middle. Even and odd column counts take
	/// different offsets. For example, with _iMultiplicator 2, _iStartValue 0 and tile width w, 4
	/// columns give -1.5w up to 1.5w. With _iDefIntVal 1, 5 columns give -2w up to 2w.
	/// </summary>
	public float getPositionX( int _iX ) {
		// The test checks whether the column count divides evenly by _iMultiplicator. If it does,
		// half a tile is added so that positions fall between the two middle columns.
		if ( _iTOTAL_COLS % _confGame._iMultiplicator == _confGame._iStartValue ) {
			return ( ( -( _iTOTAL_COLS / _confGame._iMultiplicator ) + _iX ) * _confGame._fTileWidth + _confGame._fTileWidth / _confGame._iMultiplicator );
		}
		else {
			return ( ( -( ( _iTOTAL_COLS - _confGame._iDefIntVal) / _confGame._iMultiplicator ) + _iX ) * _confGame._fTileWidth );
		}
	}

	/// <summary>
	/// Float form of the X position, for fractional column indices, multiplied by
	/// _confGame._v3Scale.x. The int argument only selects this overload; the result depends on the
	/// first argument.
	/// </summary>
	private float getPositionX( float _iX, int _iUnused ) {

		if ( _iTOTAL_COLS % _confGame._iMultiplicator == _confGame._iStartValue ) {
			return ( ( -( _iTOTAL_COLS / _confGame._iMultiplicator ) + _iX ) * _confGame._fTileWidth + _confGame._fTileWidth / _confGame._iMultiplicator ) * _confGame._v3Scale.x;
		}
		else {
			return ( ( -( ( _iTOTAL_COLS - _confGame._iDefIntVal ) / _confGame._iMultiplicator ) + _iX ) * _confGame._fTileWidth ) * _confGame._v3Scale.x;
		}
	}

	/// <summary>
	/// Same centring as getPositionX, applied to rows with tile height. Unlike the public
	/// getPositionX, the result is multiplied by _confGame._v3Scale.y.
	/// </summary>
	public float getPositionY( int _iY ) {
		if ( _iTOTAL_ROWS % _confGame._iMultiplicator == _confGame._iStartValue ) {
			return ( ( -( _iTOTAL_ROWS / _confGame._iMultiplicator ) + _iY ) * _confGame._fTileHeight + _confGame._fTileHeight / _confGame._iMultiplicator ) * _confGame._v3Scale.y;
		}
		else {
			// The minus applies before the integer division, and C# division truncates toward
			// zero. So -(5-1)/2 gives -2, the same as -((5-1)/2).
			return ( -( _iTOTAL_ROWS - _confGame._iDefIntVal ) / _confGame._iMultiplicator + _iY ) * _confGame._fTileHeight * _confGame._v3Scale.y;
		}
	}

	/// <summary>
	/// Float form of getPositionY for fractional row indices. The int argument only selects this
	/// overload.
	/// </summary>
	public float getPositionY( float _iY, int _iUnused ) {
		if ( _iTOTAL_ROWS % _confGame._iMultiplicator == _confGame._iStartValue ) {
			return ( ( -( _iTOTAL_ROWS / _confGame._iMultiplicator ) + _iY ) * _confGame._fTileHeight + _confGame._fTileHeight / _confGame._iMultiplicator ) * _confGame._v3Scale.y;
		}
		else {
			return ( -( _iTOTAL_ROWS - _confGame._iDefIntVal ) / _confGame._iMultiplicator + _iY ) * _confGame._fTileHeight * _confGame._v3Scale.y;
		}
	}
}
