/*
 * Drives a level-select screen. Init caches config, the back button and the window and logo
 * animations, reloads registered buttons, then hides the object. ButtonLevel instances add
 * themselves through registerButton, and Show reloads them and plays the intro clips. Hide plays
 * the outro clips and raises a flag that Update polls, so the GameObject is deactivated only after
 * the window animation has finished.
 */
using UnityEngine;
using System.Collections;

public class SceneLevels : MonoBehaviour 
{	
	// Components
	public SceneLevelsComponent _components;
	private AppController _appController;	
	private System.Collections.ArrayList _alLevelBtn;
	// Helpers
	private bool _bDeactivate;
	private Animation _animationWindow;
	private Animation _animationLogo;
	ButtonNavigate _scrBtnBack;
	GameConfig _gameConfig;
	TextConfig _textConfig;
	void Update()
	{
		if(_bDeactivate)
		{
			if(!_animationWindow.isPlaying)Deactivate();
		}
	}	
	
	public void Init(AppController _AppController)
	{
		_appController = _AppController;
		_gameConfig = _appController.getConfigManager()._confGame;
		_textConfig = _appController.getConfigManager()._confText;
		_scrBtnBack = _components._goBtnBack.GetComponent<ButtonNavigate>();
		_scrBtnBack.Init();
		_animationWindow = _components._goContetnt.GetComponent<Animation>();
		_animationLogo = _components._goLogo.GetComponent<Animation>();
		if(_alLevelBtn==null)_alLevelBtn = new System.Collections.ArrayList();
		ReloadContent();
		Deactivate();
	}

	public void registerButton(ButtonLevel _btn)
	{
		// Created lazily so a button registering before Init still has a list; duplicates are
		// ignored so each button is reloaded once.
		if(_alLevelBtn==null)_alLevelBtn = new System.Collections.ArrayList();
		if(!_alLevelBtn.Contains(_btn))
		{
			_alLevelBtn.Add(_btn);
		}
	}

	private void ReloadContent()
	{
		// Starts at the configured _iStartValue, so buttons at lower indices are not reloaded;
		// with _iStartValue 1 and three buttons, only indices 1 and 2 reload.
		for(int a=_appController.getConfigManager()._confGame._iStartValue;a<_alLevelBtn.Count;a++)
		{
			(_alLevelBtn[a] as ButtonLevel).reload();
		}
	}
	// visibility handling
	public void Show(bool _bShowLogo=false)
	{		
		Activate();
		_bDeactivate = false;
		ReloadContent();
		_scrBtnBack.Show();
		_animationWindow.Play("levelsShow");
		if(!_bShowLogo)
			_animationLogo.Play("logoScaleDown");
		else
			_animationLogo.Play("logoMoveDown");
	}
	public void Hide(bool _bHideLogo=false)
	{
		_scrBtnBack.Hide();
		_animationWindow.Play("levelsHide");
		if(!_bHideLogo)
			_animationLogo.Play("logoScaleUp");
		else
			_animationLogo.Play("logoMoveUp");
		_bDeactivate = true;
	}
		
	void Activate(){gameObject.SetActive(true);}
	void Deactivate(){_bDeactivate = false;gameObject.SetActive(false);}
	// getters
	public AppController getAppController(){return _appController;}
}
