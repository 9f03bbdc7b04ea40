/*
 * Runs an end-of-level results window in three variants: classic, story win and story lose. Init
 * caches components and hides the three buttons. setLevelInfo then stores the result, activates
 * the matching window, sets the titles and starts the score count. Show plays the window
 * animation, sound and particles and writes progress through Data. While _bAnimScore is set,
 * Update calls updateScore each frame until the count is done, then the variant's buttons appear.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class SceneGameOverObjects
{
	public GameObject _goWindowWin = null;
	public GameObject _goWindowsLose = null;
	public GameObject _goWindowsClassic = null;

	public GameObject _goFntTitle = null;
	public GameObject _goFntBestScore = null;
	public GameObject _goFntBestScoreTitle = null;
	public GameObject _goFntActScore = null;

	public GameObject _goClasssicCharacter = null;
	public GameObject _goCharacter = null;

	public GameObject _goBtnRestart = null;
	public GameObject _goBtnHome = null;
	public GameObject _goBtnNext = null;

	public GameObject _goMedal = null;
	public GameObject _goMedelPS = null;
	public GameObject _goScorePS = null;
	public GameObject _goNewBestScorePS = null;

	public GameObject _goParticleWin_v1 = null;
	public GameObject _goParticleWin_v2 = null;

	public AudioClip _acWin = null;
	public AudioClip _acLose = null;
}

public class SceneGameOver : MonoBehaviour 
{
	public SceneGameOverObjects _sceneObjs = null;

	private AppController _appController = null;
	private LevelConfig _configLevel = null;
	private TextConfig _configText = null;
	
	/// <summary>
	/// _iScore is the displayed count, _iScoreInc is what remains to add, and _iScoreForSave is the
	/// run's full score, used for saving and comparing.
	/// </summary>
	private int _iScore = 0;
	public int _iScoreInc = 0;
	private int _iScoreDelimiter = 2;
	private int _iScoreForSave = 0;

	private int _iCharacter = 0;

	private bool _bWinLevel = false;
	private bool _bAnimScore = false;
	private bool _bClassic = false;
	private bool _bLastLevel = false;

	private EasyFontTextMesh _fntTitle = null;
	private EasyFontTextMesh _fntBestScoreTitle = null;
	private EasyFontTextMesh _fntBestScore = null;
	private EasyFontTextMesh _fntActScore = null;

	private Animation _winAnimation = null;
	private Animation _loseAnimation = null;
	private Animation _classicAnimation = null;
	private Animation _medalAnimation = null;
	private AudioSource _audioSource = null;

	private ButtonNavigate _scrBtnHome = null;
	private ButtonNavigate _scrBtnRestart = null;
	private ButtonNavigate _scrBtnNext = null;

	private ParticleSystem _psScore = null;
	private ParticleSystem _psBestScore = null;
	private ParticleSystem _psWin_v1 = null;
	private ParticleSystem _psWin_v2 = null;
	private CharactersMiniAnimation _miniAnimation  = null;

	public void Init (AppController _controller)
	{
		_appController = _controller;
		_configText = _appController.getConfigManager()._confText;

		_winAnimation = _sceneObjs._goWindowWin.GetComponent<Animation>();
		_loseAnimation = _sceneObjs._goWindowsLose.GetComponent<Animation>();
		_classicAnimation = _sceneObjs._goWindowsClassic.GetComponent<Animation>();
		_medalAnimation = _sceneObjs._goMedal.GetComponent<Animation>();
		_audioSource = GetComponent<AudioSource>();

		_fntTitle = _sceneObjs._goFntTitle.GetComponent<EasyFontTextMesh>();
		_fntBestScoreTitle = _sceneObjs._goFntBestScoreTitle.GetComponent<EasyFontTextMesh>();
		_fntBestScore = _sceneObjs._goFntBestScore.GetComponent<EasyFontTextMesh>();
		_fntActScore = _sceneObjs._goFntActScore.GetComponent<EasyFontTextMesh>();
		_psScore = _sceneObjs._goScorePS.GetComponent<ParticleSystem>();
		_psBestScore = _sceneObjs._goNewBestScorePS.GetComponent<ParticleSystem>();
		_psWin_v1 = _sceneObjs._goParticleWin_v1.GetComponent<ParticleSystem>();
		_psWin_v2 = _sceneObjs._goParticleWin_v2.GetComponent<ParticleSystem>();

		_scrBtnHome = _sceneObjs._goBtnHome.GetComponent<ButtonNavigate>();
		_scrBtnRestart = _sceneObjs._goBtnRestart.GetComponent<ButtonNavigate>();
		_scrBtnNext = _sceneObjs._goBtnNext.GetComponent<ButtonNavigate>();

		_scrBtnHome.Init();
		_scrBtnRestart.Init();
		_scrBtnNext.Init();

		_scrBtnHome.Hide();
		_scrBtnNext.Hide();
		_scrBtnRestart.Hide();

		_miniAnimation = _sceneObjs._goClasssicCharacter.GetComponent<CharactersMiniAnimation>();
	}

	void Update () 
	{
		if(_bAnimScore)
			updateScore();
	}

	/// <summary>
	/// Must follow Init and come before Show, which reads the flags set here. _iEarnedCharacter is
	/// one-based and is stored zero-based, so the default 5 becomes index 4.
	/// </summary>
	public void setLevelInfo (LevelConfig _config, int _iEarnedScore, bool _bWin, bool _bClassicMode, int _iMessId = 14,int _iEarnedCharacter = 5, bool _bLast = false)
	{
		_configLevel = _config;

		_iScore = 0;
		_iScoreInc = _iEarnedScore;
		_iScoreForSave = _iEarnedScore;

		_bWinLevel = _bWin;
		_bClassic = _bClassicMode;
		_bLastLevel = _bLast;

		_iCharacter = _iEarnedCharacter -1;

		prepareGameObj();
		preapareTxt(_iMessId);
	}

	private void prepareGameObj ()
	{
		_sceneObjs._goWindowWin.SetActive(false);
		_sceneObjs._goWindowsLose.SetActive(false);
		_sceneObjs._goWindowsClassic.SetActive(false);

		_scrBtnNext.Hide();
		_scrBtnHome.Hide();
		_scrBtnRestart.Hide();

		// Classic is tested before the win flag, so a classic result always gets the classic
		// window whatever _bWin was.
		if(_bClassic)
			_sceneObjs._goWindowsClassic.SetActive(true);
		else if(_bWinLevel)
			_sceneObjs._goWindowWin.SetActive(true);
		else
			_sceneObjs._goWindowsLose.SetActive(true);
	}

	/// <summary>
	/// The classic and lose titles both use the caller's message id; only a story win uses
	/// _TEXT_WIN.
	/// </summary>
	private void preapareTxt (int _iLoseTextID = TextConfig._TEXT_TRY_AGAIN)
	{
		if(_bClassic)
		{
			_fntTitle.Size = _configText.getTextHeight(_iLoseTextID);
			_fntTitle.Text = _configText.getString(_iLoseTextID);
		}
		else if(_bWinLevel)
		{
			_fntTitle.Size = _configText.getTextHeight(TextConfig._TEXT_WIN);
			_fntTitle.Text = _configText.getString(TextConfig._TEXT_WIN);
		}
		else
		{
			_fntTitle.Size = _configText.getTextHeight(_iLoseTextID);
			_fntTitle.Text = _configText.getString(_iLoseTextID);
		}

		//bestScore
		_fntBestScoreTitle.Size = _configText.getTextHeight(TextConfig._TEXT_BEST_SCORE);
		_fntBestScoreTitle.Text = _configText.getString(TextConfig._TEXT_BEST_SCORE);

		//actualScore
		_fntActScore.Text = string.Empty + _iScore;
		//bestScore
		_fntBestScore.Text = string.Empty + prepareScore(getSavedScore());

		// Starts the per-frame count in Update. The shown score begins at 0 because setLevelInfo
		// reset _iScore, and the best-score line above calls getSavedScore, which may already
		// save.
		_bAnimScore = true;

		// The score labels are visible only in classic mode. Story windows shrink them to zero
		// scale instead of deactivating them.
		if(_bClassic)
		{
			_fntBestScoreTitle.transform.localScale = Vector3.one;
			_fntActScore.transform.localScale = Vector3.one;
			_fntBestScore.transform.localScale = Vector3.one;
		}
		else
		{
			_fntBestScoreTitle.transform.localScale = Vector3.zero;
			_fntActScore.transform.localScale = Vector3.zero;
			_fntBestScore.transform.localScale = Vector3.zero;
		}
	}

	private void updateScore ()
	{
		// The count is finished. Flipping the flag, which is always true when Update calls this,
		// stops further calls, so the buttons below are shown once.
		if(_iScoreInc <= 0)
		{
			_bAnimScore = !_bAnimScore;
			
			if(_bClassic)
			{
				_scrBtnHome.transform.localPosition = Vector3.down * 40f;
				_scrBtnHome.Show();
			}
			else
			{
				// On the story layout, the last level shows neither Next nor Home here, and
				// Restart also appears only when it is not the last level.
				_scrBtnHome.transform.localPosition = new Vector3(-18f,-40f,0f);

				if(!_bLastLevel)
				{
					if(_bWinLevel)
						_scrBtnNext.Show();
					else
						_scrBtnHome.Show();
				}
			}
			
			if(!_bClassic && !_bLastLevel)
				_scrBtnRestart.Show();

			// Particles for a classic win. The best-score burst plays when the final score is at
			// least the value getSavedScore returns, so a tie with the stored score counts.
			if(_bClassic && _bWinLevel)
			{
				_psScore.Play();

				if(_iScore >= getSavedScore())
					_psBestScore.Play();
			}
			
			return;
		}
		
		// Moves half of what remains, rounded down. Tracing 10: it adds 5, then 2, then 1; at 2
		// remaining it adds 1, and the ==1 step adds the last 1, for a total of 10. Integer
		// division alone would leave a remainder of 1 forever, and the ==1 step clears it.
		if(_iScoreInc > 0)
		{
			incScoreLocal(_iScoreInc / _iScoreDelimiter);
			_iScoreInc -= _iScoreInc / _iScoreDelimiter;
		}
		
		if(_iScoreInc == 1)
		{
			incScoreLocal(1);
			_iScoreInc--;
		}
		
		_fntActScore.Text = prepareScore(_iScore);
	}

	private void incScoreLocal (int _iValue)
	{
		_iScore += _iValue;
	}

	/// <summary>
	/// Inserts thousands commas according to digit count. For example, 1234567 becomes 1,234567
	/// after the insert at 1 and 1,234,567 after the insert at 5, because the first comma shifts
	/// later positions. Values below 1000, including negatives, get no commas.
	/// </summary>
	private string prepareScore (int _iScore)
	{
		string _sScore = string.Empty + _iScore;

		if(_iScore >= 1000000000)
		{
			_sScore = _sScore.Insert(1,",");
			_sScore = _sScore.Insert(5,",");
			_sScore = _sScore.Insert(9,",");
		}
		else if(_iScore >= 100000000)
		{
			_sScore = _sScore.Insert(3,",");
			_sScore = _sScore.Insert(7,",");
		}
		else if(_iScore >= 10000000)
		{
			_sScore = _sScore.Insert(2,",");
			_sScore = _sScore.Insert(6,",");
		}
		else if(_iScore >= 1000000)
		{
			_sScore = _sScore.Insert(1,",");
			_sScore = _sScore.Insert(5,",");
		}
		else if(_iScore >= 100000)
			_sScore = _sScore.Insert(3,",");
		else if(_iScore >= 10000)
			_sScore = _sScore.Insert(2,",");
		else if(_iScore >= 1000)
			_sScore = _sScore.Insert(1,",");

		return _sScore;
	}

	/// <summary>
	/// The key is the mode's prefix plus TmpData._iLevelId. If the stored value is above this run's
	/// score, a win returns it and a loss returns 0: stored 500 and earned 300 gives 500 or 0.
	/// Otherwise this run's score is returned. On a win the returned value is written back, so
	/// every call on a win also saves.
	/// </summary>
	private int getSavedScore ()
	{
		int _iLevelScor = 0;

		if(_bClassic)
			_iLevelScor = Data.LoadLevelScore(Data._LEVEL_CLASSIC_SCORE + TmpData._iLevelId);
		else
			_iLevelScor = Data.LoadLevelScore(Data._LEVEL_STORY_SCORE + TmpData._iLevelId);
		
		if(_iLevelScor > _iScoreForSave)
		{
			if(_bWinLevel)
			{
				if(_bClassic)
					Data.SaveLevelScore(Data._LEVEL_CLASSIC_SCORE + TmpData._iLevelId,_iLevelScor);
				else
					Data.SaveLevelScore(Data._LEVEL_STORY_SCORE + TmpData._iLevelId,_iLevelScor);
				
				return _iLevelScor;
			}
			else
				return 0;
		}
		
		
		if(_bWinLevel)
		{
			if(_bClassic)
				Data.SaveLevelScore(Data._LEVEL_CLASSIC_SCORE + TmpData._iLevelId,_iScoreForSave);
			else
				Data.SaveLevelScore(Data._LEVEL_STORY_SCORE + TmpData._iLevelId,_iScoreForSave);
		}
		
		return _iScoreForSave;
	}

	public void Show ()
	{
		gameObject.SetActive(true);

		if(_bClassic)
		{
			// Animate takes the zero-based index, while the best warrior is kept one-based, so
			// index 4 is compared and saved as 5, and only when higher than the saved value.
			_miniAnimation.Animate(_iCharacter);

			if(Data.LoadMyBestWarrior(TmpData._sPath) < _iCharacter + 1)
				Data.SaveMyBestWarrior(TmpData._sPath,_iCharacter + 1);

			_classicAnimation.Play();
			// Stopping before Play makes both systems start over even if they are still running.
			_psWin_v1.Stop();
			_psWin_v2.Stop();
			_psWin_v1.Play();
			_psWin_v2.Play();
			playAudioClip(_sceneObjs._acWin);

			Data.SaveLevel(TmpData._sPath,string.Empty);
		}
		else if(_bWinLevel)
		{
			_winAnimation.Play();
			playAudioClip(_sceneObjs._acWin);

			// The medal particles and the camera shake come 0.12 seconds after the window
			// animation starts.
			StartCoroutine(playParticle(0.12f));

			_medalAnimation.Play();

			// Tests TmpData's mode flag, not _bClassic. For story level ids below 80, the next
			// level's story score is set to 1 when it has no positive score. Otherwise an empty
			// string is saved under TmpData._sPath.
			if(!TmpData._bClassic)
			{
				if(TmpData._iLevelId < 80)
				{
					if(Data.LoadLevelScore(Data._LEVEL_STORY_SCORE + (TmpData._iLevelId + 1)) <= 0)
						Data.SaveLevelScore(Data._LEVEL_STORY_SCORE + (TmpData._iLevelId + 1),1);
				}
			}
			else
				Data.SaveLevel(TmpData._sPath,string.Empty);


			if(_bLastLevel)
			{
				StartCoroutine(LastLevelAnim());
			}
		}
		else
		{
			_loseAnimation.Play();
			playAudioClip(_sceneObjs._acLose);
		}
	}

	private IEnumerator LastLevelAnim ()
	{
		// After 1.5 seconds the win title is replaced with the levels-complete text.
		yield return new WaitForSeconds(1.5f);
		_fntTitle.Size = _configText.getTextHeight(TextConfig._TEXT_LEVELS_COMPLETE);
		_fntTitle.Text = _configText.getString(TextConfig._TEXT_LEVELS_COMPLETE);
	}

	/// <summary>
	/// Hides the buttons this variant could have shown and fades the music out when it is enabled.
	/// It then deactivates at once, which also stops any coroutine still running on this object.
	/// </summary>
	public void Hide ()
	{
		_scrBtnRestart.Hide();

		if(_bClassic)
			_scrBtnHome.Hide();
		else
		{
			if(_bWinLevel)
				_scrBtnNext.Hide();
			else
				_scrBtnHome.Hide();
		}
		if(_appController.isEnableMusic())
			_appController.FadeOut();

		Deactivate();
	}

	public IEnumerator playParticle (float _fDelay)
	{
		yield return new WaitForSeconds(_fDelay);
		_sceneObjs._goMedelPS.GetComponent<ParticleSystem>().Play();
		_appController.ShakeCamera();
	}

	private void Activate () { gameObject.SetActive(true); }
	private void Deactivate () { gameObject.SetActive(false); }

	/// <summary>
	/// Gated by the music setting, not the sounds setting. FadeIn runs before the new clip replaces
	/// whatever the source was playing.
	/// </summary>
	private void playAudioClip (AudioClip _clip)
	{
		if(!_appController.isEnableMusic())
			return;

		_appController.FadeIn();

		_audioSource.clip = _clip;
		_audioSource.Play();
	}

}
