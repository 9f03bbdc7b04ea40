/*
 * Runs the options window. init caches the text config and AudioSource, then the label meshes,
 * then the button scripts, and finally fills the labels with localised strings and sizes; this
 * order matters because prepareTexts writes into meshes cached by initFonts. show enables the
 * window, syncs the music and sound toggles with AppController, plays the show clip and sound, and
 * shows the back button. hide plays the hide clip and sound and sets a flag; Update deactivates
 * the object once the window animation stops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable()]
public class OptionGameObjects
{
	public GameObject _goTitle;
	public GameObject _goMusic;
	public GameObject _goSound;
	public GameObject _goInstructions;
	public GameObject _goCredits;
	public GameObject _goWindow;
	public GameObject _goBtn;
	public AudioClip _acShow;
	public AudioClip _acHide;
}

public class SceneOptions : MonoBehaviour
{
	public OptionGameObjects _gameObjects;
	/// <summary>
	/// Raised by hide and cleared by Deactivate; while set, updateHide waits for the window
	/// animation to stop before switching the object off.
	/// </summary>
	private bool _bDeactivate;	
	private AppController _appController;	
	private GameConfig _gameConfig;
	private TextConfig _textConfig;
	private Animation _animWindow;
	private AudioSource _audioSource;	
	ButtonNavigate _scrBtnBack;
	ButtonControls _scrBtnMusic;
	ButtonControls _scrBtnSounds;
	ButtonControls _scrBtnCredits;
	ButtonControls _scrBtnInstructions;
	private EasyFontTextMesh _fntTitle;
	private EasyFontTextMesh _fntMusic;
	private EasyFontTextMesh _fntSound;
	private EasyFontTextMesh _fntInstuction;
	private EasyFontTextMesh _fntCredits;	
	void Start(){	}
	void Update(){updateHide();}
	void updateHide()
	{
		if(_bDeactivate)
		{
			// Waits frame by frame until windowHide is done, so the window is not cut off
			// mid-animation.
			if(_animWindow.isPlaying)return;
			Deactivate();
		}
	}
	public void init(AppController _AppController)
	{
		_appController = _AppController;
		_gameConfig = _appController.getConfigManager()._confGame;
		_textConfig = _appController.getConfigManager()._confText;
		_audioSource = GetComponent<AudioSource>();				
		initFonts();		
		initComponents();
		prepareTexts();		
	}
	private void initFonts()
	{
		_fntTitle = _gameObjects._goTitle.GetComponent<EasyFontTextMesh>();
		_fntMusic = _gameObjects._goMusic.GetComponent<EasyFontTextMesh>();
		_fntSound = _gameObjects._goSound.GetComponent<EasyFontTextMesh>();
		_fntInstuction = _gameObjects._goInstructions.GetComponent<EasyFontTextMesh>();
		_fntCredits = _gameObjects._goCredits.GetComponent<EasyFontTextMesh>();
	}
	private void initComponents()
	{
		_animWindow = _gameObjects._goWindow.GetComponent<Animation>();
		_scrBtnBack = _gameObjects._goBtn.GetComponent<ButtonNavigate>();
		// Each option's ButtonControls sits on the parent of its label object, not on the label
		// itself.
		_scrBtnMusic = _gameObjects._goMusic.transform.parent.GetComponent<ButtonControls>();
		_scrBtnSounds =	_gameObjects._goSound.transform.parent.GetComponent<ButtonControls>();
		_scrBtnCredits = _gameObjects._goCredits.transform.parent.GetComponent<ButtonControls>();
		_scrBtnInstructions = _gameObjects._goInstructions.transform.parent.GetComponent<ButtonControls>();
		_scrBtnBack.Init();
		_scrBtnMusic.Init();
		_scrBtnSounds.Init();		
		_scrBtnInstructions.Init();
		_scrBtnCredits.Init();
	}
	private void prepareTexts(){
		// Size and string are looked up per TextConfig key, so every label follows the loaded text
		// configuration.
		_fntTitle.Size = _textConfig.getTextHeight(TextConfig._TEXT_OPTIONS);
		_fntTitle.Text= _textConfig.getString(TextConfig._TEXT_OPTIONS);
		_fntMusic.Size = _textConfig.getTextHeight(TextConfig._TEXT_MUSIC);
		_fntMusic.Text= _textConfig.getString(TextConfig._TEXT_MUSIC);
		_fntSound.Size = _textConfig.getTextHeight(TextConfig._TEXT_SOUNDS);
		_fntSound.Text= _textConfig.getString(TextConfig._TEXT_SOUNDS);
		_fntInstuction.Size = _textConfig.getTextHeight(TextConfig._TEXT_INSTRUCTIONS);
		_fntInstuction.Text= _textConfig.getString(TextConfig._TEXT_INSTRUCTIONS);
		_fntCredits.Size = _textConfig.getTextHeight(TextConfig._TEXT_CREDITS);
		_fntCredits.Text= _textConfig.getString(TextConfig._TEXT_CREDITS);
	}
	public void show()
	{
		Activate();		
		// Toggle states are re-read from AppController on each show; the sounds button is set
		// through the same SetEnableMusic call, fed with the sounds flag.
		_scrBtnMusic.SetEnableMusic(_appController.isEnableMusic());
		_scrBtnMusic.ReloadButton();
		_scrBtnSounds.SetEnableMusic(_appController.isEnableSounds());
		_scrBtnSounds.ReloadButton();
		_animWindow.Play("windowShow");
		playAudioClip(_gameObjects._acShow);
		_scrBtnBack.Show();
	}
	public void showWithDelay(float _fDelay)
	{
		// The window appears only after _fDelay seconds; show does the activation when the wait
		// ends.
		StartCoroutine(WaitForShow(_fDelay));
	}
	
	IEnumerator WaitForShow(float _fDelay)
	{		
	    yield return new WaitForSeconds(_fDelay);
	    show();
	}
	
	public void hide()
	{
		_animWindow.Play("windowHide");
		// click sound
		playAudioClip(_gameObjects._acHide);
		_scrBtnBack.Hide();
		// Actual deactivation happens in updateHide once windowHide has finished playing.
		_bDeactivate = true;
	}	
	void Activate(){gameObject.SetActive(true);}
	void Deactivate(){_bDeactivate = false;gameObject.SetActive(false);}
	/// <summary>
	/// Does nothing while sounds are off; otherwise puts the clip on the shared AudioSource and
	/// plays it from the start, replacing any clip still playing.
	/// </summary>
	private void playAudioClip(AudioClip _clip){
		if(!_appController.isEnableSounds())return;
		_audioSource.clip = _clip;
		_audioSource.Play();
	}	
}
