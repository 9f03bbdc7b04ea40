/*
 * Gathers the four config components on this GameObject and loads them in a fixed order:
 * application settings first, then game settings and texts, whose asset paths come from the
 * application settings. Start runs this once and then sets _bIsInited. Level loading reuses the
 * single LevelConfig component and refills it from a level asset on each request.
 */
using UnityEngine;

public class ConfigManager : MonoBehaviour 
{
  public AppConfig _confApp {get;set;}
  public GameConfig _confGame {get;set;}
  public LevelConfig _confLevel {get;set;}
  public TextConfig _confText {get;set;}
  public bool _bIsInited;
	
	void Start () 
  {
    init();
	}
	
  public void init() {
    initConfigs();
    load();
    _bIsInited = true;
  }
  
  public void initConfigs() {
    // GetComponent looks only at this GameObject, so all four components must sit beside
    // ConfigManager; a missing one is only logged, and any later call on it throws.
    _confApp = transform.GetComponent<AppConfig>();
    _confGame = transform.GetComponent<GameConfig>();
    _confLevel = transform.GetComponent<LevelConfig>();
    _confText = transform.GetComponent<TextConfig>();
    if(_confApp == null) {
      Debug.Log("_confApp is null");
    }
    
    if(_confGame == null) {
      Debug.Log("_confGame is null");
    }
    
    if(_confLevel == null) {
      Debug.Log("_confLevel is null");
    }
    
    if(_confText == null) {
      Debug.Log("_confText is null");
    }
  }
  
  void load()  
  {
    // Order matters: AppConfig.loadConfig fills the Device paths that the two following loads
    // read. The bool result of GameConfig.loadConfig is not checked.
    _confApp.loadConfig();
    _confGame.loadConfig(_confApp);
    loadTexts();
  }
	
	/// <summary>
	/// _bIsClassic picks which AppConfig folder prefix is put in front of _sPath. The result is the
	/// shared _confLevel component, so the next call overwrites what an earlier caller holds; null
	/// means _bLevelWasLoaded stayed false.
	/// </summary>
	public LevelConfig loadLevelWithPath(string _sPath, bool _bIsClassic) 
	{
    LevelConfigData _scrData;
    if(_bIsClassic) {
      _scrData = Resources.Load(_confApp._sPathClassicLevelDevice + _sPath, typeof(LevelConfigData)) as LevelConfigData;
    } else {
      _scrData = Resources.Load(_confApp._sPathLevelsDevice + _sPath, typeof(LevelConfigData)) as LevelConfigData;
    }

    _confLevel.loadLevelFromAssetData(_scrData, _confGame);

    if(_confLevel._bLevelWasLoaded) {
      return _confLevel;
    }
		
    return null;
	}
  
	/// <summary>
	/// Uses _sPath as the whole Resources path with no prefix; on failure it logs the path before
	/// returning null.
	/// </summary>
	public LevelConfig loadLevelWithPathForJ2ME(string _sPath) 
	{
    LevelConfigData _scrData;
    _scrData = Resources.Load(_sPath, typeof(LevelConfigData)) as LevelConfigData;

    _confLevel.loadLevelFromAssetData(_scrData, _confGame);
    if(_confLevel._bLevelWasLoaded) {
      return _confLevel;
    } 

    Debug.Log("path: " + _sPath);
    Debug.Log("level is null");

    return null;
  }

	
  public TextConfig loadTexts() {
    TextConfigData _scrData = Resources.Load(_confApp._sPathConfigTextsDevice, typeof(TextConfigData)) as TextConfigData;
    _confText.loadConfig(_scrData);
    return _confText;
  }
}
