/*
 * Serialized asset holding the game settings, loaded through Resources from AppConfig's
 * _sPathGameConfigDevice. GameConfig.loadConfig copies it field by field into same-named
 * properties, and every field here has a matching property there. Adding a setting therefore needs
 * the field, the property and the copy line.
 */
using UnityEngine;

public class GameConfigData : ScriptableObject
{
  public bool _bWaitForExplosion;
  public float _fSpeed;
  public float _fHintDelay;
  public float _fTileHeight;
  public float _fTileWidth;
  public float _fIndexZ;
  public int _iTOTAL_COLS;
  public int _iTOTAL_ROWS;
  public int _iDefIntVal;
  public int _iDefNegIntVal;
  public int _iMultiplicator;
  public int _iStartValue;
  public string _sGalleryChars;
  public string _sGalleryCharsRef;
  public string _sGameObjBackground;
  public string _sGameObjCharacters;
  public string _sStaticGameObjName;
  public string _sSeparator;
  public string _sWorldSpriteNameD;
  public string _sWorldSpriteNameL;
  public string _sWorldSpriteNameS;
  public string _sWorldBlockName;
  public Vector3 _v3Scale;
  public Vector3 _v3ScaleInv;
  public Vector3 _v3ScaleBase;
  public Vector3 _v3ScaleLocal;
  public Vector3 _v3ScaleBaseS;
  public Vector3 _v3ScaleLocalS;
  public Color _cShadow;
}
