/*
 * Hosts a PexesoGame component on the same GameObject. Init caches the back button and title mesh,
 * fills the title from TextConfig, and initialises the game and the button. Play enables the
 * object, shows the back button and starts a game; hide hides the button, frees the game and
 * disables the object.
 */
using UnityEngine;

[System.Serializable] public class ScenePexessoComponents{
	public GameObject _goBackBtn;
	public GameObject _goFntTitle;
}
public class ScenePexesso : MonoBehaviour 
{
	enum eState{_eInit,_eWait,_eStart,_ePlay,_eWin};
	public ScenePexessoComponents _components;
	private AppController _appController;
	private ButtonNavigate _scrBtnBack;
	private EasyFontTextMesh _fntTitle;
	private PexesoGame _scrGame;
	private bool _bDeactivate;
	public void Init(AppController _AppController)
	{
		_appController = _AppController;
		initComponents();
	}
	private void initComponents()
	{
		_scrBtnBack = _components._goBackBtn.GetComponent<ButtonNavigate>();
		_fntTitle = _components._goFntTitle.GetComponent<EasyFontTextMesh>();
		// The game must sit on this same GameObject, since it is fetched with GetComponent.
		_scrGame = GetComponent<PexesoGame>();
		_fntTitle.Size = _appController.getConfigManager()._confText.getTextHeight(TextConfig._TEXT_SECRETE_GAME);
		_fntTitle.Text = _appController.getConfigManager()._confText.getString(TextConfig._TEXT_SECRETE_GAME);
		_scrGame.Init(_appController);
		_scrBtnBack.Init();
	}
	void Update()
	{
	}
	
	public void Play()
	{
		Activate();		
		_scrBtnBack.Show();
		_bDeactivate = true;
		_scrGame.startGame();
	}
	public void Show()
	{
		// Only enables the object; no game is started and the back button is not shown.
		Activate();
	}	
	public void hide()
	{
		_scrBtnBack.Hide();
		_bDeactivate = true;	
		_scrGame.Free();
		Deactivate();
	}
	
	void Activate(){gameObject.SetActive(true);}
	void Deactivate(){_bDeactivate = false;gameObject.SetActive(false);}
}
