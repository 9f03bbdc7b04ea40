/*
 * Holds the application settings as a ScriptableObject asset whose public fields Unity serializes
 * and shows in the inspector. AppConfig.loadConfig loads it from Resources/Configs/_configApp and
 * copies the values into its own properties, and ConfigManager passes the Device paths to
 * Resources.Load.
 */
using UnityEngine;

public class AppConfigData : ScriptableObject
{
  public int _iSecurity;
  public string _sApplicationName;
  public string _sApplicationReleaseVersion;
  public string _sApplicationBuildVersion;
  public string _sSecurity;
  public string _sSecurityVector;
  public string _sLevelType;
  public string _sSaveScore;
  public string _sSaveLevel;
  public string _sSaveActualStoryLevel;
  public string _sSaveActualScoreLevel;
  public string _sPathConfigAppEditor;
  public string _sPathConfigAppDevice;
  public string _sPathConfigGameEditor;
  public string _sPathConfigGameDevice;
  public string _sPathConfigLevelEditor;
  public string _sPathConfigLevelDevice;
  public string _sPathConfigTextsEditor;
  public string _sPathConfigTextsDevice;
  public string _sPathLevelsEditor;
  public string _sPathLevelsDevice;
  public string _sPathClassicLevelEditor;
  public string _sPathClassicLevelDevice;
}
