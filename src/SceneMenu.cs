/*
 * Controls the main menu's logo and four navigation buttons. init must run first: it caches config
 * and the ButtonNavigate scripts and initialises each button. show enables the object, optionally
 * plays the logo clip, shows the buttons and starts a looping pulse on the play button that Update
 * maintains. The delayed variants wrap show and hide in coroutines; hideWithDelay starts the hide
 * animations at once and turns the object off after the delay.
 */
using UnityEngine;
using System.Collections;
[System.Serializable()]
public class MenuGameObjects
{
	public GameObject _goLogo;
	public GameObject _goBtnPlay;
	public GameObject _goBtnGallery;
	public GameObject _goBtnOptions;
	public GameObject _goBtnQuit;
}
public class SceneMenu : MonoBehaviour 
{
	public MenuGameObjects _gameObjects;
	private bool _bDeactivate;
	private bool _bStartPulse;
	private AppController _appController;
	private Animation _animLogo;	
	private GameConfig _gameConfig;
	private TextConfig _textConfig;	
	private ButtonNavigate _scrBtnPlay;
	private ButtonNavigate _scrBtnGallery;
	private ButtonNavigate _scrBtnOptions;
	private ButtonNavigate _scrBtnQuit;
	void Update()
	{		
		// Keeps the pulse looping: on every frame the play button is idle while the flag is set,
		// the pulse clip is started again.
		if(_bStartPulse && !_scrBtnPlay.isAnimating())
		{
			_scrBtnPlay.PlayAnimationClipComponentByName("btnPlayPulse");
		}
	}
	public void init(AppController _controller)
	{
		_appController = _controller;
		_gameConfig = _appController.getConfigManager()._confGame;
		_textConfig = _appController.getConfigManager()._confText;
		_scrBtnPlay = _gameObjects._goBtnPlay.GetComponent<ButtonNavigate>();
		_scrBtnGallery = _gameObjects._goBtnGallery.GetComponent<ButtonNavigate>();
		_scrBtnOptions = _gameObjects._goBtnOptions.GetComponent<ButtonNavigate>();
		_scrBtnQuit = _gameObjects._goBtnQuit.GetComponent<ButtonNavigate>();
		_scrBtnPlay.Init();
		_scrBtnGallery.Init();
		_scrBtnOptions.Init();
		_scrBtnQuit.Init();
		_animLogo = _gameObjects._goLogo.GetComponent<Animation>();
	}
	public void show(bool _bLogo)
	{
		Activate();		
		if(_bLogo){_animLogo.Play();}
		_scrBtnPlay.Show();
		// The gallery button shows a notification marker when the achievement controller reports
		// something new.
		_scrBtnGallery.ShowWithNotification(_appController.getAchievementController().isNewNotification());
		_scrBtnOptions.Show();
		_scrBtnQuit.Show();
		_bStartPulse = true;
	}

	public void Hide(bool _bLogo)
	{
		_scrBtnPlay.Hide();
		_scrBtnGallery.Hide();
		_scrBtnOptions.Hide();
		_scrBtnQuit.Hide();
		if(_bLogo){_animLogo.Play("hideLogo");}		
	}
	public void showWithDelay(float _fDelay,bool _bLogo)
	{
		// Activated first, since a coroutine cannot be started on an inactive GameObject.
		Activate();
		StartCoroutine(WaitForShow(_fDelay,_bLogo));
	}
	public void hideWithDelay(float _fDelay,bool _bLogo)
	{
		// A coroutine cannot be started on an inactive GameObject, so an already hidden menu is
		// left untouched.
		if( !gameObject.activeInHierarchy )return;
		Hide(_bLogo);			
		// Deactivation is deferred by _fDelay seconds so the hide animations started above can
		// play.
		StartCoroutine(WaitForHide(_fDelay));
	}
	IEnumerator WaitForShow(float _fDelay,bool _bLogo)
	{		
	    yield return new WaitForSeconds(_fDelay);
	    show(_bLogo);
	}
	IEnumerator WaitForHide(float _fDelay)
	{
		yield return new WaitForSeconds(_fDelay);
		Deactivate();
	}
	public void hide()
	{
		// Switches the menu off immediately, with no hide animations.
		Deactivate();
	}
	void Activate(){gameObject.SetActive(true);}
	void Deactivate(){_bDeactivate = false;gameObject.SetActive(false);}
	
}
