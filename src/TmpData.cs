/*
 * Static fields carry level and score state without any instance; createLoadedWorld fills the tile
 * array and the score from a JSON string.
 */
using UnityEngine;
using SimpleJSON;

public class TmpData
{	
  public static int _iLevelReference;
  public static int _iLevelId;
  public static int _iEarnedStars;
  public static int _iUblockedCharID;
  public static bool _bClassic;
  public static string _sPath;
  public static int[] _iGameObj;
  public static int _iScore;
  
  public static void resetTmpData() {
    // Only _iLevelId is reset, to -999; the other fields keep their values.
    _iLevelId = -999;
  }
  
  public static bool createLoadedWorld(string _sLevel) {
    JSONNode _node = JSONNode.Parse(_sLevel);
    if(_node["tiles"] != null) {
      _iGameObj = new int[_node["tiles"].Count];
      for(int i = 0; i< _node["tiles"].Count; i++) {
        _iGameObj[i] = _node["tiles"][i].AsInt;
      }
    } else {
      return false;
    }
    
    // Tiles are stored before the score is checked, so input with "tiles" but no "score" returns
    // false yet has already replaced _iGameObj.
    if(_node["score"] != null) {
      _iScore = _node["score"].AsInt;
    } else {
      return false;
    }
    
    return true;
  }
}
