using System;
using UnityEngine;

/// <summary>
/// Inspector-assigned panel roots. AppController fetches each scene script from these in
/// initScenesScipts.
/// </summary>
[Serializable()]
public class Scenes
{
    public GameObject _sceneMenu;
    public GameObject _sceneGame;
    public GameObject _sceneGameMode;
    public GameObject _scenePause;
    public GameObject _sceneOptions;
    public GameObject _sceneCredits;
    public GameObject _sceneGallery;
    public GameObject _sceneLevels;
	public GameObject _sceneLevelsClassic;
    public GameObject _sceneInstructions;
    public GameObject _sceneGameOver;
    public GameObject _sceneView;
	public GameObject _scenePexesso;
}
