using UnityEngine;
using System.Collections;

/// <summary>
/// The new-record pop-up (text 11). SceneGame asks for it on every frame the score is above the
/// best, so it shows once, hides after its clip, and waits for Reset (a new level, a restart or an
/// endless run) before it can show again.
/// </summary>
public class NewRecordController : MonoBehaviour
{
	public GameObject _goFont;
	public AnimationClip _acShow;
	public AudioClip _acNewRecord;

	private AppController _appController;
	private TextConfig _configText;

	private Animation _animation;
	private AudioSource _audioSource;
	private EasyFontTextMesh _fntNewRecord;

	private bool _bShowed;

	public void Init(AppController _AppController)
	{
		_appController = _AppController;
		_configText = _appController.getConfigManager()._confText;

		_fntNewRecord = _goFont.GetComponent<EasyFontTextMesh>();
		_animation = GetComponent<Animation>();
		_audioSource = GetComponent<AudioSource>();

		_fntNewRecord.Size = _configText.getTextHeight(TextConfig._TEXT_NEW_RECORD);
		_fntNewRecord.Text = _configText.getString(TextConfig._TEXT_NEW_RECORD);

		Deactivate();
	}

	public void Reset()
	{
		_bShowed = false;
		Deactivate();
	}

	public void ShowWarrior()
	{
		if(_bShowed)
			return;
		_bShowed = true;

		Activate();

		_animation.clip = _acShow;
		_animation.Play();

		if(_appController.isEnableSounds())
		{
			_audioSource.clip = _acNewRecord;
			_audioSource.Play();
		}

		StartCoroutine(hideAfter(_acShow.length));
	}

	IEnumerator hideAfter(float _fSec)
	{
		yield return new WaitForSeconds(_fSec);
		Deactivate();
	}

	private void Activate()
	{
		gameObject.SetActive(true);
	}

	private void Deactivate()
	{
		gameObject.SetActive(false);
	}
}
