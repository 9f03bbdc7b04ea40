/*
 * Drives a level-select screen with the same flow as SceneLevels. Init caches config, the back
 * button and the content and logo Animation components, reloads registered buttons and hides
 * itself. Show reactivates the object, shows the back button before reloading buttons, and plays
 * intro clips picked by the logo flag. Hide plays the matching outro clips and leaves deactivation
 * to Update once the window clip stops.
 */
using UnityEngine;
using System.Collections;

[System.Serializable()]
public class SceneLevelsClassicComponent
{
	public GameObject _goContetnt;
	public GameObject _goLogo;
	public GameObject _goBtnBack;
	public GameObject _goLockedLevel;
}
public class SceneLevelsClassic : MonoBehaviour 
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
		// Lazily creates the list so registration works even before Init, and skips a button
		// already present.
		if(_alLevelBtn==null)_alLevelBtn = new System.Collections.ArrayList();
		if(!_alLevelBtn.Contains(_btn))
		{
			_alLevelBtn.Add(_btn);
		}
	}

	private void ReloadContent()
	{
		// Indices below _iStartValue are skipped; with _iStartValue 2 and five buttons, only
		// indices 2, 3 and 4 are reloaded.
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
		_scrBtnBack.Show();
		ReloadContent();
		_animationWindow.Play("levelsShow");
		// False scales the logo down, true moves it down; Hide mirrors this with the scale-up and
		// move-up clips.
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
		// Update performs the actual deactivation once levelsHide has finished playing.
		_bDeactivate = true;
	}
		
	void Activate(){gameObject.SetActive(true);}
	void Deactivate(){_bDeactivate = false;gameObject.SetActive(false);}
	// getters
	public AppController getAppController(){return _appController;}
}
