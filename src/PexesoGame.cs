/*
 * Runs a memory pair-matching board. Init stores the controller, sizes a 5-column by 6-row grid,
 * fills a list of card types and works out a world position for every slot. startGame then
 * instantiates one card per slot and gives each type to two random free slots. Each frame, Update
 * re-enables input, resolves a finished pair and then reads a tap or click, raycasting it to a
 * card. _eGameState carries the turn: _ePlay takes a first card, _eTurn_First takes a second, and
 * _eTurn_Second blocks input until both cards stop animating, when matching types are left as they
 * are and others are turned back.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Inspector references: the parent that receives every instantiated card, and the two card prefabs
/// that createCard chooses between by device class.
/// </summary>
[System.Serializable]
public class PexesoComponents
{
    /* GameObjects */
    public GameObject _goCardsContainer;
    public GameObject _goCard;
    public GameObject _goCardLowend;
}

public class PexesoGame : MonoBehaviour
{
    public PexesoComponents _components;
    private AppController _appController;

    
    /// <summary>
    /// startGame sets this to _ePlay, and it returns to _ePlay after each pair resolves;
    /// processedInput only advances it from _ePlay or _eTurn_First.
    /// </summary>
    public eGameState _eGameState;
    
    /// <summary>
    /// These grids are indexed [column, row] and sized 5 by 6 in resetVars; _goCards and
    /// _scrPexessoCards hold the same card as object and as script.
    /// </summary>
    private GameObject[,] _goCards;
    
    /// <summary>
    /// The pair in progress; both are non-null only between the second pick and updateGamePlay
    /// resolving it.
    /// </summary>
    private PexesoGameCard _scrTmpSelectedFirst;
    private PexesoGameCard _scrTmpSelectedSecond;
    private PexesoGameCard[,] _scrPexessoCards;
    
    private Vector3 _v3ScaledVector;
    private Vector3[,] _v3AllPositions;

    private bool _bControllsTouch;
    public bool _bEnableInput;

    private int _iTotalRows, _iTotalCols;
    /// <summary>
    /// Card types to deal. Each entry is placed in two slots, so the entry count times two must not
    /// exceed the 30 slots, or activateCard finds no free slot.
    /// </summary>
    private ArrayList _alAlCardsType;

    public enum eGameState
    {
        _eInit,
        _ePlay,
        _eWait,
        _eTurn_First,
        _eTurn_Second,
        _eTurnBack
    }
    /// <summary>
    /// Order matters: the controller must be stored before initComponents reads the config through
    /// it, and resetVars must allocate the position grid that initAllPositions fills.
    /// </summary>
    public void Init(AppController _AppController)
    {
        _appController = _AppController;
        resetVars();
        initComponents();
        initInputControlls();
    }

    private void initComponents()
    {
        createScaledVector();
        initAllPositions();
    }

    private void initInputControlls() {
        // The listed desktop, editor and web player platforms use the mouse; the flag is inverted
        // afterwards so that every other platform reads touches.
        _bControllsTouch = (Application.platform == RuntimePlatform.WindowsPlayer ||
                           Application.platform == RuntimePlatform.WindowsEditor ||
                           Application.platform == RuntimePlatform.WindowsWebPlayer ||
                           Application.platform == RuntimePlatform.OSXEditor ||
                           Application.platform == RuntimePlatform.OSXPlayer ||
                           Application.platform == RuntimePlatform.OSXWebPlayer ||
                           Application.platform == RuntimePlatform.LinuxPlayer
                          );
        _bControllsTouch = !_bControllsTouch;
    }
	
    private void resetVars()
    {
        _iTotalCols = 5;
        _iTotalRows = 6;
        _goCards = new GameObject[_iTotalCols, _iTotalRows];
        _scrPexessoCards = new PexesoGameCard[_iTotalCols, _iTotalRows];
        _v3AllPositions = new Vector3[_iTotalCols, _iTotalRows];
        _alAlCardsType = new ArrayList();
        fillCardsTypeAl();
    }
	
    /// <summary>
    /// Thirteen fixed types plus two random picks give 15 entries, that is 30 cards for 30 slots.
    /// Unity's integer Random.Range excludes its maximum, so the picks fall in 1 to 8 and 10 to 12.
    /// Each pick repeats a fixed type, which therefore ends up on four cards.
    /// </summary>
    private void fillCardsTypeAl()
    {
        _alAlCardsType.Clear();
        _alAlCardsType.Add(1);
        _alAlCardsType.Add(2);
        _alAlCardsType.Add(3);
        _alAlCardsType.Add(4);
        _alAlCardsType.Add(5);
        _alAlCardsType.Add(6);
        _alAlCardsType.Add(7);
        _alAlCardsType.Add(8);
        _alAlCardsType.Add(9);
        _alAlCardsType.Add(10);
        _alAlCardsType.Add(11);
        _alAlCardsType.Add(12);
        _alAlCardsType.Add(13);
        _alAlCardsType.Add(Random.Range(1,9));
        _alAlCardsType.Add(Random.Range(10, 13));
    }

    /// <summary>
    /// Returns without dealing while the GameObject is inactive. createCards must run before
    /// activateCards, which reads the card scripts that createCards stores.
    /// </summary>
    public void startGame()
    {
		if(!gameObject.activeSelf){
			return;	
		}
        createCards();
        activateCards();
        _eGameState = eGameState._ePlay;
        _bEnableInput = true;
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Input is re-enabled at the top of each frame, so in this path only the game state gates
        // updateControls. The pair is resolved before input is read, so a click in the same frame
        // already sees _ePlay.
        enableInput();
        updateGamePlay();
        if (updateControls())
        {
            return;
        }
	}
    
    /// <summary>
    /// Destroys each card object and clears its script slot, with both loops starting at the
    /// config's start value.
    /// </summary>
    public void Free()
    {
        for (int _iIdx = getGameConfig()._iStartValue; _iIdx < _iTotalCols; _iIdx++)
        {
            for (int _iIdy = getGameConfig()._iStartValue; _iIdy < _iTotalRows; _iIdy++)
            {
                Destroy(_goCards[_iIdx, _iIdy]);
                _scrPexessoCards[_iIdx, _iIdy] = null;                
            }
        }
    }
    #region INPUT
    /// <summary>
    /// Returns false without reading input while the second card of a pair is showing, so no third
    /// card can be picked before updateGamePlay resolves the pair.
    /// </summary>
    private bool updateControls()
    {
        if (!_bEnableInput)
        {
            return false;
        }
        if (_eGameState == eGameState._eTurn_Second)
        {
            return false;
        }
        if (_bControllsTouch)
        {
            inputTouch();
        }
        else
        {
            inputMouse();
        }
        return true;
    }

    /// <summary>
    /// Reads one touch, at the config's start index, and only in its Began phase, so a held finger
    /// picks once.
    /// </summary>
    private bool inputTouch()
    {
        if (Input.touchCount > getGameConfig()._iStartValue)
        {
            Touch _touch = Input.GetTouch(getGameConfig()._iStartValue);
            if (_touch.phase == TouchPhase.Began)
            {
                if (_bEnableInput)
                {
                    if (!processedInput(getSelectedGameCard(_touch.position)))
                        return false;
                }                
            }
        }
        return false;
    }

    /// <summary>
    /// Fire1 counts only on the frame the button goes down; the mouse position is raycast the same
    /// way as a touch.
    /// </summary>
    private bool inputMouse()
    {
        if (Input.GetButtonDown("Fire1"))
        {
            if (_bEnableInput)
            {
                if (!processedInput(getSelectedGameCard(Input.mousePosition)))
                    return false;
            }            
        }
        return false;
    }

    private void inputKeyboard()
    {

    }

    /// <summary>
    /// Rejects null (nothing hit, or no card script), inactive cards and cards already turned, so
    /// the same card cannot be picked twice. The first pick calls TurnMe(false) and the second
    /// TurnMe(true); any other state ignores the pick.
    /// </summary>
    private bool processedInput(PexesoGameCard _scrTmpCard)
    {
        if (_scrTmpCard == null)
        {
            return false;
        }
        if (!_scrTmpCard.IsActive())
        {
            return false;
        }
        if (_scrTmpCard.IsTurned())
        {
            return false;
        }
        if (_eGameState == eGameState._ePlay)
        {
            _scrTmpSelectedFirst = _scrTmpCard;
            _scrTmpSelectedFirst.TurnMe(false);
            _eGameState = eGameState._eTurn_First;
            return true;
        }
        if (_eGameState == eGameState._eTurn_First)
        {
            _scrTmpSelectedSecond = _scrTmpCard;
            _scrTmpSelectedSecond.TurnMe(true);
            _eGameState = eGameState._eTurn_Second;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Casts a ray from the main camera through the screen point, up to 100 units, and returns the
    /// hit object's PexesoGameCard, which is null when the object has none.
    /// </summary>
    private PexesoGameCard getSelectedGameCard(Vector3 _v3InputPos)
    {
        GameObject _goSelectedObj;
        RaycastHit _rchTmp;
        Ray _ray = Camera.main.ScreenPointToRay(_v3InputPos);
        if (!Physics.Raycast(_ray, out _rchTmp, 100f))
        {
            return null;
        }
        _goSelectedObj = _rchTmp.collider.gameObject;
        if (_goSelectedObj == null)
        {
            return null;
        }
        _bEnableInput = true;
        return _goSelectedObj.GetComponent<PexesoGameCard>();
    }
    #endregion


    #region INITIALIZATION
    /// <summary>
    /// x depends only on the column and y only on the row; z is the config's _fIndexZ.
    /// </summary>
    private void initAllPositions()
    {
        for (int _iIdx = getGameConfig()._iStartValue; _iIdx < _iTotalCols; _iIdx++)
        {
            for (int _iIdy = getGameConfig()._iStartValue; _iIdy < _iTotalRows; _iIdy++)
            {
                _v3AllPositions[_iIdx, _iIdy] = new Vector3(getPositionX(_iIdx), getPositionY(_iIdy), getGameConfig()._fIndexZ);
            }
        }
    }
    #endregion

    #region LOGIC
    private void createCards()
    {
        // Numbers slots column by column with rows inner, so names run up the first column before
        // the next; for example, slot [1,0] gets the start value plus 6.
        int _iTmp = getGameConfig()._iStartValue;
        for (int _iIdx = 0; _iIdx < _iTotalCols; _iIdx++)
        {
            for (int _iIdy = 0; _iIdy < _iTotalRows; _iIdy++)
            {
                createCard(_iIdx, _iIdy, _iTmp);
                _iTmp ++;
            }
        }
    }
    
    /// <summary>
    /// Low-end devices get the lighter prefab. Either way the card is parented to the container,
    /// named by its running number and handed this game through CreateCard.
    /// </summary>
    private void createCard(int _ix, int _iy, int _iPosition)
    {
        if (!_appController.IsLowendDevice())
        {
            _goCards[_ix, _iy] = (GameObject)Instantiate(_components._goCard, _v3AllPositions[_ix, _iy], transform.rotation);
        }
        else
        {
            _goCards[_ix, _iy] = (GameObject)Instantiate(_components._goCardLowend, _v3AllPositions[_ix, _iy], transform.rotation);
        }
        _goCards[_ix, _iy].transform.parent = _components._goCardsContainer.transform;
        _goCards[_ix, _iy].name = "Card/" + _iPosition;
        _scrPexessoCards[_ix, _iy] = _goCards[_ix, _iy].GetComponent<PexesoGameCard>();
        _scrPexessoCards[_ix, _iy].CreateCard(this);
    }

    /// <summary>
    /// Each type entry is placed twice, which is what forms the pairs.
    /// </summary>
    private void activateCards()
    {
        for (int _iIdx = getGameConfig()._iStartValue; _iIdx < _alAlCardsType.Count; _iIdx++)
        {
            activateCard((int)_alAlCardsType[_iIdx]);
            activateCard((int)_alAlCardsType[_iIdx]);
        }
    }

    /// <summary>
    /// Draws random slots until it finds one whose card is not yet active; the draw before the loop
    /// is always replaced. Activation moves the card to its slot position and gives it its grid
    /// coordinates and type.
    /// </summary>
    private void activateCard(int _itype)
    {
        int _tmpX = Random.Range(getGameConfig()._iStartValue, _iTotalCols);
        int _tmpY = Random.Range(getGameConfig()._iStartValue, _iTotalRows);
        do{
            _tmpX = Random.Range(getGameConfig()._iStartValue, _iTotalCols);
            _tmpY = Random.Range(getGameConfig()._iStartValue, _iTotalRows);
        }while(_scrPexessoCards[_tmpX,_tmpY].IsActive());
        _scrPexessoCards[_tmpX,_tmpY].transform.position = _v3AllPositions[_tmpX, _tmpY];
        _scrPexessoCards[_tmpX, _tmpY].ActivateCard(_tmpX, _tmpY, _itype);
    }

    /// <summary>
    /// Waits until both cards are picked and both have finished animating, then compares their
    /// types once and clears the pair.
    /// </summary>
    private void updateGamePlay()
    {
        if (_scrTmpSelectedFirst == null)
        {
            return;
        }
        if (_scrTmpSelectedSecond == null)
        {
            return;
        }
        if (_scrTmpSelectedFirst.IsAnimating())
        {
            return;
        }
        if (_scrTmpSelectedSecond.IsAnimating())
        {
            return;
        }
        // PexesoGameCard.GetType hides object.GetType and gives the card type set in ActivateCard.
        if (_scrTmpSelectedFirst.GetType() == _scrTmpSelectedSecond.GetType())
        {
            acceptCards();
            return;
        }
        refuseCards();
    }

    private void acceptCards()
    {
        _scrTmpSelectedFirst = null;
        _scrTmpSelectedSecond = null;
        _eGameState = eGameState._ePlay;
        enableInput();
    }

    /// <summary>
    /// Turns both cards back before dropping the references, then returns to _ePlay.
    /// </summary>
    private void refuseCards()
    {
        _scrTmpSelectedFirst.TurnMeBack();
        _scrTmpSelectedSecond.TurnMeBack();
        _scrTmpSelectedFirst = null;
        _scrTmpSelectedSecond = null;
        _eGameState = eGameState._ePlay;
        enableInput();
    }

    private void dealCards()
    {

    }

    private void reshuffleCards()
    {

    }
    private void enableInput()
    {
        _bEnableInput = true;
    }
    #endregion

    #region MATH
    private void createScaledVector()
    {
        float _fScaleTmp = getWorldScale();
        _v3ScaledVector = new Vector3(_fScaleTmp,_fScaleTmp,getGameConfig()._iDefIntVal);
    }

    /// <summary>
    /// Divides 5 by the larger grid side; for 5 columns and 6 rows this gives 5/6, about 0.83.
    /// Equal sides take the row branch, which gives the same value.
    /// </summary>
    public float getWorldScale()
    {
        float _fTmp = 1;
        if (_iTotalCols > _iTotalRows)
        {
            _fTmp = 5f / _iTotalCols;
        }
        else
        {
            _fTmp = 5f / _iTotalRows;
        }
        return _fTmp;
    }

    public Vector3 getScaledVector()
    {
        return _v3ScaledVector;
    }

    /// <summary>
    /// Multiplies the slot position by the scaled vector component by component, so x and y shrink
    /// by the world scale.
    /// </summary>
    public Vector3 getScaledVector(int _iX, int _iY)
    {
        return Vector3.Scale(_v3AllPositions[_iX,_iY],_v3ScaledVector);
    }

    /// <summary>
    /// Both branches use integer division on the grid size. When the column count divides evenly by
    /// the multiplicator m, a column is offset by (index - cols/m) tiles plus 1/m of a tile;
    /// otherwise it is offset by (index - (cols - d)/m) tiles, with d the config's _iDefIntVal.
    /// </summary>
    private float getPositionX(int _iX)
    {
        if (_iTotalCols % getGameConfig()._iMultiplicator == getGameConfig()._iStartValue)
        {
            return (-((_iTotalCols / getGameConfig()._iMultiplicator) - _iX) * getGameConfig()._fTileWidth) + (getGameConfig()._fTileWidth / getGameConfig()._iMultiplicator);
        }
        else
        {
            return (-((_iTotalCols - getGameConfig()._iDefIntVal) / getGameConfig()._iMultiplicator) + _iX) * getGameConfig()._fTileWidth;
        }
    }
    
    /// <summary>
    /// Uses the same scheme as getPositionX on rows and tile height, then multiplies the result by
    /// the y component of the config's scale.
    /// </summary>
    private float getPositionY(int _iY)
    {
        if (_iTotalRows % getGameConfig()._iMultiplicator == getGameConfig()._iStartValue)
        {
            return ((-((_iTotalRows / getGameConfig()._iMultiplicator) - _iY) * getGameConfig()._fTileHeight) + (getGameConfig()._fTileHeight / getGameConfig()._iMultiplicator)) * getGameConfig()._v3Scale.y;
        }
        else
        {
            return (-((_iTotalRows - getGameConfig()._iDefIntVal) / getGameConfig()._iMultiplicator) + _iY) * getGameConfig()._fTileHeight * getGameConfig()._v3Scale.y;
        }
    }
    #endregion
    #region GETTERS
    /// <summary>
    /// Reads the config through the controller on each call, so Init must have run first.
    /// </summary>
    public GameConfig getGameConfig()
    {
        return _appController.getConfigManager()._confGame;
    }

    public bool IsEnableSounds() {
        return _appController.isEnableSounds();
    }
    #endregion
}
