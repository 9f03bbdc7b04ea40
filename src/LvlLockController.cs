using UnityEngine;

/// <summary>
/// Pop-up of a warrior with a speech bubble, shown when a locked level or the locked story mode is
/// tapped: the Viking speaks for story, the Cyborg for classic. It plays the show clip and sound,
/// stays for _fShowTime, plays the hide clip and sound and switches itself off.
/// </summary>
public class LvlLockController : MonoBehaviour
{
	public LvlLockComponent _components;
	public float _fShowTime = 2f;

	private AppController _appController;
	private TextConfig _configText;

	private Animation _animation;
	private AudioSource _audioSource;
	private EasyFontTextMesh _fntText;
	private tk2dSprite _tk2dSpriteWarrior;

	private bool _bViking;
	private bool _bDeactivate;
	private float _fHideTime;

	void Update()
	{
		if(_fHideTime > 0f && Time.time >= _fHideTime)
		{
			_fHideTime = 0f;
			Hide();
		}

		// Switched off only once the hide clip has ended.
		if(_bDeactivate && !_animation.isPlaying)
			Deactivate();
	}

	public void Init(AppController _AppController)
	{
		_appController = _AppController;
		_configText = _appController.getConfigManager()._confText;

		_fntText = _components._goWarriorText.GetComponent<EasyFontTextMesh>();
		_tk2dSpriteWarrior = _components._goWarriorSprite.GetComponent<tk2dSprite>();
		setCollection(_tk2dSpriteWarrior);

		_animation = GetComponent<Animation>();
		_audioSource = GetComponent<AudioSource>();

		// The pop-up starts inactive; Show activates it again.
		Deactivate();
	}

	/// <summary>
	/// Story mode opens once the seventh warrior is unlocked (SceneGameMode checks warrior 6), so the
	/// Viking names him.
	/// </summary>
	public void ShowLockedLevels()
	{
		Show(true, _configText.getString(TextConfig._TEXT_REACH_WARRIOR) + "\n" + _configText.getString(TextConfig._TEXT_WARRIOR_7), _configText.getTextHeight(TextConfig._TEXT_REACH_WARRIOR));
	}

	// true: a locked story level, false: a locked classic level
	public void ShowWarrior(bool _bStory)
	{
		if(_bStory)
			Show(true, _configText.getString(TextConfig._TEXT_LOCKED_LEVEL_STORY), _configText.getTextHeight(TextConfig._TEXT_LOCKED_LEVEL_STORY));
		else
			Show(false, _configText.getString(TextConfig._TEXT_LOCKED_LEVEL_CLASSIC), _configText.getTextHeight(TextConfig._TEXT_LOCKED_LEVEL_CLASSIC));
	}

	// A tap while the pop-up shows starts it again with the new text.
	private void Show(bool _bVikingSpeaks, string _sText, float _fSize)
	{
		Activate();

		_bViking = _bVikingSpeaks;
		_bDeactivate = false;

		_tk2dSpriteWarrior.SetSprite(_bViking ? "viking" : "cyborg");
		_fntText.Size = _fSize;
		_fntText.Text = _sText;

		playAnimationClip(_components._acShow);
		playSoundClip(_bViking ? _components._auxShowViking : _components._auxShowCyborg);

		_fHideTime = Time.time + _components._acShow.length + _fShowTime;
	}

	private void Hide()
	{
		playAnimationClip(_components._acHide);
		playSoundClip(_bViking ? _components._auxHideViking : _components._auxHideCyborg);
		_bDeactivate = true;
	}

	private void playAnimationClip(AnimationClip _clip)
	{
		_animation.clip = _clip;
		_animation.Play();
	}

	private void playSoundClip(AudioClip _clip)
	{
		if(!_appController.isEnableSounds())
			return;
		_audioSource.clip = _clip;
		_audioSource.Play();
	}

	private void Activate()
	{
		gameObject.SetActive(true);
	}

	private void Deactivate()
	{
		_bDeactivate = false;
		_fHideTime = 0f;
		gameObject.SetActive(false);
	}

	private void setCollection(tk2dSprite _sprite)
	{
		if(_appController.IsLowendDevice())
			_sprite.Collection = _components._tk2dCollectionDataLowend;
		else
			_sprite.Collection = _components._tk2dCollectionData;
	}
}
