/*
 * Loads the game settings asset named by AppConfig and copies its fields into properties that
 * gameplay code reads. These cover timing values, tile size and depth, grid size, integer
 * defaults, object and sprite names, scale vectors and a shadow color. ConfigManager calls
 * loadConfig once, after AppConfig has loaded, and passes that AppConfig in. Until then every
 * property keeps its type default: 0, false, null, Vector3.zero, or a color with all channels at
 * 0.
 */
using UnityEngine;

public class GameConfig : MonoBehaviour 
{
  GameConfigData _scrData;
  
  public bool _bWaitForExplosion {get;set;}
  public float _fSpeed {get;set;}
  public float _fHintDelay { get;set;}
  public float _fTileHeight { get;set;}
  public float _fTileWidth { get;set;}
  public float _fIndexZ { get;set;}
  public int _iDefIntVal { get; set; }
  public int _iDefNegIntVal { get; set; }
  public int _iMultiplicator { get; set; }
  public int _iStartValue { get; set; }
  public int _iTOTAL_COLS { get; set; }
  public int _iTOTAL_ROWS { get; set; }
  public string _sGalleryChars { get; set; }
  public string _sGalleryCharsRef { get; set; }
  public string _sGameObjBackground { get; set; }
  public string _sGameObjCharacters { get; set; }
  public string _sStaticGameObjName { get; set; }
  public string _sSeparator { get; set; }
  public string _sWorldSpriteNameD { get; set; }
  public string _sWorldSpriteNameL { get; set; }
  public string _sWorldSpriteNameS { get; set; }
  public string _sWorldBlockName { get; set; }
  public Vector3 _v3Scale { get; set; }
  public Vector3 _v3ScaleInv { get; set; }
  public Vector3 _v3ScaleBase { get; set; }
  public Vector3 _v3ScaleLocal { get; set; }
  public Vector3 _v3ScaleBaseS { get; set; }
  public Vector3 _v3ScaleLocalS { get; set; }
  public Color _cShadow { get; set; }
  
  [SerializeField]
  public bool loadConfig(AppConfig _appConf)
  {
    // Only the Device path is loaded; the Editor path is used only in the failure log below.
    _scrData = Resources.Load(_appConf._sPathGameConfigDevice, typeof(GameConfigData)) as GameConfigData;
    // When the asset is missing, false is returned before any copy. Every property then keeps what
    // it held before: defaults on a first load, earlier values on a reload.
    if(_scrData == null) {
      Debug.Log("Data is null : " + _appConf._sPathGameConfigEditor);
      return false;
    }
    
    _bWaitForExplosion = _scrData._bWaitForExplosion;
    _fSpeed = _scrData._fSpeed;
    _fHintDelay = _scrData._fHintDelay;
    _fTileHeight = _scrData._fTileHeight;
    _fTileWidth = _scrData._fTileWidth;
    _fIndexZ = _scrData._fIndexZ;
    _iTOTAL_COLS = _scrData._iTOTAL_COLS;
    _iTOTAL_ROWS = _scrData._iTOTAL_ROWS;
    _iDefIntVal = _scrData._iDefIntVal;
    _iDefNegIntVal = _scrData._iDefNegIntVal;
    _iMultiplicator = _scrData._iMultiplicator;
    _iStartValue = _scrData._iStartValue;
    _sGalleryChars = _scrData._sGalleryChars;
    _sGalleryCharsRef = _scrData._sGalleryCharsRef;
    _sGameObjBackground = _scrData._sGameObjBackground;
    _sGameObjCharacters = _scrData._sGameObjCharacters;
    _sStaticGameObjName = _scrData._sStaticGameObjName;
    _sSeparator = _scrData._sSeparator;
    _sWorldSpriteNameD = _scrData._sWorldSpriteNameD;
    _sWorldSpriteNameL = _scrData._sWorldSpriteNameL;
    _sWorldSpriteNameS = _scrData._sWorldSpriteNameS;
    _sWorldBlockName = _scrData._sWorldBlockName;
    // Vector3 and Color are structs, so these assignments copy the values; later changes to the
    // asset's vectors or color do not reach these properties.
    _v3Scale = _scrData._v3Scale;
    _v3ScaleInv = _scrData._v3ScaleInv;
    _v3ScaleBase = _scrData._v3ScaleBase;
    _v3ScaleLocal = _scrData._v3ScaleLocal;
    _v3ScaleBaseS = _scrData._v3ScaleBaseS;
    _v3ScaleLocalS = _scrData._v3ScaleLocalS;
    _cShadow = _scrData._cShadow;
    
    return true;
  }
}
