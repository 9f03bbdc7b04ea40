/*
 * Turns level assets and text tables into source text and prints it to the Unity console. Setting
 * _bExportLevels or _bExportTexts in the inspector triggers one export on the next Update. Level
 * export loads each numbered level through ConfigManager and writes a field block plus a LoadLevel
 * switch with one case per level. Text export writes one string element per text id, with a child
 * tag per language.
 */
using UnityEngine;

public class JavaExporter : MonoBehaviour
{
  AppController _appController;
	LevelConfig _configLevel;
  TextConfig _configText;

  /// <summary>
  /// Level numbers run from 1 to _iTotalLevels - 1, so the default of 15 exports levels 1 to 14.
  /// </summary>
  public int _iTotalLevels = 15;
  public int _iActualLevels;

  /// <summary>
  /// Each level is loaded from this path with its number appended, e.g. level 3 from
  /// ".../Stage_J2ME/levels3", and the whole string goes to Resources.Load.
  /// </summary>
  public string _sPathLevels = "Assets/Resources/Levels/Stage_J2ME/levels";
  public string _sFinalPath;
  public bool _bExportLevels;
  public bool _bExportTexts;

  public void Init(AppController _AppController)
  {
    _appController = _AppController;
  }

  void Update()
  {
    if(_bExportLevels)
    {
      // The AppController is found by the GameObject name "1.AppController"; if no object has that
      // name, Find returns null and this line throws.
      Init(GameObject.Find("1.AppController").GetComponent<AppController>());
      // Clearing the flag before exporting makes each tick of the inspector box run the export
      // once instead of on every frame.
      _bExportLevels = !_bExportLevels;
      StartExportLevels();
    }

    if(_bExportTexts)
    {
      Init(GameObject.Find("1.AppController").GetComponent<AppController>());
      _bExportTexts = !_bExportTexts;
      StartExportTexts();
    }
  }

  public void StartExportLevels()
  {
    string[] _sLevels = new string[_iTotalLevels];
    string _iWorldTemp, _iGameTileTemp, _sTemp;
    string _sNewLine = "\t\t\t\t ";
    string _sEndLine = "\nreturn false;\n}\n}";

  		_sTemp = 		"\t\nint[]\t_iWorld;\t\nint[]\t_iGameTile;\t" +
                "\n\t" +
                "\nint      _iTOTAL_ROWS;\t" +
          			"\nint      _iTOTAL_COLS;\t" +
                "\nint      _iStart_Number;\t" +
                "\nint      _iGenerator_Range;\t" +
                "\nint      _iRange_Min;\t" +
                "\nint      _iRange_Max;\t" +
                "\nint      _iMoves;\t" +
                "\nint      _iSeconds;\t" +
          			"\nint      _iMinScore;\t" +
          			"\nint      _iMidScore;\t" +
          			"\nint      _iMaxScore;\t" +
                "\nint      _iGoalValue;\t" +
                "\n\t" +
                "\nbool     _bDisableCreateNew;\t" +
          			"\nbool     _bModeScore;\t" +
          			"\nbool     _bModeMoves;\t" +
          			"\nbool     _bModeTime;\t" +
          			"\nbool     _bModePuzzle;\t" +
          			"\nbool     _bModeMaxValue;\t" +
          "\n" +
          "\npublic bool LoadLevel(int _iLevel) {\n\t\tswitch(_iLevel){";

    // Index 0 of _sLevels is never filled, so it stays null and adds nothing when the array is
    // joined below.
    for(int i = 1; i < _iTotalLevels; i++)
    {
      // The returned object is the shared LevelConfig component, so its fields must be read in
      // this iteration before the next load refills it; a null return makes the reads below throw.
      _configLevel = _appController.getConfigManager().loadLevelWithPathForJ2ME(_sPathLevels+i);

      _sLevels[i] = string.Empty;
      _iWorldTemp = string.Empty;
      _iGameTileTemp = string.Empty;

      for (int j = 0; j < _configLevel._iWorld.Length; j++)
      {
        _iWorldTemp += _configLevel._iWorld[j]+", ";
      }

      for (int k = 0; k < _configLevel._iGameObj.Length; k++)
      {
        _iGameTileTemp += _configLevel._iGameObj[k]+", ";
      }

      // Some target names differ from the LevelConfig fields: _iGameTile takes _iGameObj,
      // _bModeMoves takes _bEnableMoves, _bModeTime takes _bModeTimeDown and _bModeMaxValue takes
      // _bModeMaxValues.
      _sLevels[i] = "\n\t\t\tcase "+i+":"+
                  "\n_iWorld            = new int[]{"+_iWorldTemp+"};"+_sNewLine+
                  "\n_iGameTile         = new int[]{"+_iGameTileTemp+"};"+_sNewLine+ "\n" + _sNewLine+
                  "\n_iTOTAL_ROWS       = "+_configLevel._iTOTAL_ROWS+";"+_sNewLine+
          			  "\n_iTOTAL_COLS       = "+_configLevel._iTOTAL_COLS+";"+_sNewLine+
                  "\n_iStart_Number     = "+_configLevel._iStart_Number+";"+_sNewLine+
                  "\n_iGenerator_Range  = "+_configLevel._iGenerator_Range+";"+_sNewLine+
                  "\n_iRange_Min        = "+_configLevel._iRange_Min+";"+_sNewLine+
                  "\n_iRange_Max        = "+_configLevel._iRange_Max+";"+_sNewLine+
                  "\n_iMoves            = "+_configLevel._iMoves+";"+_sNewLine+
                  "\n_iSeconds          = "+_configLevel._iSeconds+";"+_sNewLine+
          			  "\n_iMinScore         = "+_configLevel._iMinScore+";"+_sNewLine+
          			  "\n_iMidScore         = "+_configLevel._iMidScore+";"+_sNewLine+
          			  "\n_iMaxScore         = "+_configLevel._iMaxScore+";"+_sNewLine+
                  "\n_iGoalValue        = "+_configLevel._iGoalValue+";"+_sNewLine+
                  "\n"+_sNewLine+
                  "\n_bDisableCreateNew = "+_configLevel._bDisableCreateNew+";"+_sNewLine+
          			  "\n_bModeScore        = "+_configLevel._bModeScore+";"+_sNewLine+
          			  "\n_bModeMoves        = "+_configLevel._bEnableMoves+";"+_sNewLine+
          			  "\n_bModeTime         = "+_configLevel._bModeTimeDown+";"+_sNewLine+
          			  "\n_bModePuzzle       = "+_configLevel._bModePuzzle+";"+_sNewLine+
          			  "\n_bModeMaxValue     = "+_configLevel._bModeMaxValues+";\n\t\t\treturn true;";
    }

    for(int i = 0; i < _sLevels.Length; i++)
    {
      _sTemp += _sLevels[i];
    }

    // The default case loads level 1, the first case generated; there is no case 0.
    _sTemp += "\n\t\t\tdefault:\n"+ _sNewLine + "\nLoadLevel(1);" + _sNewLine + "\n\t\t\treturn true;"; 
    _sTemp += _sEndLine;

    Debug.Log(_sTemp);
  }

  public void StartExportTexts()
  {
    // init runs initConfigs again and reloads every config, so the texts read next come from
    // freshly loaded assets.
    _appController.getConfigManager().init();
    _configText = _appController.getConfigManager()._confText;

    string[] _sLang = new string[7];
    string[] _iLang = new string[7];
    string _sIndexedText = "\n\t<string id=\"\" index=\"\">";
    string _sEndIndexedText = "\n\t</string>\n";
    string _iTemp = string.Empty;

    _sLang[0] = "\n\t\t<sk>";
    _iLang[0] = "</sk>";
    _sLang[1] = "\n\t\t<en>";
    _iLang[1] = "</en>";
    _sLang[2] = "\n\t\t<de>";
    _iLang[2] = "</de>";
    _sLang[3] = "\n\t\t<fr>";
    _iLang[3] = "</fr>";
    _sLang[4] = "\n\t\t<pt>";
    _iLang[4] = "</pt>";
    _sLang[5] = "\n\t\t<es>";
    _iLang[5] = "</es>";
    _sLang[6] = "\n\t\t<it>";
    _iLang[6] = "</it>";

    // Exports text ids 41 through 73, 33 entries, each with all seven language tags.
    for(int i = 41; i < 74; i++)
    {
      _iTemp += _sIndexedText;
      for(int j = 0; j < 7; j++)
      {
        _iTemp += _sLang[j];
        // Line breaks inside a text become spaces and the text is upper-cased, so each translation
        // stays on its tag's line.
        _iTemp += _configText.getString(i, j).Replace("\n", " ").ToUpper();
        _iTemp += _iLang[j];
      }
      _iTemp += _sEndIndexedText;
    }

    Debug.Log(_iTemp);
  }
}
