/*
 * Drives one board tile that Game creates once and then places, slides, drops and reuses. Game
 * calls create to cache components, then activate to put a tile of some type on a cell, and Update
 * advances it each frame. A frame can run the idle sprite loop, a respawn slide, a rotation snap,
 * a fall into the nearest free slot below, or a slide toward a parent tile when the game's current
 * step equals this tile's order number. Tiles share the Game's matrix and its moving, waiting and
 * respawn counters, and they report changes through changeMatrix,
 * addMovingGameTile/removeMovingGameTile and removeTile. A tile that finishes its slide is hidden,
 * and respawn later reuses it on a free cell with a new type.
 */
using UnityEngine;


/// <summary>
/// Child objects of a tile that initComponents looks up once for their sprites, renderers, label
/// and shock-wave particles, so each must be assigned in the inspector.
/// </summary>
[System.Serializable]
public class GameObjects
{
	public GameObject _goCharacter;
	public GameObject _goBackground;
	public GameObject _goShadow;
	public GameObject _goLabel;
	public GameObject _goSelection;
	public GameObject _goParticleShockWave;
	
}


/// <summary>
/// Clips played through playAnimation, which sets the clip on the tile's Animation and plays it.
/// </summary>
[System.Serializable]
public class AnimationTile
{
	public AnimationClip _aTileScaleUp;
	public AnimationClip _aTileScaleDown;
	public AnimationClip _aTileShow;
	public AnimationClip _aTilePulse;
	public AnimationClip _alTileRotateRight90;
	public AnimationClip _alTileWin;
	public AnimationClip _alTileTutorial;
}

/// <summary>
/// Per-tile sound banks: _acSelect and _acLevelUp are indexed by type minus one, so they need an
/// entry for each type a tile can reach, while _acConnect is picked at random.
/// </summary>
[System.Serializable]
public class AudioClips
{
	public AudioClip[] _acLevelUp;
	public AudioClip[] _acSelect;
	public AudioClip[] _acUnelect;
	public AudioClip[] _acConnect;
}

public class GameTile : MonoBehaviour 
{
	
	/// <summary>
	/// Only _eRespawn gates behaviour here, in updateRespawn and startRespawn; _eFall is set when a
	/// fall starts and _eWait when a respawn slide ends.
	/// </summary>
	private State 		_eActualState;
	/// <summary>
	/// Animation on the label object, played by rise.
	/// </summary>
	private Animation 	_animation;
	private Animation 	_animationWarNum;
	public 	GameObjects	_gameObjects;
	
	public AnimationTile _animClips;
	public AudioClips	 _audioClips;
	
	/// <summary>
	/// Base slide speed in world units per second; moves, falls and rotations scale it by 1.25
	/// (123.125), respawns by 1.5 (147.75).
	/// </summary>
	private float 	_fSpeed = 98.5f;
	
	/// <summary>
	/// Order number in the current chain; 999 means unassigned, and setNumber only ever lowers it,
	/// so any real step number replaces it.
	/// </summary>
	private int 	_iOrder = 999;
	
	private bool 	_bUpdateSelectSwquence;
	private bool 	_bUpdateUnSelectSwquence;
	private bool	_bIsEnable;
	private bool	_bIsMoving;
	private bool	_bLocalFallChecker;
	/// <summary>
	/// Set by setMeAsRoot; when this tile's step comes, startMove makes it rise in type instead of
	/// sliding.
	/// </summary>
	private bool 	_bImRoot;
	
	private bool	_bRespawn;
	
	public 	int 	_iX;
	public 	int		_iY;
	public 	int		_iType;
	public 	int 	_iBonus;
	/// <summary>
	/// Cell this tile slides toward when its step comes; 999 means no parent yet (setParent tests
	/// for values above 998).
	/// </summary>
	public	int		_iParentX;
	public 	int		_iParentY;
	
	private int 	_iNewPosX;
	private int		_iNewPosY;

	private float	_fAlpha;
	private float	_fAlphaMove;
	/// <summary>
	/// Accumulated fade step that updateSelect adds to _fAlpha and updateUnSelect subtracts from
	/// it.
	/// </summary>
	private float	_fDiff;
	private float 	_fDiffMove;
	
	private float	_fJourneyLength;
	private float	_fStartTime;
	
	private bool 	_bEnableFrameAnimation;
	/// <summary>
	/// Frame sequence for the idle character loop: each value is the frame suffix of the sprite
	/// name, and repeated values hold a frame for several updates because updateAnimation only
	/// calls SetSprite when the value changes.
	/// </summary>
	private int[]	_iFrameAnimation = new int[]{0,0,0,1,1,1,2,2,2,3,3,3,4,4,4,5,5,6,6,6,7,7,7,8,8,8,9,9,9,10,10,10,11,11,11,12,12,12,13,13,13,14,14,14,15,15,15};
	private int 	_iActualFrame;
	
	/// <summary>
	/// Indexed by type minus one in activate, reset and rise, so it needs an entry for each tile
	/// type.
	/// </summary>
	public Color[] 		_cOutlineColors;
	/// <summary>
	/// Indexed by the label number minus one in setGameTileNumber.
	/// </summary>
	public Color[] 		_cFntColor;
	private Color 		_cMyOutlineColor;
	private Color 		_cCharDefaultColor;
	private Color 		_cCharNewColor;
	private Color 		_cBgDefaultColor;
	private Color 		_cBgNewColor;
	private Color 		_cOutlineDefaultColor;
	private Color 		_cOutlineNewColor;
	private Color 		_cFntDefaultColor;
	private Color 		_cFntNewColor;
	
	
	private Game		_game;
	private tk2dSprite 	_tk2dSpriteBg;
	private tk2dSprite 	_tk2dSpriteCharacter;
	private tk2dSprite	_tk2dSpriteShadow;
	private tk2dSprite	_tk2dSpriteOutline;
	
	
	private EasyFontTextMesh _fntNumber;
	
	private Vector3 	_v3StartPosition;
	private Vector3		_v3EndPosition;
	private Vector3		_v3ActivatePosition;
	
	
	private AudioSource	_audioSource;
	private BoxCollider _collider;
	private MeshRenderer _rendererBg;
	private MeshRenderer _rendererChar;
	private MeshRenderer _rendererShadow;
	private MeshRenderer _rendererOutline;
	private MeshRenderer _rendererFnt;
	
	private ParticleSystem _spShockWave;
	private ParticleController _psController;
	
	
	private enum State
	{
		_eWait,
		_eSelect,
		_eFall,
		_eMove,
		_eRespawn,
		_eRotate
	}
	
	
	void Start()
	{
	}	
	
	/// <summary>
	/// Order matters here. A running respawn slide returns early, so nothing else runs that frame.
	/// An active fall also returns before a new fall or merge move can start. The select and
	/// unselect fades run last. Disabled tiles only try to respawn; when the level forbids new
	/// tiles, the game's waiting count is zeroed instead.
	/// </summary>
	void Update()
	{
		if(isEnable())
		{
			updateAnimation();
			
			if(updateRespawn()){
				return;
			}

			if(_bEnableRotate){
				updateRotateMove();
			}
			
			if(_bLocalFallChecker){
				updateFallGameTile();
			}
			
			// Checked again because updateFallGameTile clears the flag on landing, which lets the
			// rest of this frame go on.
			if(_bLocalFallChecker){
				return;
			}
			
			if(fallDownIsEnable()){
				return;
			}
			
			updateTileBehavior();
			
			updateSelect();
			updateUnSelect();
		
		}	
		
		if(!isEnable()){
			
			if(!_game.getLevelConfig()._bDisableCreateNew){
				if(_bRespawn){
					respawn();
				}
			}else{
				_game._iTotalWaitingGameTiles = 0;
			}
		}
	}
		
	private bool _bEnableRotate;
	/// <summary>
	/// Advances a slide already under way, then, while the game's isEnableLump phase is on, asks
	/// startMove to begin one; startMove decides whether this tile's step has come.
	/// </summary>
	private void  updateTileBehavior()
	{	
		if(isEnable())
		{
			updateMove();
		}
		
		if(_game.isEnableLump())
		{	if(_bIsMoving){
				return;
			}	
				startMove();
		}
	}
	
	private float _fDiffShow;
	
	
	
	
	
	/// <summary>
	/// Steps one entry of _iFrameAnimation per Update and wraps to 0 at the last index with a
	/// redraw; e.g. type 3 at entry value 5 shows sprite animation_2_5.
	/// </summary>
	private void updateAnimation()
	{
		if(!_bEnableFrameAnimation){
			return;
		}
		
		if(_iActualFrame < _iFrameAnimation.Length - 1)
		{	if(_iActualFrame - 1 >= 0)
			{	if(_iFrameAnimation[_iActualFrame] != _iFrameAnimation[_iActualFrame-1])
				{
					_tk2dSpriteCharacter.SetSprite("animation_" + (_iType - 1) + "_" +_iFrameAnimation[_iActualFrame]);	
				}				
			}else{					
					// Index 0 always redraws because there is no previous entry to compare with.
					_tk2dSpriteCharacter.SetSprite("animation_" + (_iType - 1) +"_"+_iFrameAnimation[_iActualFrame]);
				 }
	
			_iActualFrame++;
		}else{
				_iActualFrame = 0;
				_tk2dSpriteCharacter.SetSprite("animation_" + (_iType - 1) + "_" + _iFrameAnimation[_iActualFrame]);	
			 }
	}
	
	private void updateHintEffect(){}
	private void updateSelectEffect(){}
	
	
	/// <summary>
	/// Must run once before activate: stores the controller and caches every component the other
	/// methods use, and initialises the ParticleController with the game.
	/// </summary>
	public void create(Game _gameController)
	{
		
		_game = _gameController;
		initComponents();
		
	}
	
	
	private void initComponents()
	{		
		_animation 			= GetComponent<Animation>();
		_animationWarNum	= _gameObjects._goLabel.GetComponent<Animation>();
		_tk2dSpriteBg 		= _gameObjects._goBackground.GetComponent<tk2dSprite>();
		_tk2dSpriteCharacter = _gameObjects._goCharacter.GetComponent<tk2dSprite>();
		_tk2dSpriteShadow	= _gameObjects._goShadow.GetComponent<tk2dSprite>();
		_tk2dSpriteOutline	= _gameObjects._goSelection.GetComponent<tk2dSprite>();
		_fntNumber			= _gameObjects._goLabel.GetComponent<EasyFontTextMesh>();
		
		_cBgDefaultColor 	= _cBgNewColor	= _tk2dSpriteBg.color;
		_cCharDefaultColor 	= _cCharNewColor 	= _tk2dSpriteCharacter.color;
		_cOutlineDefaultColor = _cOutlineNewColor = _tk2dSpriteOutline.color;
		_cFntDefaultColor	= _cFntNewColor = _fntNumber.FontColorTop;
		
		_rendererBg			= _gameObjects._goBackground.GetComponent<MeshRenderer>();
		_rendererChar		= _gameObjects._goCharacter.GetComponent<MeshRenderer>	();
		_rendererOutline	= _gameObjects._goSelection.GetComponent<MeshRenderer>	();
		_rendererShadow		= _gameObjects._goShadow.GetComponent<MeshRenderer>		();
		_rendererFnt		= _gameObjects._goLabel.GetComponent<MeshRenderer>		();
		
		_collider			= GetComponent<BoxCollider>();
		
		
		_audioSource			= GetComponent<AudioSource>();
		_spShockWave		= _gameObjects._goParticleShockWave.GetComponent<ParticleSystem>();
		 _psController		= GetComponent<ParticleController>();
		 _psController.init (_game);
		
	}

	/// <summary>
	/// Places the tile on a cell with a type and turns it on. The start frame is random so the
	/// tiles' idle loops are out of step; Random.Range with ints excludes the maximum, so the frame
	/// lands between 0 and Length minus 2. Parent and root are cleared, and the type picks the
	/// outline colour, background, character sprite and label. The final setEnable(true) also bumps
	/// the game's respawn counter.
	/// </summary>
	public void activate(int _ix, int _iy, int _itype, int _ibonus = -1)
	{	
		_iX = _ix;
		_iY	= _iy;
		_iType = _itype;
		_iBonus = _ibonus;
		
		if(!_bEnableFrameAnimation){
			_bEnableFrameAnimation = true;
		}
		_iActualFrame = Random.Range(0,_iFrameAnimation.Length-1);
		
		_iParentX = 999;
		_iParentY = 999;
		
		_bImRoot = false;
		
		_bIsEnable 			= true;
		_cMyOutlineColor 	= _cOutlineColors[_itype - 1];
		_fAlphaMove 		= _game.getGameConfig()._iDefIntVal;
		
		setSprite(_tk2dSpriteBg, _game.getGameConfig()._sGameObjBackground, _itype);
		setCharSprite(_tk2dSpriteCharacter, _game.getGameConfig()._sGameObjCharacters, _itype);
		
		
		setEnable(true);
		
	}
	
	
	public void BackStepReload()
	{
		unselect();
	}
	
	
	/// <summary>
	/// Returns the tile to its rest look on its current cell without changing its type: default
	/// colours, order 999, no fades running, and the position from the level's scaled grid vector.
	/// </summary>
	public void reset()
	{
		
		
		_cMyOutlineColor 		= _cOutlineColors[_iType - 1];
		_fAlphaMove				= _game.getGameConfig()._iDefIntVal;
		
		_tk2dSpriteBg.color		= _cBgDefaultColor;
		_tk2dSpriteCharacter.color = _cCharDefaultColor;
		_tk2dSpriteOutline.color = _cOutlineDefaultColor;
		
		_iOrder 				= 999;
		
		_bUpdateSelectSwquence 	= false;
		_bUpdateUnSelectSwquence 	= false;
		
		_fAlpha 				= _game.getGameConfig()._iDefIntVal;

		
		transform.position = _game.getLevelConfig().getScaledVector(_iX,_iY);
		
		Color clr = _tk2dSpriteOutline.color;
		// A MoveTowards step of 0 returns its first argument, so the outline alpha becomes the
		// config's _iStartValue.
		clr.a = Mathf.MoveTowards(_game.getGameConfig()._iStartValue,_game.getGameConfig()._iDefIntVal,0);
		_tk2dSpriteOutline.color = clr;
		
	}
	

	
	
	
	/// <summary>
	/// A disabled tile tries to reclaim a free cell only between steps, when the actual step is 0
	/// or less.
	/// </summary>
	private void respawn()
	{
		if(_game.getActualStep() > 0){
			return;
			}
		
		if(prepareNewPositionWithoutWrap())
		{
				startRespawn();
		}
	}
	
	/// <summary>
	/// Finds a free cell for this disabled tile and brings it back there, returning true when a
	/// cell was taken. The first pass looks along row _iTOTAL_ROWS-1 for a cell whose tile is
	/// disabled. The second pass walks each column from row _iTOTAL_ROWS-2 toward 0. It uses cell
	/// (x, y) only while the cell at y+1 is not a playable position, and it leaves the column at
	/// the first playable y+1 or the first enabled tile.
	/// </summary>
	public bool prepareNewPositionWithoutWrap()
	{
		// hladam od najspodnejsieho 
		int iCheckedY = _game.getLevelConfig()._iTOTAL_ROWS - 1;
		for(int _iIdX = _game.getGameConfig()._iStartValue; _iIdX < _game.getLevelConfig()._iTOTAL_COLS; _iIdX++)
		{
			if(_game.getGameTiles()[_iIdX, iCheckedY] == null){
				continue;
				}
			if(_game.getGameTiles()[_iIdX, iCheckedY].isEnable()){
					continue;
				}
				
			
				_iType = _game.getTileType();
				
				// Unlike the other checks, this ends the whole search with false rather than
				// trying the next column.
				if(!_game.isPossiblePosForV3(_iIdX, iCheckedY)){
						return false;
				}
				
				// Passes the old and new cells to the game's matrix update; activate below then
				// stores the new cell in _iX/_iY.
				_game.changeMatrix(_iX, _iY, _iIdX, iCheckedY);
				
				// The slide starts one row past the grid, at row index _iTOTAL_ROWS in the same
				// column, and ends on the chosen cell.
				_v3StartPosition 	= _game.getLevelConfig().getScaledActivateVector(_iIdX,_game.getLevelConfig()._iTOTAL_ROWS);					
				transform.position 	= _v3StartPosition;
					
				_v3EndPosition 		= _game.getLevelConfig().getScaledVector(_iIdX,iCheckedY);
				_fJourneyLength 	= Vector3.Distance(_v3StartPosition, _v3EndPosition);					
				_fStartTime 		= Time.time;					
			
					_tk2dSpriteBg.color = _cBgDefaultColor;
					_tk2dSpriteCharacter.color = _cCharDefaultColor;
					_tk2dSpriteOutline.color = _cOutlineDefaultColor;
			
					_iOrder 				= 999;
			
					_bUpdateSelectSwquence 	= false;
					_bUpdateUnSelectSwquence 	= false;
			
					_fAlpha 				= _game.getGameConfig()._iDefIntVal;
					_fDiff 					= _game.getGameConfig()._iStartValue;
			
					_cMyOutlineColor.a = Mathf.MoveTowards(_game.getGameConfig()._iStartValue,_game.getGameConfig()._iDefIntVal,0);
					_tk2dSpriteOutline.color = _cMyOutlineColor;
				
								
				// Re-activates with the new type; the respawn state set next makes updateRespawn
				// slide and fade the tile in.
				activate(_iIdX,iCheckedY, _iType, _iBonus);
				_eActualState 		= State._eRespawn;						
				_game._iTotalWaitingGameTiles--;	
				
				
				// Alpha starts at the config's start value, because MoveTowards with step 0
				// returns it, and updateRespawn raises it frame by frame.
				_cBgNewColor.a 		= Mathf.MoveTowards(_game.getGameConfig()._iStartValue,_game.getGameConfig()._iDefIntVal,0);
				_cOutlineNewColor.a = Mathf.MoveTowards(_game.getGameConfig()._iStartValue,_game.getGameConfig()._iDefIntVal,0);
				_tk2dSpriteBg.color = _cBgNewColor;
				_tk2dSpriteCharacter.color = _cBgNewColor;
				
				_game.removeRespawnGameTile();
				setEnable(true);
				playAnimation(_animClips._aTileShow);
				
				return true;			
			
		}
		
		
		
		// hladam odvrchu ak je este volne miesto
		iCheckedY = _game.getLevelConfig()._iTOTAL_ROWS - 1;
		for(int _iIdX = _game.getGameConfig()._iStartValue; _iIdX < _game.getLevelConfig()._iTOTAL_COLS; _iIdX++)
		{	for(int _iIdY = _game.getLevelConfig()._iTOTAL_ROWS-2 ; _iIdY >= 0;  _iIdY--)
			{
				// Skips rows whose next index is outside the grid.
				if(!_game.isPossiblePosY(_iIdY+1)){continue;}
				if(_game.isPossibleGamePos(_iIdX,_iIdY+1)){
					break;
				}else{
					if(_game.isPossibleGamePos(_iIdX,_iIdY+1)){
						if(_game.getGameTiles()[_iIdX,_iIdY+1] != null){
							if(_game.getGameTiles()[_iIdX,_iIdY+1].isEnable()){break;}
						}
					}else{
				
					if(_game.getGameTiles()[_iIdX,_iIdY] == null){continue;}
					if(_game.getGameTiles()[_iIdX,_iIdY].isEnable()){	break;}
			
					
					_iType = _game.getTileType();
					
					_game.changeMatrix(_iX, _iY, _iIdX, _iIdY);
					
					_v3StartPosition 	= _game.getLevelConfig().getScaledActivateVector(_iIdX,_game.getLevelConfig()._iTOTAL_ROWS);					
					transform.position 	= _v3StartPosition;
						
					_v3EndPosition 		= _game.getLevelConfig().getScaledVector(_iIdX,_iIdY);
					_fJourneyLength 	= Vector3.Distance(_v3StartPosition, _v3EndPosition);					
					_fStartTime 		= Time.time;					
				
						_tk2dSpriteBg.color = _cBgDefaultColor;
						_tk2dSpriteCharacter.color = _cCharDefaultColor;
						_tk2dSpriteOutline.color = _cOutlineDefaultColor;
				
						_iOrder 				= 999;
				
						_bUpdateSelectSwquence 	= false;
						_bUpdateUnSelectSwquence 	= false;
				
						_fAlpha 				= _game.getGameConfig()._iDefIntVal;
						_fDiff 					= _game.getGameConfig()._iStartValue;
				
						_cMyOutlineColor.a = Mathf.MoveTowards(_game.getGameConfig()._iStartValue,_game.getGameConfig()._iDefIntVal,0);
						_tk2dSpriteOutline.color = _cMyOutlineColor;
					
									
					activate(_iIdX,_iIdY, _iType, _iBonus);
					_eActualState 		= State._eRespawn;						
					_game._iTotalWaitingGameTiles--;	
					
					
					_cBgNewColor.a 		= Mathf.MoveTowards(_game.getGameConfig()._iStartValue,_game.getGameConfig()._iDefIntVal,0);
					_cOutlineNewColor.a = Mathf.MoveTowards(_game.getGameConfig()._iStartValue,_game.getGameConfig()._iDefIntVal,0);
					_tk2dSpriteBg.color = _cBgNewColor;
					_tk2dSpriteCharacter.color = _cBgNewColor;
					
						setEnable(true);
					playAnimation(_animClips._aTileShow);					
					
					return true;
					}
				}
			}
		}
		return false;
	}
	

	
	
	
	/// <summary>
	/// Returns at once unless the tile is in the respawn state; updateRespawn runs the slide
	/// itself.
	/// </summary>
	private void startRespawn()
	{
		if(_eActualState != State._eRespawn){
			return;
		}
	
	}
	
	/// <summary>
	/// Starts the outline fade-in from _iStartValue and sets z to -3 (unselect puts it back to -1).
	/// A scale above 1 left by an earlier animation is reset before the scale-up clip plays.
	/// </summary>
	public void select()
	{
		_bUpdateSelectSwquence 	= true;
		_fAlpha 				= _game.getGameConfig()._iStartValue;
		_fAlphaMove				= _game.getGameConfig()._iDefIntVal;
		_fDiff 					= _game.getGameConfig()._iStartValue;
		_fDiffMove 				= _game.getGameConfig()._iStartValue;
	
		transform.position = new Vector3(transform.position.x ,transform.position.y, -3f);
		
		if(transform.localScale.x > 1)
		{	transform.localScale = Vector3.one;
		}
		playAnimation(_animClips._aTileScaleUp);
	}
	
	/// <summary>
	/// Starts the outline fade-out from _iDefIntVal and clears the chain data: order and parent go
	/// back to 999 and the root flag is turned off, so the tile needs renumbering before it takes
	/// part in a step again.
	/// </summary>
	public void unselect()
	{
		_bUpdateUnSelectSwquence= true;
		_fAlpha 				= _game.getGameConfig()._iDefIntVal;
		_fDiff 					= _game.getGameConfig()._iStartValue;
		
		_iOrder					= 999;
		_iParentX 				= 999;
		_iParentY				= 999;
		
		_bImRoot 				= false;
	
		transform.position = new Vector3(transform.position.x ,transform.position.y, -1f);
		playAnimation(_animClips._aTileScaleDown);
	}
	
	
	
	/// <summary>
	/// Begins this tile's part of a step, once the game's current step equals its order number. A
	/// root tile rises in place. Any other enabled tile with a valid parent cell registers as
	/// moving, slides from where it is to the parent's position and plays a random connect sound.
	/// </summary>
	public void startMove()
	{
		
		if(_bIsMoving){	return;}
		if(_game.getActualStep() != getOrderNum()){
			return;
		}
		
		if(_bImRoot){
			rise();
			return;
		}
		
		
		if(!_bIsEnable){return;}
		
		if(!_game.isPossiblePosForV3(_iParentX, _iParentY))
		{
			return;
		}
		
		_game.addMovingGameTile();
		
		_v3StartPosition 	= transform.position;
		
		_v3EndPosition 		= _game.getLevelConfig().getScaledVector(_iParentX,_iParentY);
		
		_fJourneyLength 	= Vector3.Distance(_v3StartPosition, _v3EndPosition);
		
		_fStartTime 		= Time.time;
		
		_bIsMoving 			= true;
		
		playAnimation(_animClips._aTileScaleDown);
		playAudio(_audioClips._acConnect[Random.Range(0,_audioClips._acConnect.Length)], 0.5f);
	}
	
	/// <summary>
	/// Interpolates toward the parent with fraction = elapsed × 123.125 / distance, so a 2-unit gap
	/// completes in about 0.016 s. The background, character and outline fade as _fDiffMove grows
	/// by 0.125 each frame.
	/// </summary>
	private void updateMove()
	{
		if(!_bIsMoving)	{return;}
		
		float _fTimeValue = (Time.time - _fStartTime) * (_fSpeed + (_fSpeed/4));
		float _fFracJourney = _fTimeValue / _fJourneyLength;
		
		transform.position = Vector3.Lerp(_v3StartPosition, _v3EndPosition,  _fFracJourney);
					
		_fDiffMove += 0.125f;
		
		_cBgNewColor.a 		= Mathf.MoveTowards(_game.getGameConfig()._iStartValue,_game.getGameConfig()._iDefIntVal,_fAlphaMove - _fDiffMove);
		_cOutlineNewColor.a = Mathf.MoveTowards(_game.getGameConfig()._iStartValue,_game.getGameConfig()._iDefIntVal,_fAlphaMove - _fDiffMove );
		_tk2dSpriteBg.color = _cBgNewColor;
		_tk2dSpriteCharacter.color = _cBgNewColor;
		_tk2dSpriteOutline.color = 	_cOutlineNewColor;
		
		// On arrival the tile leaves the board. It is counted as waiting, removed from the moving
		// count and from the game, unselected, hidden and flagged so that Update can respawn it
		// later.
		if(_fFracJourney > _game.getGameConfig()._iDefIntVal)
		{										
			_game._iTotalWaitingGameTiles++;
			_bIsMoving = false;
			_game.removeMovingGameTile();
			_game.removeTile(this);
			unselect();
			setEnable(false);
			// Nothing in this class clears _bRespawn again, so from here on each Update while
			// disabled can reach respawn.
			_bRespawn = true;
			_fDiffShow = 0;
		}		
	}
	
	/// <summary>
	/// Completes a rotation in one frame: snaps to the target position, moves the tile in the
	/// game's matrix to _iNewPosX/_iNewPosY and releases the moving count that startRotate or
	/// startRotate2 took.
	/// </summary>
	private void updateRotateMove()
	{
		float _fTimeValue = (Time.time - _fStartTime) * (_fSpeed + (_fSpeed/4));
		float _fFracJourney = _fTimeValue / _fJourneyLength;
		
		transform.position = _v3EndPosition;
		
		_game.changeMatrix(_iX,_iY,_iNewPosX,_iNewPosY);
		
		_bIsMoving = false;
		_game.removeMovingGameTile();
		_bEnableRotate = false;
	}
	
	/// <summary>
	/// Vector3.Lerp clamps its fraction to 1, so frames after arrival leave the tile exactly on the
	/// target. The flag and the moving count are released once the fraction passes _iDefIntVal.
	/// </summary>
	private void updateFallGameTile()
	{
		float _fTimeValue = (Time.time - _fStartTime) * (_fSpeed + (_fSpeed/4));
		float _fFracJourney = _fTimeValue / _fJourneyLength;
		
		transform.position = Vector3.Lerp(_v3StartPosition, _v3EndPosition,  _fFracJourney);
		
		if(_fFracJourney > _game.getGameConfig()._iDefIntVal)
		{		
			_game.removeMovingGameTile();
			_bLocalFallChecker = false;
		}
	}
	
	/// <summary>
	/// Returns true while a respawn slide runs, so Update skips everything else that frame. The
	/// slide moves at 1.5 times base speed and raises alpha by 0.125 per frame. After the slide,
	/// alpha is set one full unit toward _iDefIntVal and the state returns to _eWait, which ends
	/// the early returns.
	/// </summary>
	private bool updateRespawn()
	{
		if(!_bRespawn){	return false;}
		if(_eActualState != State._eRespawn){	return false;	}
		
		float _fTimeValue 	= (Time.time - _fStartTime) * (_fSpeed + (_fSpeed/2));
		float _fFracJourney = _fTimeValue / _fJourneyLength;
		
		transform.position = Vector3.Lerp(_v3StartPosition, _v3EndPosition,  _fFracJourney);
		
		
		_fDiffShow += 0.125f;
		
		_cBgNewColor.a 		= Mathf.MoveTowards(_game.getGameConfig()._iStartValue,_game.getGameConfig()._iDefIntVal, 0 + _fDiffShow	 );
		_cOutlineNewColor.a = Mathf.MoveTowards(_game.getGameConfig()._iStartValue,_game.getGameConfig()._iDefIntVal, 0 + _fDiffShow );
		_tk2dSpriteBg.color = _cBgNewColor;
		_tk2dSpriteCharacter.color = _cBgNewColor;
		
		if(_fFracJourney > _game.getGameConfig()._iDefIntVal)
		{					
			_cBgNewColor.a 		= Mathf.MoveTowards(_game.getGameConfig()._iStartValue,_game.getGameConfig()._iDefIntVal,1);
			_tk2dSpriteBg.color = _cBgNewColor;
			_tk2dSpriteCharacter.color = _cBgNewColor;
			_eActualState = State._eWait;			
		}
		return true;
	}
	
	
	/// <summary>
	/// Looks for a disabled slot below this tile in its column, scanning downward from _iY minus
	/// the config's _iDefIntVal. It skips cells that are off the board, unplayable or empty, and an
	/// enabled tile ends the search. The first usable slot becomes the fall target and true is
	/// returned. No fall starts while a step is in progress.
	/// </summary>
	private bool fallDownIsEnable()
	{
		int _iIdX = _iX;
		int _iStartY = (_iY - _game.getGameConfig()._iDefIntVal);
		if(_game.getActualStep() > 0){
			return false;
		}
		for(int _iIdY = _iStartY; _iIdY >= _game.getGameConfig()._iStartValue; _iIdY--)
		{
			if(!_game.isPossiblePosX(_iIdX)){continue;}
			if(!_game.isPossiblePosY(_iIdY)){continue;}			
			if(!_game.isPossibleGamePos(_iIdX,_iIdY)){continue;}
			if(_game.getGameTiles()[_iIdX,_iIdY] == null){continue;}
			if(_game.getGameTiles()[_iIdX,_iIdY].isEnable()){ break;}
		    if(!_game.isPossiblePosForV3(_iIdX, _iIdY)){
							continue;
						}
			// The matrix is updated first, and fallProperty records the path before startFall
			// stamps the start time.
			_game.changeMatrix(_iX, _iY, _iIdX, _iIdY);
			fallProperty(_game.getLevelConfig().getScaledVector(_iIdX,_iIdY));
			
			startFall();
			return true;
		}
		return false;
	}
	
	private void startFall()
	{
		_bLocalFallChecker = true;
		_game.addMovingGameTile();
		_fStartTime = Time.time;
		_eActualState = State._eFall;
		
		
	}
	
	/// <summary>
	/// Records the fall path from the current position; startFall must follow to set the start time
	/// and the flag.
	/// </summary>
	private void fallProperty(Vector3 _v3EndPos)
	{
		_v3StartPosition 	= transform.position;
		
		_v3EndPosition 		= _v3EndPos;
		
		_fJourneyLength 	= Vector3.Distance(_v3StartPosition, _v3EndPosition);
	}
	
	
	/// <summary>
	/// Marks the tile as the chain's root. Any playing sound is cut so the type's select clip is
	/// heard, the shock wave plays and the game is told to check for game over.
	/// </summary>
	public void setMeAsRoot()
	{
		_bImRoot = true;
		_audioSource.Stop();
		playAudio(_audioClips._acSelect[_iType-1],1f);
		_spShockWave.Play();
		_game.EnableGameOverCheck();
	}
	
	public void disableMeAsRoot()
	{
		_iOrder 	= 999;
		_iParentX 	= 999;
		_iParentY 	= 999;
		_bImRoot 	= false;
	}
	
	public bool isRoot()
	{
		return _bImRoot;
	}
	
	/// <summary>
	/// Called from startMove only when _bImRoot is set, so the toggle clears it. The type goes up
	/// by one and stops at 13, e.g. 12 becomes 13 and 13 stays 13. Colours, sprites, label, sound,
	/// score animation and particle effects are then refreshed for the new type.
	/// </summary>
	private void rise()
	{
		_bImRoot = !_bImRoot;
		_iOrder = 999;
		_iParentX = 999;
		_iParentY = 999;
		if(_iType < 13)
		{
			_iType++;
		}
	    _game.setMaxTileVale(_iType);
		unselect();
		
		
		// The new type's outline colour also becomes the default, so later resets keep the
		// upgraded colour.
		_cMyOutlineColor = 		_cOutlineDefaultColor = _cOutlineNewColor = _cOutlineColors[_iType - 1];
		_spShockWave.Play();
		setSprite(_tk2dSpriteBg, _game.getGameConfig()._sGameObjBackground, _iType);
		setCharSprite(_tk2dSpriteCharacter, _game.getGameConfig()._sGameObjCharacters, _iType);
		
		_cBgNewColor = _cBgDefaultColor;
		_cCharNewColor = _cCharNewColor;
		
		playAudio(_audioClips._acLevelUp[(_iType-1)],1f);
		
		_game.playScoreAnimation(transform.position,_cOutlineColors[_iType-1]);
		_animationWarNum.Play();

		playAnimation(_animClips._aTilePulse);
		
		_psController.playEffects(_iType - 1);
	}
	
	
	/// <summary>
	/// Shows or hides every renderer and the collider together, so a disabled tile can be neither
	/// seen nor hit. Each enable also calls the game's addRespawnGameTile, including the call made
	/// from activate.
	/// </summary>
	public void setEnable(bool _bEnable)
	{	
		if(_bEnable){
			_game.addRespawnGameTile();
		}
		_bIsEnable 						= _bEnable;
	
		_rendererBg.enabled 			= _bEnable;
		_rendererChar.enabled 			= _bEnable;
		_rendererOutline.enabled 		= _bEnable;
		_rendererShadow.enabled 		= _bEnable;
		_rendererFnt.enabled 			= _bEnable;
		_collider.enabled 				= _bEnable;
		
		_collider.enabled 				= _bEnable;
		
	} 
	
	public bool isEnable()
	
	{
		return _bIsEnable;
	}
	
	/// <summary>
	/// Raises outline alpha by 0.0425 per frame until _fAlpha + _fDiff reaches 1; from a sum of 0
	/// this takes 24 frames, and the last one writes 1.02.
	/// </summary>
	private void updateSelect()
	{
		if(!_bUpdateSelectSwquence){return;}
		
		if(_fAlpha + _fDiff < 1)
		{
			_fDiff += 0.0425f;
		}else{			
			_bUpdateSelectSwquence = false;
			
			return;
		}
		
		_cMyOutlineColor.a = Mathf.MoveTowards(_game.getGameConfig()._iStartValue,_game.getGameConfig()._iDefIntVal,_fAlpha + _fDiff);
		_tk2dSpriteOutline.color = 	_cMyOutlineColor;
	}
	
	/// <summary>
	/// Mirror of updateSelect: lowers alpha by 0.0425 per frame until _fAlpha - _fDiff is no longer
	/// above 0.
	/// </summary>
	private void updateUnSelect()
	{
		if(!_bUpdateUnSelectSwquence){return;}

		if(_fAlpha - _fDiff > 0)
		{
			_fDiff += 0.0425f;		
		}else{
			_bUpdateUnSelectSwquence = false;
			return;
		}

		_cMyOutlineColor.a = Mathf.MoveTowards(_game.getGameConfig()._iStartValue,_game.getGameConfig()._iDefIntVal,_fAlpha - _fDiff);
		_tk2dSpriteOutline.color = 	_cMyOutlineColor;
	}
	
	private void playAnimation(AnimationClip _clip)
	{	
		_animation.clip = _clip;
		_animation.Play();
	}
	
	/// <summary>
	/// One AudioSource serves all clips, so a new clip replaces the one playing. Nothing plays when
	/// the game's sounds are off or the clip is null.
	/// </summary>
	private void playAudio(AudioClip _clip, float volume = 1)
	{
		if(!_game.EnableSounds()){
			return;
		}
		if(_clip == null){ return;}
		_audioSource.volume = volume;
		_audioSource.clip = _clip;
		_audioSource.Play();
	}
	/// <summary>
	/// The sprite name is the base name plus the frame shifted by _iDefIntVal; the label is
	/// refreshed as well.
	/// </summary>
	private void setSprite(tk2dSprite _sprite, string _sName, int _iFrame)
	{
		_sprite.SetSprite (_sName +  (_iFrame-_game.getGameConfig()._iDefIntVal));
	
		setGameTileNumber(_iFrame);
	}
	
	/// <summary>
	/// Character sprites add the suffix _2 after the shifted frame number.
	/// </summary>
	private void setCharSprite(tk2dSprite _sprite, string _sName, int _iFrame)
	{
		_sprite.SetSprite (_sName + (_iFrame-_game.getGameConfig()._iDefIntVal) + "_" + 2);

		setGameTileNumber(_iFrame);
	}
	
	/// <summary>
	/// Writes the number as the label text and colours both font gradients from _cFntColor[value -
	/// 1].
	/// </summary>
	private void  setGameTileNumber(int _iValue)
	{
		_fntNumber.Text = string.Empty + _iValue;
		_fntNumber.FontColorTop = _cFntColor[_iValue-1];
		_fntNumber.FontColorBottom = _cFntColor[_iValue-1];
		   _fntNumber.updateAlwaysOnEnable = true;
	}
	
	
	
	/// <summary>
	/// Keeps the candidate parent with the lowest order number. An unset parent (a coordinate above
	/// 998) takes the first candidate. After that, a new cell wins only if its tile's order is
	/// strictly lower: with a parent at order 4, a candidate at 2 replaces it and one at 4 does
	/// not. Every call counts one checked tile in the game.
	/// </summary>
	public void setParent(int _ix, int _iy)
	{
		if(_iParentX > 998)
		{
			_iParentX = _ix;
			_iParentY = _iy;	
		}else if(_iParentY > 998){
			_iParentX = _ix;
			_iParentY = _iy;
		}
		else if(_game.getGameTiles()[_ix,_iy].getOrderNum() < _game.getGameTiles()[_iParentX,_iParentY].getOrderNum())
		{
			_iParentX = _ix;
			_iParentY = _iy;	
		}
		
		_game._iTotalCheckTiles ++; 
	}

	/// <summary>
	/// Records the target cell and the start of a rotation and registers the tile as moving; the
	/// next Update finishes it in updateRotateMove.
	/// </summary>
	public void startRotate(int _iIdX, int _iIdY)
	{
		_iNewPosX = _iIdX;
		_iNewPosY = _iIdY;
		
		
		_game.addMovingGameTile();
		
		wasRatate = true;
		_v3StartPosition 	= transform.position;
		_v3EndPosition 		= _game.getLevelConfig().getScaledVector(_iIdX, _iIdY);
		_fJourneyLength 	= Vector3.Distance(_v3StartPosition, _v3EndPosition);
		
		_fStartTime 		= Time.time;		
		
		
		
		_bEnableRotate = true;
	}
	
	
	/// <summary>
	/// Like startRotate but stores no target cell, so updateRotateMove uses the one left in
	/// _iNewPosX/_iNewPosY.
	/// </summary>
	public void startRotate2(int _iTmpX, int _iIdY)
	{
		_game.addMovingGameTile();
		
		wasRatate = true;
		_v3StartPosition = transform.position;
		_v3EndPosition 		= _game.getLevelConfig().getScaledVector(_iTmpX, _iIdY);
		if(name.Equals("Warrior/4"))
		{
			Debug.Log("posS: " + _v3StartPosition);
			Debug.Log("posE: " + _v3EndPosition);	
		}
		_fJourneyLength 	= Vector3.Distance(_v3StartPosition, _v3EndPosition);
		
		_fStartTime 		= Time.time;		
		
		
		
		_bEnableRotate = true;
		
	}
	
	/// <summary>
	/// Clears the parent and plays the 90 degree rotation clip without moving the tile.
	/// </summary>
	public void rotateMe()
	{
		_iParentX = 999;
		_iParentY = 999;
		
		playAnimation(_animClips._alTileRotateRight90);
	}
	
	/// <summary>
	/// Keeps the smallest order number offered: from 999, setNumber(3) stores 3 and returns true,
	/// then setNumber(5) returns false. The second parameter is not read.
	/// </summary>
	public bool setNumber(int _iNumber, int odkial = -1)
	{
		
		if(_iOrder > _iNumber)
		{

			_iOrder = _iNumber;	

			return true;
		}
		
		return false;
	}
	
	public int getOrderNum()
	{
		return _iOrder;
	}
	
	/// <summary>
	/// Moves the tile to a new cell without animation, using the level's precomputed positions, and
	/// marks it as rotated.
	/// </summary>
	public void setCoords(int _iNewX, int _iNewY)
	{
		if(name.Equals("Warrior/20"))
		{
			Debug.Log("new: " + _iNewX + " " +  _iNewY);
			Debug.Log("old: " + _iX + " " +  _iY);
		}
		_iX = _iNewX;
		_iY = _iNewY;
		
		
		transform.position = _game.getLevelConfig()._v3AllGameObjectPosition[_iX,_iY];
	
		if(name.Equals("Warrior/20")){
			
			Debug.Log("ostavaju: " + _iX + " " +  _iY + " kontrola: " + _iNewX + " " +  _iNewY);
		}
		
		wasRatate = true;
	}
	
	/// <summary>
	/// Set by startRotate, startRotate2 and setCoords; nothing in this class clears it.
	/// </summary>
	private bool wasRatate;
	public bool isRotate()
	{
		return wasRatate;
	}
	
	/// <summary>
	/// Flag that the game sets and reads through setCheck and isChecked.
	/// </summary>
	private bool _bWasChecked;
	public void setCheck(bool _bValue)
	{
		_bWasChecked = _bValue;
	}
	
	public bool isChecked()
	{
		return _bWasChecked;
	}
	
	public bool isAnimatedPS()
	{	
		return _spShockWave.isPlaying;
	}
	
	/// <summary>
	/// True while the clip named warriorShow plays on the tile's Animation.
	/// </summary>
	public bool IsAnimated()
	{
		return _animation.IsPlaying("warriorShow");
	}
	
	/// <summary>
	/// Plays the win clip, the type's particle effects and its level-up sound at volume 0.4.
	/// </summary>
	public void PlayWin()
	{
		playAnimation(_animClips._alTileWin);
		_psController.playEffects(_iType - 1);
		playAudio(_audioClips._acLevelUp[(_iType-1)],0.4f);
	}
	
	public void PlayTutorial()
	{
		playAnimation(_animClips._alTileTutorial);
	}
	/// <summary>
	/// Length of the win clip, usable as a wait after PlayWin.
	/// </summary>
	public float WinDelay()
	{
		return _animClips._alTileWin.length;
	}
	
	
	/// <summary>
	/// True when the tile is enabled, not sliding, and numbered for the step the game is running
	/// now.
	/// </summary>
	public bool isAlive()
	{	
		if(getOrderNum() == _game.getActualStep() && isEnable() && !_bIsMoving){
			return true;
		}
		return false;
	}
	

	
}
