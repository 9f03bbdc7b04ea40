/*
 * Builds a scaled preview of every level at start-up, then shows one at a time in a popup window
 * with play, back and best-warrior buttons. Init wires up components, reads the localized level
 * label, loads each level through the config manager, builds three sprite-batched layers per
 * preview and hides everything. ShowView enables the object and the requested preview. Hide plays
 * the closing animation and sets a flag that Update polls, so the object is disabled only after
 * the animation stops. TmpData and Data decide the classic or story behaviour of the title, medal
 * and best button.
 */
using UnityEngine;

public class SceneQuickView : MonoBehaviour
{
    /// <summary>
    /// Size of the preview array. Previews are built for indices 1 up to one less than this value,
    /// so with 81 that is levels 1 to 80, and index 0 stays null.
    /// </summary>
    public  int                                         _iTotoalLevel           = 81;
    public  QuicViewComponents                          _components;

    /// <summary>
    /// Names of the three child layers. Later code reaches them by child index 0, 1 and 2, which
    /// follows their creation order: Board, BoardBackground, BoardShadow.
    /// </summary>
    private string                                      _sDefine_Level_Shadow   = "BoardShadow";
    private string                                      _sDefine_Level          = "Board";
    private string                                      _sDefine_Level_Bg       = "BoardBackground";

    private string                                      _sDefault               = "Moja hodnota je ";

    /// <summary>
    /// Set by Hide and cleared by Deactivate; while it is true, Update waits for the window
    /// animation to stop before disabling this object.
    /// </summary>
    private bool                                        _bDeactivate            = false;

    private GameObject[]                                _goQuickViews;
    private string                                      _sLevel;

    private Vector3[,]                                  _v3AllStaticObjectPosition;

    private AppController                               _appController;
    private ConfigManager                               _config;
    private LevelConfig                                 _configLevel;
    private Animation                                   _animation;
    private Animation                                   _animationMaxWarrior;
    private ButtonNavigate                              _scrBtnPlay;
    private ButtonNavigate                              _scrBtnBack;
    private ButtonNavigate                              _scrBtnBest;
    private CharactersMiniAnimation                     _charMiniAnim;

    private EasyFontTextMesh                            _fntTitle;
    private EasyFontTextMesh                            _fntTitleMaxVal;
    private EasyFontTextMesh                            _fntDescMaxVal;

    /// <summary>
    /// Order matters: initComponents fetches the title mesh that initVar sizes, and initGameObjects
    /// allocates the array that createQuickViews fills. The final Deactivate leaves the view
    /// disabled until ShowView.
    /// </summary>
    public void Init(AppController _AppController)
    {
        _appController      = _AppController;
        _config             = _appController.getConfigManager();

        initComponents();
        initGameObjects();
        initVar();
        createQuickViews();

        Deactivate();
    }

    private void initComponents()
    {
        _scrBtnBack     = _components._goBtnBack.GetComponent<ButtonNavigate>();
        _scrBtnPlay     = _components._goBtnPlay.GetComponent<ButtonNavigate>();
        _scrBtnBest     = _components._goBtnBest.GetComponent<ButtonNavigate>();

        _fntTitle       = _components._goTitle.GetComponent<EasyFontTextMesh>();
        _fntTitleMaxVal = _components._goMaxValTitle.GetComponent<EasyFontTextMesh>();
        _fntDescMaxVal  = _components._goMaxValDesc.GetComponent<EasyFontTextMesh>();

        _animation      = _components._goWindow.GetComponent<Animation>();
        _animationMaxWarrior= _components._goWindowMaxWarrior.GetComponent<Animation>();

        _charMiniAnim   = _components._goCharacter.GetComponent<CharactersMiniAnimation>();
        
        _components._goMedal.SetActive(false);

        _scrBtnBest.Init();
        _scrBtnBack.Init();
        _scrBtnPlay.Init();
    }

    private void initGameObjects()
    {
        _goQuickViews = new GameObject[_iTotoalLevel];
    }

    private bool initLevel(string _sLevelPath)
    {
        // The config manager is initialised again before every load, so each call's level config
        // comes from the given path.
        _config.init();
        _configLevel            = _config.loadLevelWithPath(_sLevelPath, false);

        return _configLevel._bLevelWasLoaded;
    }

    private void initVar()
    {
        _fntTitle.Size              = _config._confText.getTextHeight(TextConfig._TEXT_LEVEL);
        _sLevel                     = _config._confText.getString(TextConfig._TEXT_LEVEL);
    }

    private void createQuickViews()
    {
        // Starts at 1 so the array index equals the level number; each pass loads that level,
        // creates its container and layers, fills them and hides the result.
        for(int i = 1; i < _iTotoalLevel; i++)
        {
            initLevel(getLevelPath(i));

            createGameObjectStuct(i);

            createStaticView(i);

            HideHiew(i);
        }
    }

    private void createGameObjectStuct(int _iIdx)
    {
        // The container is named by level number and parented under the quick view container; its
        // three children are added in a fixed order that later code relies on.
        _goQuickViews[_iIdx]                 = new GameObject();
        _goQuickViews[_iIdx].name            = "QuickViewLevel"+_iIdx;
        _goQuickViews[_iIdx].transform.parent= _components._goQuickViewContainer.transform;

        GameObject goLevel                  = new GameObject();
        GameObject goLevelBg                = new GameObject();
        GameObject goLevelShadow            = new GameObject();

        goLevel.name                        = _sDefine_Level;//"Board";
        goLevel.transform.parent            = _goQuickViews[_iIdx].transform;
        goLevel.AddComponent<tk2dStaticSpriteBatcher>();

        goLevelBg.name                      = _sDefine_Level_Bg;//"BoardBackground";
        goLevelBg.transform.parent          = _goQuickViews[_iIdx].transform;
        goLevelBg.AddComponent<tk2dStaticSpriteBatcher>();

        goLevelShadow.name                  = _sDefine_Level_Shadow;//"BoardShadow";
        goLevelShadow.transform.parent      = _goQuickViews[_iIdx].transform;
        goLevelShadow.AddComponent<tk2dStaticSpriteBatcher>();
    }

    private void createStaticView(int _iIdx)
    {
        // Each layer is filled from the normal sprite collection, or from the low-end one when the
        // app controller reports a low-end device. Child 0 gets the level plus the warrior
        // background layer, child 1 the level plus the quick-view warriors, and child 2 the level
        // plus the warrior level.
        if(!_appController.IsLowendDevice() )
        {
            _configLevel.initLevel(_goQuickViews[_iIdx].transform.GetChild(0).gameObject, _components._tk2dSpriteCollection);
        }
        else
        {
            _configLevel.initLevel(_goQuickViews[_iIdx].transform.GetChild(0).gameObject, _components._tk2dSpriteCollectionLowend);
        }

        if(!_appController.IsLowendDevice())
        {
            _configLevel.createLevelWarriorBgLayer(_goQuickViews[_iIdx].transform.GetChild(0).gameObject, _components._tk2dSpriteCollection);
        }
        else
        {
            _configLevel.createLevelWarriorBgLayer(_goQuickViews[_iIdx].transform.GetChild(0).gameObject, _components._tk2dSpriteCollectionLowend);
        }

        if(!_appController.IsLowendDevice())
        {
            _configLevel.initLevel(_goQuickViews[_iIdx].transform.GetChild(1).gameObject, _components._tk2dSpriteCollection);
        }
        else
        {
            _configLevel.initLevel(_goQuickViews[_iIdx].transform.GetChild(1).gameObject, _components._tk2dSpriteCollectionLowend);
        }

        _configLevel.createLevelWarriorQuickView();

        if(!_appController.IsLowendDevice())
        {
            _configLevel.initLevel(_goQuickViews[_iIdx].transform.GetChild(2).gameObject, _components._tk2dSpriteCollection);
        }
        else
        {
            _configLevel.initLevel(_goQuickViews[_iIdx].transform.GetChild(2).gameObject, _components._tk2dSpriteCollectionLowend);
        }
        _configLevel.createWarriorLevel();

        // Previews are drawn at 45 percent of full size in X and Y.
        _goQuickViews[_iIdx].transform.localScale   = new Vector3(0.45f, 0.45f, 1);

        buildStaticView(_iIdx);
    }

    private void buildStaticView(int _iIdx)
    {
        // Layers are placed while the parent sits at the origin, so their world Z values of -4, -7
        // and -3 are exact. The parent is then moved up to y 7.3, carrying the children with it.
        _goQuickViews[_iIdx].transform.position     = new Vector3(0, 0, 0);
        _goQuickViews[_iIdx].transform.GetChild(0).transform.position   = new Vector3(0, 0,-4);
        _goQuickViews[_iIdx].transform.GetChild(1).transform.position   = new Vector3(0, 0, -7);
        _goQuickViews[_iIdx].transform.GetChild(2).transform.position   = new Vector3(0, 0, -3);

        _goQuickViews[_iIdx].transform.position     = new Vector3(0.0f, 7.3f, 0);
    }

    private string getLevelPath(int _iLevelNum)
    {
        string sLevelPath;

        // Levels are grouped sixteen per folder: 1-16 in 1, 17-32 in 2, 33-48 in 3, 49-64 in 4,
        // and anything above 64 in 5. For example, level 50 fails the first test, passes the
        // second and yields "4/levels50".
        if(_iLevelNum > 64)
        {
            sLevelPath       = "5/levels" + _iLevelNum;
        }
        else
            if(_iLevelNum > 48)
        {
            sLevelPath       = "4/levels" + _iLevelNum;
        }
        else
            if (_iLevelNum > 32)
        {
            sLevelPath       = "3/levels" + _iLevelNum;
        }
        else
            if (_iLevelNum > 16)
        {
            sLevelPath       = "2/levels" + _iLevelNum;
        }
        else
        {
            sLevelPath       = "1/levels" + _iLevelNum;
        }

        return sLevelPath;
    }

    public void ShowView(int _iIdx)
    {
        // In classic mode the title shows TmpData's level id and the medal stays hidden. In story
        // mode the title shows the passed index, and the medal appears only when the stored story
        // score for TmpData's level id is above 1.
        if (TmpData._bClassic)
        {
            _components._goMedal.SetActive(false);
            setText( TmpData._iLevelId );
            
        }
        else
        {
            setText(_iIdx);
            if (Data.LoadLevelScore(Data._LEVEL_STORY_SCORE + TmpData._iLevelId) > 1)
            {
                _components._goMedal.SetActive(true);
            }
            else
            {
                _components._goMedal.SetActive(false);
            }
        }

        Activate();

        for (int i = 0; i < _goQuickViews.Length - 1; i++)
        {
            if (_goQuickViews[i] != null)
            {
                _goQuickViews[i].transform.gameObject.SetActive(false);
            }
        }

        _goQuickViews[_iIdx].transform.gameObject.SetActive(true);

        _animation.Play("windowShow");
        _scrBtnBack.Show();
        _scrBtnPlay.Show();
        
        if (TmpData._bClassic)
        {
            // The best button is offered only in classic mode when Data reports a best warrior for
            // the current path; otherwise it is hidden only if its X scale shows it is displayed.
            if (Data.IsMyBestWarrior(TmpData._sPath))
            {
                Debug.Log("Zobrazujem");
                _scrBtnBest.Show();
            }
            else
            if (_scrBtnBest.transform.localScale.x > 0)
            {
                _scrBtnBest.Hide();
            }
        }
    }

    private void setText(int _iIdx)
    {
        _fntTitle.Text 	= _sLevel + _iIdx;
    }

    public void HideHiew(int _iIdx)
    {
        _goQuickViews[_iIdx].transform.gameObject.SetActive(false);
    }

    public void HideViewShowWarrior()
    {
         _animation.Play("windowHide");
        // The character animation receives the stored best-warrior value minus one, so a stored 3
        // animates index 2, while the description text shows the unchanged value.
        _charMiniAnim.Animate(Data.LoadMyBestWarrior(TmpData._sPath)-1);
        _fntDescMaxVal.Text = _sDefault + " " + Data.LoadMyBestWarrior(TmpData._sPath);
        _animationMaxWarrior.Play("windowShow");
        _scrBtnBest.Hide();
        _components._goWindowMaxWarrior.SetActive(true);
    }

    /// <summary>
    /// Reverses HideViewShowWarrior: the level window animates back in, the warrior window animates
    /// out, and the best button returns.
    /// </summary>
    public void HideWarriorShowView()
    {
        _animation.Play("windowShow");
        _animationMaxWarrior.Play("windowHide");
         _scrBtnBest.Show();
        _components._goWindowMaxWarrior.SetActive(false);
    }

    public void Hide(int _iLvl = -1)
    {
        // Any argument other than the default -1 hides the preview at TmpData's level reference
        // instead of the one at its level id; the argument's value itself is not used.
        if (_iLvl != -1)
        {
             HideHiew(TmpData._iLevelReference);
        }
        else
        {
             HideHiew(TmpData._iLevelId);
        }
       
        _animation.Play("windowHide");

        if(TmpData._bClassic)
        if(Data.IsMyBestWarrior(TmpData._sPath))
        {
           _scrBtnBest.Hide();
        }
        _scrBtnBack.Hide();
        _scrBtnPlay.Hide();
        // The object stays active so the hide animation can play; Update disables it once the
        // animation ends.
        _bDeactivate        = true;

        for (int i = 0; i < _goQuickViews.Length; i++)
        {
            if (_goQuickViews[i] != null)
            {
                _goQuickViews[i].transform.gameObject.SetActive(false);
            }
        }
    }

    public void Activate()
    {
        gameObject.SetActive(true);
    }

    public void Deactivate()
    {
        _bDeactivate        = false;
        gameObject.SetActive(false);
    }

    void Update()
    {
       
        // Once Deactivate disables the object, Update stops being called until Activate enables it
        // again.
        if ( _bDeactivate && !_animation.isPlaying )
        {
            Deactivate();
        }
    }
}
