/*
 * Static logging wrappers prefix each message with the script and method names, as "Script -
 * Method - Message", and write nothing unless _bEnableLogging is set.
 */
using UnityEngine;

public class Util : ScriptableObject 
{
  /// <summary>
  /// A static bool auto-property starts false, so nothing is logged until some code sets it true.
  /// </summary>
  public static bool _bEnableLogging { get; set; }
  
	public static void WriteLog(string _sScript = "Undefined", string _sMethod = "Undefined", string _sMessage = "Test Log")
	{
    if(_bEnableLogging) {
      Debug.Log(_sScript+" - "+_sMethod+" - "+_sMessage);
    }
	}

	public static void WriteWarning (string _sScript = "Undefined", string _sMethod = "Undefined", string _sMessage = "Test Warning")
	{
    if(_bEnableLogging) {
      Debug.LogWarning(_sScript + " - " + _sMethod + " - " + _sMessage);
    }
	}

	public static void WriteError (string _sScript = "Undefined", string _sMethod = "Undefined", string _sMessage = "Test Error")
	{
    if(_bEnableLogging) {
      Debug.LogError(_sScript + " - " + _sMethod + " - " + _sMessage);
    }
	}
  
	/// <summary>
	/// Writes at plain Debug.Log level, the same as WriteLog, not as an error.
	/// </summary>
	public static void WriteException(string _sScript = "Undefined", string _sMethod = "Undefined", string _sMessage = "Test Exception") {
    if(_bEnableLogging) {
      Debug.Log(_sScript + " - " + _sMethod + " - " + _sMessage);
    }
	}
}
