/*
 * Settings button that can also work as an on/off toggle drawn with a tk2dSprite. Init reads the
 * saved music or sounds setting for objects named "1.BtnMusic" or "2.BtnSound", syncs the toggle
 * sprite and then calls InitComponents. Init(TextConfig) stores the texts and does the same
 * through the private init.
 */
using UnityEngine;

public class ButtonControls : Button {
	
	public GameObject _goToggleBtn;
	public Transform _tPositionOn;
	public Transform _tPositionOff;
	
	public bool 		_bToggleBtn;
	
	public bool 		_bEnableSound;
	public float		_fBtnVolume;
	
	private tk2dSprite _tk2dSprite;
	
	private TextConfig		_configTexts;
	
	public void Init()
	{
		if(name.Equals("1.BtnMusic"))
		{
			// PlayerPrefs.GetInt returns 0 for a missing key, so with nothing saved the sound
			// counts as enabled.
			_bEnableSound = (PlayerPrefs.GetInt("music") == 0);
		}
		else if(name.Equals("2.BtnSound"))
		{
			_bEnableSound = (PlayerPrefs.GetInt("sounds") == 0);
		}
		
		if(_bToggleBtn)
		{
			_tk2dSprite = _goToggleBtn.transform.GetChild(0).transform.GetComponent<tk2dSprite>();
			changeToggleSprite();
		}
		
		InitComponents();
	}
	
	public void Init(TextConfig _texts)
	{
		_configTexts = _texts;
		init();
		setBtnTextLabel();
	}
	
	private void init()
	{
		if(name.Equals("1.BtnMusic"))
		{
			_bEnableSound = (PlayerPrefs.GetInt("music") == 0);
		}
		else if(name.Equals("2.BtnSound"))
		{
			_bEnableSound = (PlayerPrefs.GetInt("sounds") == 0);
		}
		
		if(_bToggleBtn)
		{
			if(_goToggleBtn.GetComponentInChildren<tk2dSprite>() == null)
			{
				Debug.Log("nuuulll: " + _goToggleBtn.name);
			}
			
			// Unlike Init(), this searches the whole hierarchy of _goToggleBtn, itself included,
			// not only its first child.
			_tk2dSprite = _goToggleBtn.GetComponentInChildren<tk2dSprite>();
			changeToggleSprite();
		}
		
		InitComponents();
	}
	
	private void setBtnTextLabel()
	{
		
	}
	
	public void click()
	{
		if(_bToggleBtn)
		{
			changeToggleSprite();
		}
	}
	
	private void changeToggleSprite()
	{
		if(_bEnableSound)
		{
			_tk2dSprite.SetSprite("switch_buttons/1");
			_goToggleBtn.transform.position = _tPositionOff.position;
		}
		else
		{
			_tk2dSprite.SetSprite("switch_buttons/0");
			_goToggleBtn.transform.position = _tPositionOn.position;
		}
		// Example: with the flag true, sprite "switch_buttons/1" is set at _tPositionOff and the
		// flag then becomes false, so after each call the flag is the opposite of what is drawn.
		_bEnableSound = !_bEnableSound;
	}
	
	public void ReloadButton()
	{
		changeToggleSprite();
	}
	
	public void SetEnableMusic(bool _bEnable)
	{
		// Only stores the flag; nothing is redrawn until changeToggleSprite runs through click or
		// ReloadButton.
		_bEnableSound = _bEnable;
	}
}
