/*
 * Runs a tap-to-merge tile board in Unity: `init` wires up the scene controller and its helper
 * controllers, `startGame` or `restartGame` builds the grids from a `LevelConfig`, and `Update`
 * then drives input first and game flow second on every frame while the scene reports it is in
 * game state. Tiles sit in two parallel grids, one of GameObjects and one of `GameTile` scripts,
 * that `changeMatrix` keeps in step. A tap flood-fills neighbouring tiles of the same type into
 * `_alSelectedTiles`, giving each one an order number. A second tap on the group merges it: score
 * is added, `_bEnableLump` is set, and `updateGame` then moves the chain one order level at a
 * time. Counters of moving and waiting tiles, kept by tiles through the public add and remove
 * methods, block input until the board is idle again.
 */
using UnityEngine;
using System.Collections;

public class Game : MonoBehaviour {
		/// <summary>
		/// Overall flow state; only `play` lets `updateGame` advance moves.
		/// </summary>
		enum GameState {
			init,
			play,
			pause,
			gameover
		}
		/// <summary>
		/// Selection state of the tap state machine in `processedInput`: `free` means nothing is
		/// selected, and `select` means a group is highlighted and waiting for a confirming tap.
		/// </summary>
		public enum InputState{
			free,
			select,
			unselect,
			tap
		}
		/// <summary>
		/// Rotation choices taken by `tranformMatrix`.
		/// </summary>
		public enum eRotation{
			_eLeft90,
			_eLeft180,
			_eLeft270,
			_eRight90,
			_eRight180,
			_eRight270	
		}
		
		// game screen objects
		public GameGameobjects _gameObjects;
		
		/// <summary>
		/// Sprite collection handed to `LevelConfig.initLevel` when a level is built.
		/// </summary>
		public tk2dSpriteCollectionData _tk2dSpriteCollection;

		// set configs
		GameConfig _configGame;
		/// <summary>
		/// Set by `startGame` and kept for `restartGame`, which reuses it without reloading.
		/// </summary>
		LevelConfig _configLevel;
		TextConfig _textConfig;
		/// <summary>
		/// True when input is read from the first touch and false when it is read from the mouse;
		/// set once in `initInputControlls`.
		/// </summary>
		bool _bControllsTouch;
		/// <summary>
		/// Latch set by a raycast hit in `getSelectedGameTile` so that one press is handled once;
		/// the input readers clear it when no touch or press is active.
		/// </summary>
		bool _bControllsInput;
	
		//
		// int
		//
		// _iWorld			:= active tiles
		int 		[,] _iWorld;
		/// <summary>
		/// Parallel grids indexed [column, row], sized from the level in `initVar`; `_iWorld` holds
		/// the level layout, where 0 marks a playable cell, and the other two hold each cell's
		/// object and its script.
		/// </summary>
		GameObject	[,] _goGameTiles;
		GameTile	[,] _scrGameTiles;
		//game actions
		bool _bEnableInput;
		/// <summary>
		/// True while a merged chain is being played out; it blocks `updateInput` and is what lets
		/// `updateGame` step the chain.
		/// </summary>
		bool _bEnableLump;
		/// <summary>
		/// Raised while the flood fill runs so that `updateInput` ignores taps until the selection
		/// is settled.
		/// </summary>
		bool _bStartCheckingTiles;
		/// <summary>
		/// Becomes true on the first tap that hits a tile and is only reset by `resetVar`; read
		/// through `GetFirstInput`.
		/// </summary>
		bool _bFirstInput;
		public int 		_iTotalMovingGameTiles;	// 0 benn kann es weiter gehen
		public int 		_iTotalWaitingGameTiles;	// 0 gibt es keine die gerade noch auf die naechste Position warten
		public int		_iTotalSteps;		// TIMER: so lange kann der gefunden weg markiert bleiben
		public int 		_iMaxTileValue;
		/// <summary>
		/// Compared against `_iTotalTiles` in `getAroundGameTiles` as a stop condition and reset to
		/// 0 before each search.
		/// </summary>
		public int 		_iTotalCheckTiles;
		/// <summary>
		/// Increased by one in `activateGameTile` for each activated tile.
		/// </summary>
		public int 		_iTotalTiles;
		
		//
		// enum laden
		//
		GameState 	_eGameState;
		public InputState _eInputState;
		eRotation 	_rRotation;
		
		//tmp
		GameTile 	_scrTmpGameTile;
		
		private SceneGame _gameController;
		private ScoreController _scrScoreController;
		private ShuffleController _scrShuffleController;
		
		/// <summary>
		/// Tiles of the current chain; `getAroundGameTiles` fills it, and selection, move and merge
		/// all work from it.
		/// </summary>
		private System.Collections.ArrayList _alSelectedTiles;
		
		
		/// <summary>
		/// Score of the last merge, kept so that `playScoreAnimation` can show the same amount.
		/// </summary>
		private int _iTmpS;

		/// <summary>
		/// Input is processed before game logic, so a tap registered this frame is already
		/// reflected when `updateGame` runs.
		/// </summary>
		private void Update() {
			if(!_gameController.IsGameState())
				return;
			
			updateInput();
			updateGame();
		
		}
		/// <summary>
		/// Must run before `startGame`, since it fetches the configs and the score and shuffle
		/// controllers that later calls use.
		/// </summary>
		public void init(SceneGame _controller){
	
			_gameController = _controller;
			
			_configGame	= _gameController.getGameConfig();
			_textConfig = _gameController.getTextConfig();
			_eGameState = GameState.init;
			_eInputState = InputState.free;
	
			_scrScoreController = _gameObjects._goScoreController.GetComponent<ScoreController>();			
			_scrShuffleController = _gameObjects._goShuffleController.GetComponent<ShuffleController>();
			
			_scrScoreController.Init(this);
			_scrShuffleController.Init(this);
		
			initInputControlls();
		}
	
		private void initInputControlls() {
				_bControllsTouch = (Application.platform == RuntimePlatform.WindowsPlayer) ||
						(Application.platform == RuntimePlatform.WindowsEditor) ||
						(Application.platform == RuntimePlatform.WindowsWebPlayer) ||
						(Application.platform == RuntimePlatform.OSXEditor) ||
						(Application.platform == RuntimePlatform.OSXPlayer) ||
						(Application.platform == RuntimePlatform.OSXWebPlayer) ||
						(Application.platform == RuntimePlatform.LinuxPlayer);
		
			
				_bControllsTouch = !_bControllsTouch;
				if(Application.platform == RuntimePlatform.WebGLPlayer ) {
					_bControllsTouch = false;
				}
			}
		
	
		/// <summary>
		/// Builds a level from scratch: the level config lays out its data, the grids are allocated
		/// and the counters reset, saved data is applied if asked, and tiles are instantiated
		/// before the board is shown.
		/// </summary>
		public void startGame(LevelConfig _level,bool _bLoad){
			_configLevel = _level;
			// init with new vars
			_configLevel.initLevel(_gameObjects._goGameTilesBackgroundField,_tk2dSpriteCollection);
			_configLevel.createWarriorLevel();
			
			
			initVar();
			resetVar();
			
			// The container's parent is reset to unit scale before tiles are created, because
			// assigning `transform.parent` keeps world positions; the level's own scale is applied
			// only after all tiles exist.
			_gameObjects._goGameTilesContainer.transform.parent.transform.localScale = Vector3.one;
			if(_bLoad)
				_configLevel.setSavedDataToActualLevel();
			
			createLevelGameTiles(false);
			
			_gameObjects._goGameTilesContainer.transform.parent.transform.localScale = _configLevel.getScaledVector();
			
			ShowGameWorld();
			_scrScoreController.activate();
			
		}
	
		/// <summary>
		/// Reuses the tile objects from the last `startGame`: `createLevelGameTiles(true)` skips
		/// instantiation and resets each tile instead, so this needs a prior `startGame` on the
		/// same level.
		/// </summary>
		public void restartGame(){
			resetVar();
			
			createLevelGameTiles(true);
		
			_gameObjects._goGameTilesContainer.transform.parent.transform.localScale = _configLevel.getScaledVector();
			
			ShowGameWorld();
			_scrScoreController.activate();
			
		}
		
		private void ShowGameWorld() {
			_eGameState = GameState.play;
		}
		
		private void HideGameWorld(){
			_eGameState = GameState.pause;
		}
		
		// Initialisierung aller Variablen
		private void initVar() {
			
			// init Matrix -> Level
			// init Matrix -> GameObjekt
			// init Matrix -> GameScript
			_iWorld		= new int	[_configLevel._iTOTAL_COLS, _configLevel._iTOTAL_ROWS];
			// Allocating new arrays drops references to earlier tiles, so `free` should destroy
			// the old objects first if tiles from a previous level are still alive.
			_goGameTiles= new GameObject[_configLevel._iTOTAL_COLS, _configLevel._iTOTAL_ROWS];
			_scrGameTiles=new GameTile	[_configLevel._iTOTAL_COLS, _configLevel._iTOTAL_ROWS];
			
			_alSelectedTiles = new System.Collections.ArrayList();
	
		}
	
		// Initialisierung aller Reset Variablen
		private void resetVar(){
			// array erneuern
			_alSelectedTiles.Clear();	
			
			// Returns every counter and flag to its idle value; `_iTotalSteps` uses the config's
			// negative default so that `updateGame` sees no chain to step.
			_bFirstInput = false;
			
			_eInputState = InputState.free;
			_eGameState= GameState.init;
			
			_iTotalMovingGameTiles		= 0;	// 0 benn kann es weiter gehen
			_iTotalWaitingGameTiles		= 0;	// 0 gibt es keine die gerade noch auf die naechste Position warten
			// Written by the search and counted down by `updateGame`.
			_iTotalSteps	= _configGame._iDefNegIntVal;		// TIMER: so lange kann der gefunden weg markiert bleiben
			_iMaxTileValue	= 0;
			
			setEnableInput(true);
			
		}	
		
		// free matrix
		public void free(){
		
			// Destroys every tile object and clears both grid cells, which leaves `_iWorld` as it
			// was.
			for(int _idx=_configGame._iStartValue; _idx < _configLevel._iTOTAL_COLS; _idx++){
				for(int _idy=_configGame._iStartValue; _idy < _configLevel._iTOTAL_ROWS; _idy++){
					_scrGameTiles[_idx, _idy] = null;
					
					
					Destroy(_goGameTiles[_idx, _idy]);
					_goGameTiles[_idx, _idy] = null;
					Debug.Log("freee runninng : ");
				}
			}
		}
		
		// Create GameTileObjects
		private void createLevelGameTiles(bool _bRestart) {
			// Running index into the level's flat arrays `_iGameObj` and `_iGameObjBonus`. It
			// advances for every cell, playable or not, in the order of the loops below: rows from
			// the last index down to 0, columns from left to right.
			int _iTmpPosition = _configGame._iStartValue;
	
			// Copies the layout into `_iWorld` before the playability check, so
			// `isPossibleGamePos` reads this level's value for the cell.
			for(int _idy=_configLevel._iTOTAL_ROWS-1; _idy >=0 ; _idy--){
				for(int _idx=_configGame._iStartValue; _idx < _configLevel._iTOTAL_COLS; _idx++){
					_iWorld[_idx,_idy] = _configLevel._iLevelWorld[_idx, _idy];
					//create normal move tiles
					if(isPossibleGamePos(_idx, _idy)){
						// A cell gets a tile only if it is playable and its object value is at
						// least `_iStartValue`; lower values leave the cell empty.
						if(_configLevel._iGameObj[_iTmpPosition] >= _configGame._iStartValue){
							createTile(
								_bRestart,
								_iTmpPosition,
								_idx, 
								_idy, 
								_configLevel._iGameObj[_iTmpPosition],
								_configLevel._iGameObjBonus[_iTmpPosition]);
							
						}
					}
					_iTmpPosition++;
				}
			}
			_iTotalTiles = 4096;
		}
		//
		// Create RestartGameTileObjects
		private void restartLevelGameTiles() {
		}
		
		
		// Create or activate GameObjects
		void createTile(
			bool _bRestart,
			int _iPosition, 
			int _iX, 
			int _iY, 
			int _iType, 
			int _iBonus = -1) {
			
			// Returns for cells whose layout value is the config's negative default, before any
			// object is created.
			if(_iWorld[_iX,_iY] == _configGame._iDefNegIntVal)
				return;
			
			// A fresh start instantiates the prefab, choosing the low-end variant when the scene
			// controller asks for it, then parents and names it; a restart skips this and reuses
			// the object already in the grid.
			if(!_bRestart){
				// generate GameTile
				if(!_gameController.IsLowend())
				{
					_goGameTiles[_iX,_iY] = (GameObject)Instantiate(_gameObjects._goPrefGameTile,_configLevel._v3AllGameObjectPosition[_iX,_iY], transform.rotation);
				}else{
					_goGameTiles[_iX,_iY] = (GameObject)Instantiate(_gameObjects._goPrefGameTileLowend,_configLevel._v3AllGameObjectPosition[_iX,_iY], transform.rotation);
				}
						
			
				// Parenting to the container keeps the world position taken from
				// `_v3AllGameObjectPosition`, so later scaling of the container's parent moves the
				// tiles as one board.
				_goGameTiles[_iX,_iY].transform.parent = _gameObjects._goGameTilesContainer.transform;
				
				_goGameTiles[_iX,_iY].name = "Warrior/"+_iPosition;
				
				
				// get scripts
				_scrGameTiles[_iX,_iY] = _goGameTiles[_iX,_iY].GetComponent<GameTile>();
				// The tile script is linked back to this Game before `activateGameTile` sets its
				// value.
				_scrGameTiles[_iX,_iY].create(this);
			}
			
			
			// active components
			activateGameTile(_iX, _iY, _iType,_iBonus);
			// Records the raw type passed in, so a random value chosen inside `activateGameTile`
			// for the start value does not raise the maximum here.
			setMaxTileVale(_iType);
			// restart
			if(_bRestart){
				_scrGameTiles[_iX,_iY].reset();
			}
		}
	
	/// <summary>
	/// Gives the tile at a cell its value and bonus, and silently does nothing when either grid
	/// cell is empty.
	/// </summary>
	void activateGameTile(int _iX, 
						  int _iY, 
						  int _iType,
						  int _iBonus = -1) {
		
		if(_goGameTiles[_iX,_iY] == null)
			return;
		
		if(_scrGameTiles[_iX,_iY] == null)
			return;
		
		int _iTmpValue = _iType;
		// A type equal to `_iStartValue` gets a random value from `Random.Range(_iStart_Number,
		// _iStart_Number + _iGenerator_Range)`, where the upper bound is exclusive. For example, 1
		// and 3 yield 1, 2 or 3.
		if(_iType == _configGame._iStartValue)
			_iTmpValue = Random.Range(_configLevel._iStart_Number,_configLevel._iStart_Number+_configLevel._iGenerator_Range);
		
		
		// Tiles left larger than unit scale are shrunk back before they are reused.
		if(_scrGameTiles[_iX,_iY].transform.localScale.x > 1.0f)
			_scrGameTiles[_iX,_iY].transform.localScale = Vector3.one;
		
		_scrGameTiles[_iX,_iY].activate(_iX, _iY, _iTmpValue,_iBonus);
		
		_iTotalTiles++;
		
	}
		// Update is called once per frame
		
		private void updateGame () {
			// Nothing advances outside `play` or while any tile is still moving.
			if(_eGameState != GameState.play)
				return;
			
			if(_iTotalMovingGameTiles != _configGame._iStartValue)
				return;
			
			// Chain playback happens only in the `free` state after a merge has set
			// `_bEnableLump`.
			if(_eInputState == InputState.free){
				if(!_bEnableLump)
					return;
				
				// While steps remain, it waits until no selected tile with the current order is
				// alive, then lowers the step by `_iDefIntVal` and starts the next `move` of all
				// selected tiles.
				if(_iTotalSteps > _configGame._iDefNegIntVal) {
					if(isSomeTileAlive(_iTotalSteps))
						return;
					
					if(_iTotalMovingGameTiles == 0){
						_iTotalSteps -= _configGame._iDefIntVal;
						move();
					}
				} else{
					// Once the steps reach the negative default, the merge phase ends and input
					// opens again.
					if(_bEnableLump){
						_bEnableLump  = !_bEnableLump;
						_eInputState = InputState.free;
					}
				}
			}
		
			// A chain that settles with exactly 0 steps and nothing moving also ends the merge and
			// empties the selection.
			if(_iTotalMovingGameTiles == 0 && _iTotalSteps == 0 && _bEnableLump){
				_bEnableLump = !_bEnableLump;
				_alSelectedTiles.Clear();
			}
		}
	
		// inputMouse or Touch
		private bool updateInput() {
			// Each guard below drops the frame's input: input is disabled, a merge is playing,
			// tiles are moving or waiting, a search is running, or any tile is still animating.
			if(!isEnableInput())
				return false;
			
			if(_bEnableLump)
				return false;
			
			if(!inputPauseWait())
				return false;
			
			if(_bStartCheckingTiles)
				return false;
			
			if(tileIsAnimated())
				return false;
			
			// Keyboard keys are read on every platform in addition to the pointer source.
			inputKeyboard();
			if(_bControllsTouch) {
				inputTouch();
			} else {
				inputMouse();
			}
			return false;
		}
		
		
		
		/// <summary>
		/// Only the first touch is read, and only in its `Began` phase. The latch
		/// `_bControllsInput` stays set until all fingers are lifted, so one touch can select at
		/// most once.
		/// </summary>
		private bool inputTouch(){
			
			
			if(Input.touchCount > _configGame._iStartValue ) {
				Touch _scrTouch = Input.GetTouch(_configGame._iStartValue);
				
				if(_scrTouch.phase == TouchPhase.Began){	
					// haben wir etwas frisch getouched?
					if(!_bControllsInput) {
						// animieren wir noch etwas?
						if(tileIsAnimated())
							return false;
						// haben wir eine Aktion ausgefuehrt?
						if(!processedInput(getSelectedGameTile(_scrTouch.position)))
							return false;
					}
				}
			} else {
				// Releasing every finger rearms touch input.
				_bControllsInput = false;
			}
			return false;
		}
		
		/// <summary>
		/// `GetButtonDown` is true only on the frame the button goes down, so the latch is cleared
		/// on every other frame and each click is handled once.
		/// </summary>
		private bool inputMouse() {
			
			if(Input.GetButtonDown("Fire1"))
			{
				// haben wir etwas frisch getouched?
				if(!_bControllsInput) {
					// animieren wir noch etwas?
					if(tileIsAnimated())
						return false;
					// haben wir eine Aktion ausgefuehrt?
					if(!processedInput(getSelectedGameTile(Input.mousePosition)))
						return false;
				}
			} else {
					_bControllsInput = false;
			}
			return false;
		}
		
		
		/// <summary>
		/// Key A starts the `playWin` coroutine, and key S unselects the tile at grid cell [1,1],
		/// which must exist for this call to work.
		/// </summary>
		private void inputKeyboard(){
			
			if(Input.GetKeyDown(KeyCode.A))
			{
				StartCoroutine(playWin());
			}
			if(Input.GetKeyDown(KeyCode.S))
			{
				_scrGameTiles[1,1].unselect();
			}
		}
		
		
		/// <summary>
		/// Tap state machine. Returns false only when no tile was hit, and true once the tap has
		/// been handled whether or not a group was found.
		/// </summary>
		private bool processedInput(GameTile _scrTmpTile) {
			
			if(_scrTmpTile == null)
				return false;
			
			// Haben wir es ueberhaupt schon einmal probiert?
			_bFirstInput = true;
			
			// From `free`: all check flags and the old selection are cleared, then the group
			// around the tapped tile is searched. A group of two or more is highlighted, the
			// tapped tile becomes its root, and the state moves to `select`.
			if(_eInputState == InputState.free) {
				// control ob alles frei ist
				// alle Werte resetten
				uncheckTiles();
				_alSelectedTiles.Clear();

				// start checking
				_bStartCheckingTiles = true;
				_iTotalCheckTiles = 0;
				// Steps are reset before `selectGameTiles` recomputes them from the new order
				// numbers.
				if(getAroundGameTiles(_scrTmpTile._iX, _scrTmpTile._iY,_configGame._iStartValue)) {
					_iTotalSteps = _configGame._iDefNegIntVal;
					
					_scrTmpTile.setMeAsRoot();
					selectGameTiles();
					
					_eInputState = InputState.select;
				
					// end checking
					_bStartCheckingTiles = false;

					if(_gameController.IsTutorial())
						_gameController.TutorialNextStep();
				}
				else {
					_bStartCheckingTiles = false;
				}
				return true;
			}
			
	
			// From `select` there are three outcomes: tapping the root merges the group, tapping
			// another member re-searches from that tile and merges at once, and tapping outside
			// the group starts a fresh selection there.
			if(_eInputState == InputState.select) {
				
				// Membership is tested against the current selection, so only highlighted tiles
				// lead to a merge.
				if(_alSelectedTiles.Contains(_scrTmpTile)) {
					// is the root tile selected ?
					if(_scrTmpTile.isRoot()){
						
						_bStartCheckingTiles = true;
						
						lumpGameTiles();
			
						_eInputState = InputState.free;
						
						_bStartCheckingTiles = false;
						
						if(_gameController.IsTutorial())
							_gameController.TutorialNextStep();
						
					}else{
						// The group is rebuilt from the tapped member with that member as root, so
						// the merge is made from its point of view.
						unSelectGameTiles();
						
						resetRoot();
						_scrTmpTile.setMeAsRoot();
						
						_alSelectedTiles.Clear();
						uncheckTiles();
						_bStartCheckingTiles = true;
						_iTotalCheckTiles = 0;
						if(getAroundGameTiles(_scrTmpTile._iX, _scrTmpTile._iY,_configGame._iStartValue)){
							
							lumpGameTiles();
			
							_eInputState = InputState.free;
							
							_bStartCheckingTiles = false;
							
							if(_gameController.IsTutorial())
								_gameController.TutorialNextStep();
							
						}else{
							_bStartCheckingTiles = false;
						}
						
					}
					return true;
				}
				
				// Tapping outside the group switches the selection; if the new tile has no
				// matching neighbour, the state falls back to `free` with nothing selected.
				_iTotalSteps = _configGame._iDefNegIntVal;
				unSelectGameTiles();
				_alSelectedTiles.Clear();
				uncheckTiles();
				resetRoot();
				_scrTmpTile.setMeAsRoot();
				_bStartCheckingTiles = true;
				_iTotalCheckTiles = 0;
				if(!getAroundGameTiles(_scrTmpTile._iX, _scrTmpTile._iY,_configGame._iStartValue)){
					_eInputState = InputState.free;
					_bStartCheckingTiles = false;
					
				}else{
					_bStartCheckingTiles = false;
					
					selectGameTiles();
					
					
					_eInputState = InputState.select;
				}
				return true;
			}
			
			return false;
		}
		
		// return game 
		private GameTile getSelectedGameTile(Vector3 _v3InputPos) {
			GameObject _goTmpSelectedObject;
			
			
			// Casts a ray from the main camera through the screen point with a reach of 100 units;
			// only objects with colliders can be hit.
			Ray _rRay = Camera.main.ScreenPointToRay(_v3InputPos);
			RaycastHit _rRaycastHit;
			if(!Physics.Raycast(_rRay, out _rRaycastHit, 100.0f))
				return null;
			
			_goTmpSelectedObject = _rRaycastHit.collider.gameObject;
			
			if(_goTmpSelectedObject == null)
				return null;
			
			// The latch is set on any hit, even one on an object without a `GameTile`, for which
			// `GetComponent` returns null and the tap is ignored.
			_bControllsInput = true;
			return _goTmpSelectedObject.GetComponent<GameTile>();
		}
		
		// von aktiver GameTile start nach umgebung (X, Y) absuchen 
		private bool getAroundGameTiles(int _iX, int _iY, int _iOrder) {
			
			
			// Recursive flood fill over the four side neighbours with the same `_iType`. Each tile
			// reached gets an order number one above the tile it was reached from, and that tile
			// is stored as its parent.
			if(!isActiveGameTile(_iX, _iY)) 
				return false;
			
			
			// Stops early once every existing tile is flagged as checked, or when the check count
			// reaches the tile count.
			if(checkedAlltiles())
				return false;
			if(_iTotalTiles <= _iTotalCheckTiles)
				return false;
			
			// The check flag marks this tile as visited for `checkedAlltiles` and for the filter
			// in `checkAndAddGameTile`.
			_scrGameTiles[_iX, _iY].setCheck(true);
			
			// The start tile gets `_iOrder` as its number unless it is already listed with a
			// higher one, in which case `isTileOnList` lowers that number instead.
			if(!isTileOnList(_scrGameTiles[_iX, _iY], _iOrder)) {
				
				_scrGameTiles[_iX, _iY].setNumber(_iOrder, -1);
				if(!_alSelectedTiles.Contains(_scrGameTiles[_iX, _iY]))
					_alSelectedTiles.Add(_scrGameTiles[_iX, _iY]);
			}
			
			//Test right
			int _ix = _iX + _configGame._iDefIntVal;
			int _iy = _iY;
			// Neighbours are numbered from this tile's current order, read again before each
			// direction because a nested call may have lowered it.
			int _iTmpOrder = _scrGameTiles[_iX, _iY].getOrderNum();

			//if active GameTiles
			if(isPossibleGamePos(_ix,_iy))
			{
				checkAndAddGameTile(_ix, _iy, _scrGameTiles[_iX, _iY],_iTmpOrder);
			}
			
			//Test left
			_ix = _iX - _configGame._iDefIntVal;
			_iy = _iY;
			if(isPossibleGamePos(_ix,_iy))
			{
				_iTmpOrder = _scrGameTiles[_iX, _iY].getOrderNum();
				checkAndAddGameTile(_ix, _iy, _scrGameTiles[_iX, _iY], _iTmpOrder);
			}
			
			//Test up
			_ix = _iX;
			_iy = _iY - _configGame._iDefIntVal;
			if(isPossibleGamePos(_ix,_iy))
			{
				_iTmpOrder = _scrGameTiles[_iX, _iY].getOrderNum();
				checkAndAddGameTile(_ix, _iy, _scrGameTiles[_iX, _iY],_iTmpOrder);
			}
			//Test lower
			_ix = _iX;
			_iy = _iY + _configGame._iDefIntVal;
			if(isPossibleGamePos(_ix,_iy))
			{
				_iTmpOrder = _scrGameTiles[_iX, _iY].getOrderNum();
				checkAndAddGameTile(_ix, _iy, _scrGameTiles[_iX, _iY],_iTmpOrder);
			}
			
			
			// A lone tile is not a group: the list is emptied and false is returned. For example,
			// a tap on a tile with no same-type neighbour returns false with an empty list.
			if(_alSelectedTiles.Count == 1)
				_alSelectedTiles.Clear();
			return _alSelectedTiles.Count > 1;
		}
		
		/// <summary>
		/// Handles one neighbour: if it is active, of the same type and not already listed with a
		/// higher order, it gets order `_iOrder + _iDefIntVal`, points its parent at `_scrTile` and
		/// is searched in turn.
		/// </summary>
		private void checkAndAddGameTile(int _ix,int _iy, GameTile _scrTile,int _iOrder)
		{
			
			if(!isActiveGameTile(_ix, _iy)) {
						return;
				}	
			
			if(isTileOnList(_scrGameTiles[_ix, _iy], _iOrder)) {
				return;
			}
			if(_scrGameTiles[_ix, _iy]._iType == _scrTile._iType) {
				// `_iTotalSteps` tracks the highest order reached so far. For example, a straight
				// line of three same-type tiles numbered from order 0, with `_iDefIntVal` 1, ends
				// with 2 steps.
				if(_iTotalSteps < _iOrder+_configGame._iDefIntVal)
					_iTotalSteps = _iOrder+_configGame._iDefIntVal;
				
				_scrGameTiles[_ix, _iy].setNumber(_iOrder + _configGame._iDefIntVal,-1);
				_scrGameTiles[_ix, _iy].setParent(_scrTile._iX,_scrTile._iY);
				if(!_scrGameTiles[_ix, _iy].isChecked() && !_alSelectedTiles.Contains(_scrGameTiles[_ix, _iy]))
				{
					_alSelectedTiles.Add(_scrGameTiles[_ix, _iy]);
				}
				// Recursing with the parent's order still works, because the neighbour's own order
				// number is what its children are numbered from.
				getAroundGameTiles(_scrGameTiles[_ix, _iy]._iX, _scrGameTiles[_ix, _iy]._iY, _iOrder);
			}
		}
		
		private void addTile(GameTile _scrTile) {
			_alSelectedTiles.Add(_scrTile);
		}
		/// <summary>
		/// Highlights every tile in the chain and sets `_iTotalSteps` to the largest order among
		/// them, starting from the negative default.
		/// </summary>
		private void selectGameTiles() {
			_iTotalSteps = _configGame._iDefNegIntVal;
			for(int _ix=_configGame._iStartValue;_ix < _alSelectedTiles.Count;_ix++) {
				GameTile _scrTile = _alSelectedTiles[_ix] as GameTile;
				_scrTile.select();
				if(_iTotalSteps < _scrTile.getOrderNum())
					_iTotalSteps = _scrTile.getOrderNum();
				
			}
		}
		
		/// <summary>
		/// Removes the highlight and empties the list, so a call to `resetRoot` afterwards has no
		/// tiles to reach.
		/// </summary>
		private void unSelectGameTiles() {
			for(int _ix=_configGame._iStartValue;_ix < _alSelectedTiles.Count;_ix++)
				 (_alSelectedTiles[_ix] as GameTile).unselect();
			_alSelectedTiles.Clear();
		}
		
		/// <summary>
		/// Clears the root mark on every tile still in the selection.
		/// </summary>
		private void resetRoot() {
			for(int _ix=_configGame._iStartValue;_ix < _alSelectedTiles.Count;_ix++)
				 (_alSelectedTiles[_ix] as GameTile).disableMeAsRoot();
		}
		
		/// <summary>
		/// Applies a confirmed merge: check flags are cleared, the board is handed to the scene
		/// controller, then score, collector stats and move count are updated, and `_bEnableLump`
		/// hands control to `updateGame`.
		/// </summary>
		private void lumpGameTiles() {
		
			// die Kettenliste auf Logik reseten
			uncheckTiles();
			
			
			
			// The board is passed before any tile moves, so the scene controller receives the
			// state from before this merge.
			_gameController.SaveActualState(_scrGameTiles);
			
			
			GameTile _scrTile = _alSelectedTiles[0] as GameTile;
			// Score is type × chain length × 5. For example, 4 tiles of type 3 give 3 × 4 × 5 =
			// 60.
			_iTmpS =  _scrTile._iType * _alSelectedTiles.Count * 5;
		
			// Collector stats take a zero-based index, one less than the tile type.
			_gameController.updateCollectorsStats(_scrTile._iType -1, _alSelectedTiles.Count);
			_bEnableLump  =true;
			_gameController.incScore(_iTmpS);
			
			_gameController.incMoves (1);
		
		}
		
		/// <summary>
		/// Clears the visited flag on every tile so that the next search starts fresh.
		/// </summary>
		private void uncheckTiles() {
			for(int _idx=_configGame._iStartValue; _idx < _configLevel._iTOTAL_COLS; _idx++) {
				for(int _idy=_configGame._iStartValue; _idy < _configLevel._iTOTAL_ROWS; _idy++) {
					if(_scrGameTiles[_idx, _idy] != null)
						_scrGameTiles[_idx, _idy].setCheck(false);
				}
			}
		}
		
		/// <summary>
		/// True when every existing tile has its visited flag set; empty cells are skipped.
		/// </summary>
		private bool checkedAlltiles() {
			for(int _idx=_configGame._iStartValue; _idx < _configLevel._iTOTAL_COLS; _idx++) {
				for(int _idy=_configGame._iStartValue; _idy < _configLevel._iTOTAL_ROWS; _idy++) {
					if(_scrGameTiles[_idx, _idy] != null)
						if(!_scrGameTiles[_idx, _idy].isChecked())
							return false;
				}
			}
			return true;
		}
		
		
		// Plus messages
		public void playScoreAnimation(Vector3 _v3Pos,Color _cNewColor) {
			// Shows the stored score of the last merge at the given position and colour.
			_scrScoreController.playAnimation(_v3Pos,_cNewColor,_iTmpS);
		}
		
		/// <summary>
		/// Starts one move on every tile of the chain; `updateGame` calls this once per step.
		/// </summary>
		private void move() {
			for(int _ix=_configGame._iStartValue;_ix < _alSelectedTiles.Count;_ix++) {
				(_alSelectedTiles[_ix] as GameTile).startMove();
			}
		}
		
		/// <summary>
		/// Lets a tile take itself out of the current chain.
		/// </summary>
		public void removeTile(GameTile _scrTile) {
			_alSelectedTiles.Remove(_scrTile);
		}
		
		/// <summary>
		/// Raises `_iTotalSteps` to the largest order in the chain and returns it; unlike
		/// `selectGameTiles`, it keeps a larger earlier value.
		/// </summary>
		private int setSteps() {
			for(int _ix=_configGame._iStartValue;_ix < _alSelectedTiles.Count;_ix++) {
				GameTile _scrTile = _alSelectedTiles[_ix] as GameTile;
				if(_iTotalSteps < _scrTile.getOrderNum())
					_iTotalSteps = _scrTile.getOrderNum();
			}
			return _iTotalSteps;
		}
		
		/// <summary>
		/// True only when the tile is already listed with an order above `_iOrder`. In that case
		/// its number is lowered to `_iOrder + _iDefIntVal`, so a shorter path replaces a longer
		/// one. For example, a tile listed at 5 and reached again from order 2 becomes 3.
		/// </summary>
		public bool isTileOnList(GameTile _scrTile, int _iOrder) {
			for(int _idx=_configGame._iStartValue; _idx < _alSelectedTiles.Count; _idx++) {
				if(_alSelectedTiles[_idx].Equals(_scrTile) && (_alSelectedTiles[_idx] as GameTile).getOrderNum() > _iOrder) {
					(_alSelectedTiles[_idx] as GameTile).setNumber(_iOrder+_configGame._iDefIntVal,-1);
					return true;
				}
					
			}
			return false;
		}
		
		
		/// <summary>
		/// True if any selected tile whose order equals the current step still reports itself
		/// alive; `updateGame` waits on this before stepping.
		/// </summary>
		private bool isSomeTileAlive(int _iOrder) {
			for(int _ix=_configGame._iStartValue;_ix < _alSelectedTiles.Count;_ix++) {
				GameTile _scrTile = _alSelectedTiles[_ix] as GameTile;
				if(_scrTile.getOrderNum() == _iOrder) {
					if(_scrTile.isAlive())
						return true;
				}
			}
			return false;
		}
		
		// change  Matrix Position
		public void changeMatrix(int _iX1,int _iY1, int _iX2,int _iY2) {
			// used for move in GameObj
			GameObject _scrTmpGameObject = _goGameTiles[_iX1, _iY1];
			// Swaps two cells in both grids together so that object and script stay paired.
			_goGameTiles[_iX1, _iY1] = _goGameTiles[_iX2, _iY2];
			_goGameTiles[_iX2, _iY2] = _scrTmpGameObject;
			
			// used for move in GameScr
			GameTile _scrTmpGameScript = _scrGameTiles[_iX1, _iY1];
			_scrGameTiles[_iX1, _iY1] = _scrGameTiles[_iX2, _iY2];
			_scrGameTiles[_iX2, _iY2] = _scrTmpGameScript;
			
			// Each tile's stored coordinates are rewritten to match its new cell, which the search
			// and neighbour checks depend on.
			_scrGameTiles[_iX2, _iY2]._iX = _iX2;
			_scrGameTiles[_iX2, _iY2]._iY = _iY2;
			_scrGameTiles[_iX1, _iY1]._iX = _iX1;
			_scrGameTiles[_iX1, _iY1]._iY = _iY1;
		}
		
		/// <summary>
		/// Swaps the cells of two tiles given by reference; the coordinates are read before the
		/// swap and written back afterwards, so each tile ends up holding the coordinates of the
		/// cell it now occupies.
		/// </summary>
		public void changeMatrix(GameTile _scrNewTile, GameTile _scrOldTile) {
			
			int _iX 	= _scrNewTile._iX;
			int _iY 	= _scrNewTile._iY;
			int _iOldX 	= _scrOldTile._iX;
			int _iOldY 	= _scrOldTile._iY;
			
			
			GameObject _scrTmpGameObject = _goGameTiles[_iX, _iY];
			GameObject _scrTmpGameObject2 = _goGameTiles[_iOldX, _iOldY];
			// used for move in GameObj
			GameTile _scrTmpGameScript = _scrGameTiles[_iX, _iY];
			GameTile _scrTmpGameScript2 = _scrGameTiles[_iOldX, _iOldY];
			_goGameTiles[_iOldX, _iOldY] = _scrTmpGameObject;
			_goGameTiles[_iX, _iY] = _scrTmpGameObject2;
			
			
			// used for move in GameScr
			_scrGameTiles[_iX, _iY] = _scrTmpGameScript2;
			_scrGameTiles[_iOldX, _iOldY] = _scrTmpGameScript;
			
			
			_scrGameTiles[_iX, _iY]._iX = _iX;
			_scrGameTiles[_iX, _iY]._iY = _iY;
			_scrGameTiles[_iOldX, _iOldY]._iX = _iOldX;
			_scrGameTiles[_iOldX, _iOldY]._iY = _iOldY;
		}
		
		//
		// isActiveGameTile
		//
		public bool isActiveGameTile(int _iX, int _iY) {
			// Active means inside the grid, on a playable cell, with both grid entries present,
			// and with the tile reporting itself enabled.
			if(!isPossiblePosX(_iX))
				return false;
			
			if(!isPossiblePosY(_iY))
				return false;
			
			if(!isPossibleGamePos(_iX, _iY))
				return false;
			
			
			if(_goGameTiles[_iX,_iY] == null)
				return false;
			
			if(_scrGameTiles[_iX,_iY]== null)
				return false;
			
			if(!_scrGameTiles[_iX,_iY].isEnable())
				return false;
			
			return true;
		}
		
		/// <summary>
		/// Makes the same checks as `isActiveGameTile` and gives the same answer.
		/// </summary>
		public bool isActiveGameTileGameOver(int _iX, int _iY) {
			
			if(!isPossiblePosX(_iX))
				return false;
			
			if(!isPossiblePosY(_iY))
				return false;
			
			if(!isPossibleGamePos(_iX, _iY))
				return false;
			
			
			if(_goGameTiles[_iX,_iY] == null)
				return false;
			
			if(_scrGameTiles[_iX,_iY]== null)
				return false;
			
			if(!_scrGameTiles[_iX,_iY].isEnable())
				return false;
			
			return true;
		}
		
		/// <summary>
		/// A position is playable when it is inside the grid and its `_iWorld` value is exactly 0;
		/// bounds are checked first so the array is never indexed out of range.
		/// </summary>
		public bool isPossibleGamePos(int _iX, int _iY) {
			if(!isPossiblePosX(_iX))
				return false;
			
			if(!isPossiblePosY(_iY))
				return false;
			
			if(_iWorld[_iX,_iY] == 0)
				return true;
			
			return false;
		}
	
		//
		// use isPossiblePosX,isPossiblePosY for test crosstiles
		//
		public bool isPossiblePosX(int _iX) {
			// Valid columns run from 0 to `_iTOTAL_COLS - 1`.
			if(_iX < 0)
				return false;
			
			if(_iX > _configLevel._iTOTAL_COLS-1)
				return false;
			
			return true;
		}
		
		/// <summary>
		/// Valid rows run from 0 to `_iTOTAL_ROWS - 1`.
		/// </summary>
		public bool isPossiblePosY(int _iY) {
			if(_iY < 0)
				return false;
			
			if(_iY > _configLevel._iTOTAL_ROWS-1)
				return false;
			
			return true;
		}
		
		/// <summary>
		/// Returns the same answer as `isPossibleGamePos`.
		/// </summary>
		public bool isPossiblePosForV3(int _iX, int _iY) {
			if(!isPossiblePosX(_iX))
				return false;
			
			if(!isPossiblePosY(_iY))
				return false;
			
			if(!isPossibleGamePos(_iX,_iY))
				return false;
			
			
			return true;
		}
		
		
		
		/// <summary>
		/// Asks every existing tile to rotate itself; the grids are not rearranged.
		/// </summary>
		public void rotateTiles(){
			
			for(int _ix=_configGame._iStartValue; _ix < _configLevel._iTOTAL_COLS; _ix++) {
				for(int _iy=_configGame._iStartValue; _iy < _configLevel._iTOTAL_ROWS; _iy++) {
					if(_scrGameTiles[_ix,_iy]!=null)
						_scrGameTiles[_ix,_iy].rotateMe();
				}
			}
		}
		
		/// <summary>
		/// Hands rotation to the shuffle controller.
		/// </summary>
		public void TransforMe()
		{
			_scrShuffleController.rotateLeft90();
		}
		
		private void tranformMatrix(eRotation _eRotation)
		{
			// A snapshot of the grid is taken first, so cells are read from their old layout while
			// the live grid is overwritten.
			GameTile[,]	_scrTmpTile = new GameTile[_configLevel._iTOTAL_COLS,_configLevel._iTOTAL_ROWS];
			
			//copy
			for( int _ix=_configGame._iStartValue;_ix < _configLevel._iTOTAL_COLS; _ix++)
			{
				for(int _iy=_configGame._iStartValue; _iy < _configLevel._iTOTAL_ROWS; _iy++)
				{
					_scrTmpTile[_ix,_iy] = _scrGameTiles[_ix,_iy];
				}
			}
			
			
			switch(_eRotation)
			{
				case	eRotation._eLeft90:		// links rum
				
						int	_ix = 0;
						int _iy = 0;
				
						for( int _iTmpIdx=_configGame._iStartValue;_iTmpIdx < _configLevel._iTOTAL_COLS; _iTmpIdx++)
						{
							for(int _iTmpIdy=_configLevel._iTOTAL_ROWS-1; _iTmpIdy < _configGame._iStartValue; _iTmpIdy++)
							{
								_scrGameTiles[_ix,_iy] = _scrTmpTile[_iTmpIdx,_iTmpIdy];
								_scrGameTiles[_ix,_iy]._iX	= _scrTmpTile[_iTmpIdx,_iTmpIdy]._iX;
								_scrGameTiles[_ix,_iy]._iY	= _scrTmpTile[_iTmpIdx,_iTmpIdy]._iY;
								_scrGameTiles[_ix,_iy]._iType	= _scrTmpTile[_iTmpIdx,_iTmpIdy]._iType;

								_iy++;
							}
							_ix++;
						}
				
						break;
				case 	eRotation._eLeft180:	// 180
				case	eRotation._eLeft270:	// links 90
					
					break;
			}
	}
		
		
	/// <summary>
	/// Picks the type of a new tile. A level with a nonzero min and max uses `Random.Range(min,
	/// max)`, whose upper bound is exclusive. Otherwise a weighted list is built from the highest
	/// type seen so far.
	/// </summary>
	public int getTileType()
	{
		if(_configLevel._iRange_Min != 0 && _configLevel._iRange_Max != 0)
			return Random.Range(_configLevel._iRange_Min,_configLevel._iRange_Max);
		
		System.Collections.ArrayList _alTmpArray = new System.Collections.ArrayList();
		
		_alTmpArray.Clear();
		
		// Each call adds a value several times, and a uniform pick from the list then favours the
		// values with more copies. For example, at maximum 4 the list holds five 1s, five 2s and
		// two 3s, so a 3 comes up in 2 of 12 picks.
		if(_iMaxTileValue == 4){
			addPossibleTypes(5,1,_alTmpArray);
			addPossibleTypes(5,2,_alTmpArray);
			addPossibleTypes(2,3,_alTmpArray);
		}else
		if(_iMaxTileValue == 5){
			addPossibleTypes(5,1,_alTmpArray);
			addPossibleTypes(5,2,_alTmpArray);
			addPossibleTypes(4,3,_alTmpArray);
			addPossibleTypes(1,4,_alTmpArray);
		}else
		if(_iMaxTileValue == 6){
			addPossibleTypes(5,1,_alTmpArray);
			addPossibleTypes(5,2,_alTmpArray);
			addPossibleTypes(5,3,_alTmpArray);
			addPossibleTypes(2,4,_alTmpArray);
		}else
		if(_iMaxTileValue == 7){
			addPossibleTypes(3,1,_alTmpArray);
			addPossibleTypes(5,2,_alTmpArray);
			addPossibleTypes(5,3,_alTmpArray);
			addPossibleTypes(4,4,_alTmpArray);
			addPossibleTypes(1,5,_alTmpArray);
		}else
		if(_iMaxTileValue == 8){
			addPossibleTypes(3,1,_alTmpArray);
			addPossibleTypes(3,2,_alTmpArray);
			addPossibleTypes(4,3,_alTmpArray);
			addPossibleTypes(6,4,_alTmpArray);
			addPossibleTypes(2,5,_alTmpArray);
			addPossibleTypes(1,6,_alTmpArray);
		}else
		if(_iMaxTileValue == 9){
			addPossibleTypes(3,1,_alTmpArray);
			addPossibleTypes(3,2,_alTmpArray);
			addPossibleTypes(4,3,_alTmpArray);
			addPossibleTypes(6,4,_alTmpArray);
			addPossibleTypes(2,5,_alTmpArray);
			addPossibleTypes(1,6,_alTmpArray);
			addPossibleTypes(1,7,_alTmpArray);
		}else
		if(_iMaxTileValue == 10){
			addPossibleTypes(3,1,_alTmpArray);
			addPossibleTypes(3,2,_alTmpArray);
			addPossibleTypes(4,3,_alTmpArray);
			addPossibleTypes(6,4,_alTmpArray);
			addPossibleTypes(2,5,_alTmpArray);
			addPossibleTypes(1,6,_alTmpArray);
			addPossibleTypes(1,7,_alTmpArray);
			addPossibleTypes(1,8,_alTmpArray);
		}else
		if(_iMaxTileValue == 11){
			addPossibleTypes(3,1,_alTmpArray);
			addPossibleTypes(3,2,_alTmpArray);
			addPossibleTypes(4,3,_alTmpArray);
			addPossibleTypes(6,4,_alTmpArray);
			addPossibleTypes(2,5,_alTmpArray);
			addPossibleTypes(1,6,_alTmpArray);
			addPossibleTypes(1,7,_alTmpArray);
			addPossibleTypes(1,8,_alTmpArray);
			addPossibleTypes(1,9,_alTmpArray);
		}else
		if(_iMaxTileValue == 12){
			addPossibleTypes(3,1,_alTmpArray);
			addPossibleTypes(3,2,_alTmpArray);
			addPossibleTypes(4,3,_alTmpArray);
			addPossibleTypes(6,4,_alTmpArray);
			addPossibleTypes(2,5,_alTmpArray);
			addPossibleTypes(1,6,_alTmpArray);
			addPossibleTypes(1,7,_alTmpArray);
			addPossibleTypes(1,8,_alTmpArray);
			addPossibleTypes(1,9,_alTmpArray);
			addPossibleTypes(1,10,_alTmpArray);
		}else
			return Random.Range(_configLevel._iStart_Number,_iMaxTileValue);
		
		// For maxima from 4 to 12, the pick is a uniform index into the weighted list; for any
		// other maximum, the range fallback above is used instead.
		return (int)_alTmpArray[(Random.Range(0,_alTmpArray.Count))];
	}
	
	/// <summary>
	/// Adds `_iValue` once for each index from `_iStartValue` up to, but not including, `_iMax`.
	/// </summary>
	private void addPossibleTypes(int _iMax,int _iValue,System.Collections.ArrayList _list){	
		for(int _Idx=_configGame._iStartValue; _Idx <_iMax; _Idx++)
			_list.Add(_iValue);
		
	}
		
		/// <summary>
		/// Only raises the maximum; `resetVar` is the only place that lowers it back to 0.
		/// </summary>
		public void setMaxTileVale(int _iValue)
		{
			if(_iValue > _iMaxTileValue)
				_iMaxTileValue = _iValue;
		}
		
		public int getMaxTileValue()
		{
			return _iMaxTileValue;
		}
		
		/// <summary>
		/// Passes the scene controller's sound setting through to the tiles.
		/// </summary>
		public bool EnableSounds(){
			return _gameController.EnableSounds();
		}
		
		
		
		// set EnableInput to true or false for game activate and pause
		
		public void setEnableInput(bool _bInput){
			// `updateInput` ignores all input while this is false; `playWin` clears it and
			// `resetVar` sets it again.
			_bEnableInput = _bInput;
		}
		
		public bool isEnableInput(){
			return _bEnableInput;
		}
		
		public bool isEnableLump(){
			return _bEnableLump;
		}
		// 
		// Win Methos
		//
		
		public IEnumerator playWin(){
			// Coroutine played in two passes over the grid in column-major order, using a running
			// cell counter. The first pass lifts the tile in each even-numbered cell to z -8.5,
			// waits 0.075 s and drops it to z -2.
			setEnableInput(false);
			int _iTmpPos = 0;
			for(int _iIdx=0;_iIdx < _configLevel._iTOTAL_COLS;_iIdx++){
				for(int _iIdy=0;_iIdy < _configLevel._iTOTAL_ROWS;_iIdy++){
					// The first pass tests only that the cell is filled, without `isEnable`, and
					// the counter advances for every cell, empty or not.
					if(_goGameTiles[_iIdx,_iIdy] != null && _scrGameTiles[_iIdx,_iIdy] != null && _iTmpPos %2 == 0){
						_scrGameTiles[_iIdx,_iIdy].select();
						_scrGameTiles[_iIdx,_iIdy].PlayWin();						
						
						_scrGameTiles[_iIdx,_iIdy].transform.position = new Vector3(
							_scrGameTiles[_iIdx,_iIdy].transform.position.x,
							_scrGameTiles[_iIdx,_iIdy].transform.position.y ,
							-8.5f);
						
						
						// Each highlighted tile adds 0.075 s, so the first pass takes 0.075 s
						// times the number of tiles it handles.
						yield return new WaitForSeconds(0.075f);
						
						_scrGameTiles[_iIdx,_iIdy].transform.position = new Vector3(
							_scrGameTiles[_iIdx,_iIdy].transform.position.x,
							_scrGameTiles[_iIdx,_iIdy].transform.position.y ,
							-2f);
						
					}
					
					_iTmpPos++;
				}
			}
				
			// The second pass handles enabled tiles in odd-numbered cells, moves them to z -8.7
			// and leaves them there.
			_iTmpPos = 0;
			for(int _iIdx=0;_iIdx < _configLevel._iTOTAL_COLS;_iIdx++){
				for(int _iIdy=0;_iIdy < _configLevel._iTOTAL_ROWS;_iIdy++){
					if(_goGameTiles[_iIdx,_iIdy] != null && _scrGameTiles[_iIdx,_iIdy] != null && _scrGameTiles[_iIdx,_iIdy].isEnable() && _iTmpPos %2 != 0){
						_scrGameTiles[_iIdx,_iIdy].select();
						_scrGameTiles[_iIdx,_iIdy].PlayWin();
						
						_scrGameTiles[_iIdx,_iIdy].transform.position = new Vector3(
							_scrGameTiles[_iIdx,_iIdy].transform.position.x,
							_scrGameTiles[_iIdx,_iIdy].transform.position.y ,
							-8.7f);
					
						
						yield return new WaitForSeconds(0.075f);
					}
					
					_iTmpPos++;
				}
			}
			
		}
		
		/// <summary>
		/// Sums a third of each enabled tile's own win delay. For example, 10 tiles reporting 0.3
		/// give 10 × 0.1 = 1.0.
		/// </summary>
		public float getWinDelay() {
			float _fTmpDelay =  0.0f;
			for(int _iIdx=0;_iIdx < _configLevel._iTOTAL_COLS;_iIdx++){
				for(int _iIdy=0;_iIdy < _configLevel._iTOTAL_ROWS;_iIdy++){
					if(_goGameTiles[_iIdx,_iIdy] != null && _scrGameTiles[_iIdx,_iIdy] != null && _scrGameTiles[_iIdx,_iIdy].isEnable()){
						_fTmpDelay +=  _scrGameTiles[_iIdx,_iIdy].WinDelay()/3.0f;
					}
				}
			}
			return _fTmpDelay;
		}
		
		//
		// Prove tileIsAnimated
		//
		private bool tileIsAnimated(){
			for(int _iIdx=0;_iIdx < _configLevel._iTOTAL_COLS;_iIdx++){
				for(int _iIdy=0;_iIdy < _configLevel._iTOTAL_ROWS;_iIdy++){
					if(_goGameTiles[_iIdx,_iIdy] != null && _scrGameTiles[_iIdx,_iIdy] != null && _scrGameTiles[_iIdx,_iIdy].IsAnimated())
						return true;
	
				}
			}
			return false;
		}
		// 
		// Permission : 
		//
		public bool isGameWait() {
			// Idle board: nothing is moving or waiting, no merge is running and no steps are
			// pending.
			return (_iTotalMovingGameTiles == 0 &&
					_iTotalWaitingGameTiles == 0 &&
					
					!_bEnableLump &&
					!(_iTotalSteps > 0));
		}
		
		/// <summary>
		/// Looser than `isGameWait`, since it ignores leftover steps; `updateInput` requires this
		/// before it accepts a tap.
		/// </summary>
		public bool inputPauseWait() {
			return (_iTotalMovingGameTiles == 0 &&
					_iTotalWaitingGameTiles == 0 &&
					!_bEnableLump);
		}
		
		/// <summary>
		/// Paired counter kept with `removeMovingGameTile`; `updateGame` and the input checks wait
		/// while it is above 0.
		/// </summary>
		public void addMovingGameTile() {
			_iTotalMovingGameTiles++;
		}
		
		public void removeMovingGameTile() {
			_iTotalMovingGameTiles--;
		}
		
		
		/// <summary>
		/// Sets a flag on the scene controller, which is where the game-over check itself runs.
		/// </summary>
		public void EnableGameOverCheck() {
			_gameController._bCheckGameOver = true;
		
		}
		
		public void addRespawnGameTile() {
		}
		
		public void removeRespawnGameTile() {
		}
		
		
		// get's
		public int getActualStep() {
			// Current chain step, or the negative default when no chain is playing.
			return _iTotalSteps;
		}
		
		public GameObject[,] getGameTileGameObj() {
			return _goGameTiles;
		}
		
		/// <summary>
		/// Returns the live grid arrays themselves, so callers that change cells change this board.
		/// </summary>
		public GameTile[,] getGameTiles() {
			return _scrGameTiles;
		}
		
		public GameConfig getGameConfig() {
			return _configGame;
		}
		
		public LevelConfig getLevelConfig() {
			return _configLevel;
		}
		
		/// <summary>
		/// True once any tap has hit a tile since the last reset.
		/// </summary>
		public bool GetFirstInput() {
			return _bFirstInput;
		}
		
}
