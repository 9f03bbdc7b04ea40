/*
 * Start calls generateDefaultLevel, whose body is empty; no method here does any work.
 */
using UnityEngine;

public class ConfigsGenerator : MonoBehaviour 
{

  void Start () 
  {
    generateDefaultLevel();
  }
  
  void Update () 
  {
    
  }
  
  void generateConfigs()  
  {
  }
  
  void generateDefaultLevel() 
  {
  }
}
