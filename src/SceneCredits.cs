/*
 * Runs the credits screen: CreditsComponents groups the inspector references, and SceneCredits
 * turns them into controllers. Init stores the app controller and its text config, then fetches
 * the button and title components, starts the tester animations, initialises the credit buttons
 * with the low-end flag and sets the title text. Init must run before Show or Hide, because both
 * use the back button controller that Init assigns.
 */
using UnityEngine;


//---------------------------------------------------------------
//-Serializable Class
//---------------------------------------------------------------
[System.Serializable]
public class CreditsComponents
{
	public GameObject 	_goTitle;
	public GameObject 	_goBtnBack;
	
	public GameObject	_goBtnGraphics;
	public GameObject	_goBtnDesigner;
	public GameObject	_goBtnProgrammer;
	public GameObject	_goBtnTesters;
	public GameObject	_goBtnSound;

	public GameObject	_goTester1;
	public GameObject	_goTester2;


}


public class SceneCredits : MonoBehaviour
{

	//----------------------------------------------------------
	//public vars
	
	public CreditsComponents _components;
	
	
	//----------------------------------------------------------
	//private vars
	
	//main controller of the app
	private AppController 				_appController;	
	
	private TextConfig					_texts;
	
	//components' controllers
	private ButtonNavigate				_scrBtnBack;
	
	private ButtonCredits				_scrBtnGraphics;
	private ButtonCredits				_scrBtnDesigner;
	private ButtonCredits				_scrBtnProgrammer;
	private ButtonCredits				_scrBtnTesters;
	private ButtonCredits				_scrBtnSounds;
	
	private EasyFontTextMesh			_fntTitle;
	
	
	//-----------------------------------------------
	//Game Engine methods
	
	public void Init(AppController _AppController)
	{
		_appController = _AppController;
		_texts = _appController.getConfigManager()._confText;
		// Must come before prepareText, which writes to _fntTitle, and that field is only assigned
		// at the end of initComponents.
		initComponents();
		
		prepareText();
		
	}
	
	//init the components of the scene
	private void initComponents()
	{
		_scrBtnBack=_components._goBtnBack.GetComponent<ButtonNavigate>();
		_scrBtnBack.Init();
		
		// Both tester figures start animating with the argument 0 during Init, not when the scene
		// is shown.
		_components._goTester1.GetComponent<CharactersMiniAnimation>().Animate(0);
		_components._goTester2.GetComponent<CharactersMiniAnimation>().Animate(0);

		_scrBtnGraphics	= _components._goBtnGraphics.GetComponent<ButtonCredits>();
		_scrBtnDesigner	= _components._goBtnDesigner.GetComponent<ButtonCredits>();
		_scrBtnProgrammer = _components._goBtnProgrammer.GetComponent<ButtonCredits>();
		_scrBtnTesters 	= _components._goBtnTesters.GetComponent<ButtonCredits>();
		_scrBtnSounds 	= _components._goBtnSound.GetComponent<ButtonCredits>();

		//init
		_scrBtnBack.Init();
		// Every credits button receives the same low-end flag from the app controller.
		_scrBtnGraphics.Init(_appController.IsLowendDevice());
		_scrBtnDesigner.Init(_appController.IsLowendDevice());
		_scrBtnProgrammer.Init(_appController.IsLowendDevice());
		_scrBtnTesters.Init(_appController.IsLowendDevice());
		_scrBtnSounds.Init(_appController.IsLowendDevice());
		
		_fntTitle = _components._goTitle.GetComponent<EasyFontTextMesh>();
		
		
	}

	private void prepareText()
	{
		// The title is looked up by key only once, since prepareText is only called from Init.
		_fntTitle.Text=_texts.getString(TextConfig._TEXT_CREDITS);
	}
	
	
	//show the scene
	public void Show()
	{
		// The back button is toggled together with the scene object.
		gameObject.SetActive(true);
		_scrBtnBack.Show();
	}

	//hide the scene
	public void Hide()
	{
		gameObject.SetActive(false);
		_scrBtnBack.Hide();
	}
	
	
	void Update ()
	{
		
	}
}
