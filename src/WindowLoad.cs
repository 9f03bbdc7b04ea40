/*
 * Shows a load-game prompt with yes and no buttons. Init caches components, sets the prompt text
 * from the text config and initialises both buttons. Show activates the window and plays its show
 * clip, and Update reveals the buttons once the clip ends. Hide starts the buttons hiding; Update
 * then plays the hide clip and deactivates the window when it finishes.
 */
using UnityEngine;

public class WindowLoad : MonoBehaviour {
	
	//Game Object
    public GameObject _goFntText;
    public GameObject _goBtnYes;
	public GameObject _goBtnNo;
	
	//Instances
	private AppController _appController;
	
	//Local components
	private Animation _animtion;
    private bool _bDeactivate;
    private bool _bShow;
    private bool _bHide;
	public ButtonNavigate _scrBtnYes;
	public ButtonNavigate _scrBtnNo;
	
	//Local Assets
	private EasyFontTextMesh _fntText;

	// Update is called once per frame
	void Update () {
        updateHide();
        updateShow();
	}
	
	public void Init(AppController _AppController){
		
		_appController = _AppController;
		
		_fntText = _goFntText.GetComponent<EasyFontTextMesh>();
		_animtion = GetComponent<Animation>();
		_scrBtnYes = _goBtnYes.GetComponent<ButtonNavigate>();
		_scrBtnNo = _goBtnNo.GetComponent<ButtonNavigate>();
	
		_fntText.Size = _appController.getConfigManager()._confText.getTextHeight(TextConfig._TEXT_LOAD_GAME);
		_fntText.Text = _appController.getConfigManager()._confText.getString(TextConfig._TEXT_LOAD_GAME);
		_scrBtnYes.Init();
		_scrBtnNo.Init();
	}
	
	/// <summary>
	/// Clearing the hide flags stops a pending hide from deactivating the window that was just
	/// reopened.
	/// </summary>
	public void Show(){
		Activate();
		_bDeactivate = false;
		_bHide = false;
		_animtion.Play("windowShow");
        _bShow = true;
	}
	
    private void updateShow()
    {
        if (_bShow)
        {
            if (_animtion.isPlaying)
            {
                return;
            }
            _scrBtnYes.Show();
            _scrBtnNo.Show();
            // Clearing the flag makes the buttons show only once per Show.
            _bShow = !_bShow;
        }
    }

	public void Hide(){
		_scrBtnYes.Hide();
		_scrBtnNo.Hide();
        _bDeactivate = true;
        _bHide = true;
	}
	
    /// <summary>
    /// Works in two phases: once the yes button stops animating, the hide clip starts, and on a
    /// later frame, once that clip has ended, the window is deactivated. Only the yes button's
    /// animation is checked.
    /// </summary>
    private void updateHide()
    {
        if (_bDeactivate)
        {
            if (_scrBtnYes.isAnimating())
            {
                return;
            }
            if (_bHide)
            {
                _animtion.Play("windowHide");
                _bHide = false;
            }else{
                if (_animtion.isPlaying)
                {
                    return;
                }
                Deactivate();
            }
        }
    }
	
	private void Activate(){
		gameObject.SetActive(true);	
	}
	/// <summary>
	/// Clears the flag first so that updateHide stops acting once the window is off.
	/// </summary>
	private void Deactivate(){
		_bDeactivate = false;
		gameObject.SetActive(false);	
	}
	
}
