/*
 * Runs the in-game pause window. init caches the text config, every button script, the window
 * Animation, the AudioSource and the label meshes, initialises the buttons, then writes localised
 * texts and sizes into the labels. Show enables the object, plays the window clip and show sound,
 * syncs the music and sound toggles with AppController and shows the back and home buttons. Hide
 * plays the hide clip and sound, hides those two buttons and disables the object in the same call.
 */
using UnityEngine;
[System.Serializable()]
public class GamePauseGameObjects
{
	public GameObject _goBtnBack;
	public GameObject _goBtnHome;	
	public GameObject _goBtnRestart;
	public GameObject _goBtnSounds;
	public GameObject _goBtnMusic;
	public GameObject _goBtnInstruction;
	public GameObject _goBtnResume;

	public GameObject _goFntTitle;
	public GameObject _goFntRestart;
	public GameObject _goFntMusic;
	public GameObject _goFntSounds;
	public GameObject _goFntInstr;
	public GameObject _goFntResume;
	public GameObject _goWindow;
	public AudioClip _acShow;
	public AudioClip _acHide;
}
public class ScenePause : MonoBehaviour
{
	private AppController _appController;
	public GamePauseGameObjects _gameObjects;	
	private TextConfig _textConfig;
	private Animation _animWin;
	private AudioSource _audioSource;
	private ButtonNavigate _scrBtnBack;
	private ButtonNavigate _scrBtnHome;
	private ButtonControls _scrBtnRestart;
	private ButtonControls _scrBtnMusic;
	private ButtonControls _scrBtnSounds;
	private ButtonControls _scrBtnInstrucions;
	private ButtonControls _scrBtnResume;
	private EasyFontTextMesh _fntTitle;
	private EasyFontTextMesh _fntRestart;
	private EasyFontTextMesh _fntMusic;
	private EasyFontTextMesh _fntSound;
	private EasyFontTextMesh _fntInstuction;
	private EasyFontTextMesh _fntResume;	
	public void init(AppController _controller)
	{
		_appController = _controller;
		_textConfig = _appController.getConfigManager()._confText;
		// init must run before Show or Hide, which rely on the components cached here;
		// prepareTexts also needs the font meshes fetched here.
		initComponents();
		prepareTexts();
	}
	private void initComponents()
	{
		_scrBtnBack = _gameObjects._goBtnBack.GetComponent<ButtonNavigate>();
		_scrBtnHome = _gameObjects._goBtnHome.GetComponent<ButtonNavigate>();
		// Restart, instructions and resume controls are only fetched and initialised here; Show
		// and Hide animate just the back and home buttons.
		_scrBtnRestart = _gameObjects._goBtnRestart.GetComponent<ButtonControls>();
		_scrBtnMusic = _gameObjects._goBtnMusic.GetComponent<ButtonControls>();
		_scrBtnSounds =	_gameObjects._goBtnSounds.GetComponent<ButtonControls>();
		_scrBtnInstrucions = _gameObjects._goBtnInstruction.GetComponent<ButtonControls>();
		_scrBtnResume = _gameObjects._goBtnResume.GetComponent<ButtonControls>();
		_animWin = _gameObjects._goWindow.GetComponent<Animation>();
		_audioSource = GetComponent<AudioSource>();
		// Label meshes live on separate GameObjects from the buttons, each assigned through
		// _gameObjects.
		_fntTitle = _gameObjects._goFntTitle.GetComponent<EasyFontTextMesh>();
		_fntRestart = _gameObjects._goFntRestart.GetComponent<EasyFontTextMesh>();
		_fntMusic = _gameObjects._goFntMusic.GetComponent<EasyFontTextMesh>();
		_fntSound = _gameObjects._goFntSounds.GetComponent<EasyFontTextMesh>();
		_fntInstuction = _gameObjects._goFntInstr.GetComponent<EasyFontTextMesh>();
		_fntResume = _gameObjects._goFntResume.GetComponent<EasyFontTextMesh>();
		_scrBtnBack.Init();
		_scrBtnHome.Init();
		_scrBtnRestart.Init();
		_scrBtnMusic.Init();
		_scrBtnSounds.Init();
		_scrBtnInstrucions.Init();
		_scrBtnResume.Init();
	}
	void Update()
	{
	}	
	private void prepareTexts(){
		// Each label takes its height and string from the same TextConfig key, so size and text
		// always match the active configuration.
		_fntTitle.Size = _textConfig.getTextHeight(TextConfig._TEXT_PAUSE);
		_fntTitle.Text= _textConfig.getString(TextConfig._TEXT_PAUSE);
		_fntMusic.Size = _textConfig.getTextHeight(TextConfig._TEXT_MUSIC);
		_fntMusic.Text= _textConfig.getString(TextConfig._TEXT_MUSIC);
		_fntSound.Size = _textConfig.getTextHeight(TextConfig._TEXT_SOUNDS);
		_fntSound.Text= _textConfig.getString(TextConfig._TEXT_SOUNDS);
		_fntInstuction.Size = _textConfig.getTextHeight(TextConfig._TEXT_INSTRUCTIONS);
		_fntInstuction.Text= _textConfig.getString(TextConfig._TEXT_INSTRUCTIONS);
		_fntRestart.Size = _textConfig.getTextHeight(TextConfig._TEXT_RESTART);
		_fntRestart.Text= _textConfig.getString(TextConfig._TEXT_RESTART);
		_fntResume.Size = _textConfig.getTextHeight(TextConfig._TEXT_RESUME);
		_fntResume.Text= _textConfig.getString(TextConfig._TEXT_RESUME);
		
	}
	public void Show()
	{
		// The object is enabled first, because an Animation on an inactive GameObject does not
		// play.
		gameObject.SetActive(true);
		_animWin.Play("windowShow");		
		playAudioClip(_gameObjects._acShow);
		// Toggle visuals are refreshed from AppController each time the pause window opens; the
		// sounds button also uses SetEnableMusic, with the sounds flag.
		_scrBtnMusic.SetEnableMusic(_appController.isEnableMusic());
		_scrBtnMusic.ReloadButton();
		_scrBtnSounds.SetEnableMusic(_appController.isEnableSounds());
		_scrBtnSounds.ReloadButton();
		_scrBtnBack.Show();
		_scrBtnHome.Show();
	}
	public void Hide()
	{
		_animWin.Play("windowHide");
		playAudioClip(_gameObjects._acHide);
		_scrBtnBack.Hide();
		_scrBtnHome.Hide();
		// The object is turned off in this same call, with no wait for windowHide to finish as in
		// SceneOptions.
		gameObject.SetActive(false);
	}	
	/// <summary>
	/// Skipped entirely while sounds are disabled; otherwise the clip replaces whatever the shared
	/// AudioSource holds and plays from the start.
	/// </summary>
	private void playAudioClip(AudioClip _clip){
		if(!_appController.isEnableSounds())return;
		_audioSource.clip = _clip;
		_audioSource.Play();
	}
}
