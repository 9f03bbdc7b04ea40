/*
 * Drives a menu screen of mode buttons and a logo. Init must run first: it caches the
 * ButtonNavigate, text mesh and Animation components from the inspector references in
 * GameModeComponents and fills the labels from the text config. Show and Hide then call each
 * button's own show or hide. showWithDelay and hideWithDelay wrap these in coroutines that switch
 * the whole object on or off around the delay.
 */
using UnityEngine;
using System.Collections;
using System;


/// <summary>
/// Serializable so Unity shows these references as one nested block in the inspector; the fields
/// read in initComponents and Show must be assigned there, since GetComponent and SetActive are
/// called on them without null checks.
/// </summary>
[Serializable]
public class GameModeComponents
{
	public GameObject _goBtnBack = null;
	public GameObject _goBtnStory = null;
	public GameObject _goBtnStoryContentUnlocked = null;
	public GameObject _goBtnStoryContentLocked = null;
	public GameObject _goBtnClassic = null;
	public GameObject _goBtnGallery = null;
	public GameObject _goBtnOptions = null;
	public GameObject _goFntClassic = null;
	public GameObject _goFntStoryLocked = null;
	public GameObject _goFntStory = null;
	public GameObject _goLogo = null;
}

public class SceneGameMode : MonoBehaviour 
{
	public GameModeComponents _components = null;
	private AppController _appController = null;
	private TextConfig _texts = null;

	private Animation _animationLogo = null;

	private ButtonNavigate _scrBtnBack = null;
	private ButtonNavigate _scrBtnClassic = null;
	private ButtonNavigate _scrBtnStory = null;
	private ButtonNavigate _scrBtnGallery = null;
	private ButtonNavigate _scrBtnOptions = null;

	private EasyFontTextMesh _fntClassic = null;
	private EasyFontTextMesh _fntStoryLocked = null;
	private EasyFontTextMesh _fntStory = null;

	void Update () 
	{

	}

	public void Init(AppController _AppContoller)
	{
		_appController = _AppContoller;
		_texts = _appController.getConfigManager()._confText;

		initComponents();
		prepareTexts();
	}

	private void initComponents ()
	{
		// The back button's script is cached but not initialised like the other four buttons, and
		// its object is switched off here.
		_scrBtnBack = _components._goBtnBack.GetComponent<ButtonNavigate>();
		_components._goBtnBack.SetActive(false);

		_scrBtnClassic = _components._goBtnClassic.GetComponent<ButtonNavigate>();
		_scrBtnStory = _components._goBtnStory.GetComponent<ButtonNavigate>();
		_scrBtnGallery = _components._goBtnGallery.GetComponent<ButtonNavigate>();
		_scrBtnOptions = _components._goBtnOptions.GetComponent<ButtonNavigate>();

		_fntClassic = _components._goFntClassic.GetComponent<EasyFontTextMesh>();
		_fntStoryLocked = _components._goFntStoryLocked.GetComponent<EasyFontTextMesh>();
		_fntStory = _components._goFntStory.GetComponent<EasyFontTextMesh>();

		_animationLogo = _components._goLogo.GetComponent<Animation>();

		_scrBtnClassic.Init();
		_scrBtnStory.Init();
		_scrBtnGallery.Init();
		_scrBtnOptions.Init();
	}

	private void prepareTexts ()
	{
		//Story
		_fntStory.Size = _texts.getTextHeight(TextConfig._TEXT_STORY);
		_fntStory.Text = _texts.getString(TextConfig._TEXT_STORY);

		//Classic
		_fntClassic.Size = _texts.getTextHeight(TextConfig._TEXT_CLASSIC);
		_fntClassic.Text =_texts.getString(TextConfig._TEXT_CLASSIC);

		//Locked Text
		_fntStoryLocked.Size = _texts.getTextHeight(TextConfig._TEXT_STORY);
		_fntStoryLocked.Text =_texts.getString(TextConfig._TEXT_STORY);
	}

	public void Show (bool _bLogo, bool _bHide = false)
	{
		gameObject.SetActive(true);

		_scrBtnClassic.Show();

		// Picks which of the two story-button contents is visible from the achievement check, so
		// exactly one of them is active afterwards.
		if(_appController.getAchievementController().IsWarriorUnlocked(6))
		{
			_components._goBtnStoryContentLocked.SetActive(false);
			_components._goBtnStoryContentUnlocked.SetActive(true);
		}
		else
		{
			_components._goBtnStoryContentLocked.SetActive(true);
			_components._goBtnStoryContentUnlocked.SetActive(false);
		}

		_scrBtnStory.Show();
		// The gallery button gets the achievement controller's new-notification flag, so its
		// notification state is refreshed on every Show.
		_scrBtnGallery.ShowWithNotification(_appController.getAchievementController().isNewNotification());
		_scrBtnOptions.Show();

		// _bHide selects the clip: false plays logoScaleUp and true plays logoShow. With _bLogo
		// false the logo is left as it is.
		if(_bLogo)
		{
			if(!_bHide)
				_animationLogo.Play("logoScaleUp");
			else
				_animationLogo.Play("logoShow");
		}
	}

	/// <summary>
	/// Hides the four mode buttons without deactivating the object; the logo hide clip plays only
	/// when _bShow is true.
	/// </summary>
	public void Hide (bool _bLogo, bool _bShow = false)
	{
		_scrBtnClassic.Hide();
		_scrBtnStory.Hide();
		_scrBtnGallery.Hide();
		_scrBtnOptions.Hide();
		
		if(_bShow)
			_animationLogo.Play("hideLogo");
	}
	
	/// <summary>
	/// Activate comes first because Unity cannot start a coroutine on an inactive GameObject. In
	/// hideWithDelay the buttons start hiding at once, while the object stays active for _fDelay
	/// seconds before it is switched off.
	/// </summary>
	public void showWithDelay (float _fDelay, bool _bLogo) { Activate(); StartCoroutine(WaitForShow(_fDelay, _bLogo)); }
	public void hideWithDelay (float _fDelay, bool _bLogo, bool _bShow = false) { Hide(_bLogo, _bShow); StartCoroutine(WaitForHide(_fDelay)); }
	
	/// <summary>
	/// The delayed show always passes _bShow as false, so it plays logoScaleUp whenever _bLogo is
	/// true.
	/// </summary>
	private IEnumerator WaitForShow (float _fDelay, bool _bLogo, bool _bShow = false)
	{
		yield return new WaitForSeconds(_fDelay);
		Show(_bLogo, _bShow);
	}
	
	private IEnumerator WaitForHide (float _fDelay)
	{
		yield return new WaitForSeconds(_fDelay);
		Deactivate();
	}

	private void Activate () { gameObject.SetActive(true); }
	private void Deactivate () { gameObject.SetActive(false); }
}
