/*
 * Reads the application settings asset from Resources and copies every field into this component's
 * properties. Other scripts then read names, versions, save keys and resource paths from here
 * rather than from the asset. ConfigManager calls loadConfig before any other config, because
 * GameConfig and the text loader build their asset paths from the Device path properties set here.
 * Until loadConfig runs, every property keeps its type default.
 */
using UnityEngine;

public class AppConfig : MonoBehaviour 
{
  AppConfigData _scrData;
  
  public int _iSecurity {get;set;}
  public string _sApplicationName {get;set;}
  public string _sApplicationReleaseVersion {get;set;}
  public string _sApplicationBuildVersion {get;set;}
  public string _sSecurity {get;set;}
  public string _sSecurityVector {get;set;}
  public string _sLevelType {get;set;}
  public string _sSaveScore {get;set;}
  public string _sSaveLevel {get;set;}
  public string _sSaveActualStoryLevel {get;set;}
  public string _sSaveActualScoreLevel {get;set;}
  
  //Paths
  public string _sPathGameConfigEditor {get;set;}
  public string _sPathGameConfigDevice {get;set;}
  
  public string _sPathLevelConfigEditor {get;set;}
  public string _sPathLevelConfigDevice {get;set;}
  
  public string _sPathConfigTextsEditor {get;set;}
  public string _sPathConfigTextsDevice {get;set;}
  
  public string _sPathLevelsEditor {get;set;}
  public string _sPathLevelsDevice {get;set;}
  
  public string _sPathClassicLevelEditor {get;set;}
  public string _sPathClassicLevelDevice {get;set;}
  
  [SerializeField]
  public void loadConfig()
  {
    // The asset must exist at Resources/Configs/_configApp; if the load gives null, the first
    // field read below throws.
    _scrData = Resources.Load("Configs/_configApp", typeof(AppConfigData)) as AppConfigData;
    
    _iSecurity = _scrData._iSecurity;
    _sApplicationName = _scrData._sApplicationName;
    _sApplicationReleaseVersion = _scrData._sApplicationReleaseVersion;
    _sApplicationBuildVersion = _scrData._sApplicationBuildVersion;
    _sSecurity = _scrData._sSecurity;
    _sSecurityVector = _scrData._sSecurityVector;
    _sLevelType = _scrData._sLevelType;
    _sSaveScore = _scrData._sSaveScore;
    _sSaveLevel = _scrData._sSaveLevel;
    _sSaveActualStoryLevel = _scrData._sSaveActualStoryLevel;
    _sSaveActualScoreLevel = _scrData._sSaveActualScoreLevel;
  
    // Asset field names put "Config" before the area (_sPathConfigGameEditor), while these
    // properties put it after (_sPathGameConfigEditor); the asset's _sPathConfigAppEditor and
    // _sPathConfigAppDevice are not copied.
    _sPathGameConfigEditor = _scrData._sPathConfigGameEditor;
    _sPathGameConfigDevice = _scrData._sPathConfigGameDevice;
    _sPathLevelConfigEditor = _scrData._sPathConfigLevelEditor;
    _sPathLevelConfigDevice = _scrData._sPathConfigLevelDevice;
    _sPathLevelsEditor = _scrData._sPathLevelsEditor;
    _sPathLevelsDevice = _scrData._sPathLevelsDevice;
    _sPathClassicLevelEditor = _scrData._sPathClassicLevelEditor;
    _sPathClassicLevelDevice = _scrData._sPathClassicLevelDevice;
    _sPathConfigTextsEditor = _scrData._sPathConfigTextsEditor;
    _sPathConfigTextsDevice = _scrData._sPathConfigTextsDevice;
  }
}
