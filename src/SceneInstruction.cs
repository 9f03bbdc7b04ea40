/*
 * Shows and hides an instructions window whose title and body text come from the text config. Show
 * activates the object and plays the show clip and sound. Hide plays the hide clip and sets
 * _bDeactivate, and Update switches the object off once that clip stops playing. Init must run
 * before either.
 */
using UnityEngine;
using System;

[Serializable]
public class InstructionComponents
{
	public GameObject _goWindow = null;
	public GameObject _goFntTitle = null;
	public GameObject _goFntInst = null;
	public GameObject _goBtnBack = null;

	public AnimationClip _acShow = null;
	public AnimationClip _acHide = null;

	public AudioClip _auxShow = null;
	public AudioClip _auxHide = null;
}

public class SceneInstruction : MonoBehaviour 
{
	public InstructionComponents _components = null;
	private AppController _appController = null;

	private Animation _animation = null;
	private ButtonNavigate _scrBtnBack = null;

	private EasyFontTextMesh _fntTitle = null;
	private EasyFontTextMesh _fntInstr = null;

	/// <summary>
	/// Set by Hide and cleared by Show and Deactivate, so a Show during the hide clip cancels the
	/// pending switch-off.
	/// </summary>
	private bool _bDeactivate = false;

	private AudioSource _audioSource = null;

	void Update () 
	{
		// Polled every frame. isPlaying turns false when the hide clip ends, and the object is
		// turned off only then.
		if(_bDeactivate && !_animation.isPlaying)
			Deactivate();
	}

	public void Init (AppController _AppController)
	{
		_appController = _AppController;

		initComponents();
		setTexts();
	}

	private void initComponents ()
	{
		_fntTitle = _components._goFntTitle.GetComponent<EasyFontTextMesh>();
		_fntInstr = _components._goFntInst.GetComponent<EasyFontTextMesh>();

		_animation = _components._goWindow.GetComponent<Animation>();
		_scrBtnBack = _components._goBtnBack.GetComponent<ButtonNavigate>();
		_audioSource = GetComponent<AudioSource>();

		_scrBtnBack.Init();
	}

	private void setTexts ()
	{
		_fntTitle.Size = _appController.getConfigManager()._confText.getTextHeight(TextConfig._TEXT_INSTRUCTIONS);
		_fntTitle.Text = _appController.getConfigManager()._confText.getString(TextConfig._TEXT_INSTRUCTIONS);

		_fntInstr.Size = _appController.getConfigManager()._confText.getTextHeight(TextConfig._TEXT_CONTROLS_TOUCH);
		_fntInstr.Text = _appController.getConfigManager()._confText.getString(TextConfig._TEXT_CONTROLS_TOUCH);
	}

	public void Show ()
	{
		gameObject.SetActive(true);
		_bDeactivate = false;

		_scrBtnBack.Show();
		playAnimation(_components._acShow);

		playAudioClip(_components._auxShow);
	}

	public void Hide ()
	{
		playAudioClip(_components._auxHide);

		_scrBtnBack.Hide();
		playAnimation(_components._acHide);

		_bDeactivate = true;
	}

	/// <summary>
	/// Assigning the clip and then calling Play without a name plays that clip as the default.
	/// </summary>
	private void playAnimation (AnimationClip _clip)
	{
		_animation.clip = _clip;
		_animation.Play();
	}

	private void playAudioClip (AudioClip _clip)
	{
		// Gated by the sounds setting. With sounds off, neither Show nor Hide makes a sound, but
		// the animations still run.
		if(!_appController.isEnableSounds())
			return;

		_audioSource.clip = _clip;
		_audioSource.Play();
	}

	private void Activate () { gameObject.SetActive(true); }
	private void Deactivate () { _bDeactivate = false; gameObject.SetActive(false); }
}
