/*
 * Declares serializable holders so the inspector can group references: one root object for each
 * screen, the UI and gallery colours, and the music clips.
 */
using UnityEngine;

[System.Serializable]
public class Scenes {
	public GameObject _sceneMenu;
	public GameObject _sceneGameMode;
	public GameObject _sceneGame;
	public GameObject _sceneGallery;
	public GameObject _sceneOptions;
	public GameObject _sceneGameOver;
	public GameObject _sceneLevels;
	public GameObject _sceneLevelsClassic;
	public GameObject _scenePause;
	public GameObject _sceneView;
	public GameObject _sceneInstructions;
	public GameObject _sceneCredits;
	public GameObject _sceneCredits_v2;
	public GameObject _scenePexesso;
	public GameObject _sceneIntro;
}

[System.Serializable]
public class GameColors {
	public Color _buttonLight;
	public Color _buttonDark;
	public Color _buttonLock;
	/// <summary>
	/// Holds one colour per gallery entry, set in the inspector; its length is not fixed here.
	/// </summary>
	public Color[] _galleryCharacters;
}

[System.Serializable]
public class Music {
	public AudioClip _acMusicMenu;
	public AudioClip _acMusicGame;
	public AudioClip _acMusicGame2;
}
