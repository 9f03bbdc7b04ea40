/*
 * Drives a level-select button. It builds its level number from its own name and its parent's
 * name, reads the saved score, and loads the level config through ConfigManager to get star
 * thresholds. From these it decides the unlock state and star count, then sets the sprites. Each
 * button registers with the story or classic scene script above it. Press and release play a clip
 * and a sound. Click stores the level id in TmpData and returns the level path, or an empty string
 * when locked.
 */
using UnityEngine;

#region GameObjects level button

[System.Serializable]
public class BtnLevelGameObjects {
	public GameObject _goMyController;
	public GameObject _goButton;
	public GameObject _goButtonShadow;
	public GameObject _goButtonReflection;

	public GameObject _goLevelNum;
	public GameObject _goLevelLock;
	public GameObject _goStar1;
	public GameObject _goStar2;
	public GameObject _goStar3;

	public GameObject _goParentStory;
	public GameObject _goParentClassic;

	public GameObject _goMaxWarrior;
	public GameObject _goMaxWarriorFnt;
}

[System.Serializable]
public class BtnLevelSounds {
	public AudioClip _acPressed;
	public AudioClip _acReleased;
}

[System.Serializable]
public class BtnLevelAnimation {
	public AnimationClip _acPressed;
	public AnimationClip _acReleased;
}
#endregion

public class ButtonLevel : MonoBehaviour
{

	public BtnLevelGameObjects _gameObjects;
	public BtnLevelSounds _btnSounds;
	public BtnLevelAnimation _btnAnimations;


	public bool _bClassicLevel;
	private bool _bIsInited;

	public bool _bIsUnlocked;
	private bool _bEnableSounds;
	public bool _bEnableCharAnimations;
	public int _iLevelViewReference;

	public int _iLevelNum;
	private int _iLevelStage;
	public int _iLevelScore;
	private int _iEarnedStars;

	// Level path from resources
	private string _sLevelPath;

	#region Scripts
	private SceneLevels _sceneLevel;

	private AppConfig _configApp;
	private LevelConfig _configLevel;
	private ConfigManager _configMng;

	private EasyFontTextMesh _fntLevelNum;
	private EasyFontTextMesh _fntMaxWarrior;

	private tk2dSprite _tk2dSprLevel;
	private tk2dSprite _tk2dSprLevelShadow;
	private tk2dSprite _tk2dSprLevelRef;
	private tk2dSprite _tk2dSprLock;
	private tk2dSprite _tk2dSprStar1;
	private tk2dSprite _tk2dSprStar2;
	private tk2dSprite _tk2dSprStar3;

	private AudioSource _audioSource;
	private Animation _animation;

	SceneLevels _scrLevelStory;
	SceneLevelsClassic _scrLevelClassic;
	#endregion

	private void Awake(){
		init();
	}

	/// <summary>
	/// Order matters here: the level number feeds the path, and loadLevelScore needs both the path
	/// and the ConfigManager that initGameObjects looks up.
	/// </summary>
	public void init(){
		setLevelNumber();
	
		initGameObjects();
		prepareLevelPath();
		loadLevelScore();

		if(_bClassicLevel){
			// Every classic button writes this shared static on init, so after a batch of inits it
			// holds the value of the last one.
			TmpData._iLevelReference = _iLevelViewReference;
		}
		_bIsInited = true;
	}
	private void initGameObjects(){
		_configMng = _gameObjects._goMyController.GetComponent<ConfigManager>();

		_fntLevelNum = _gameObjects._goLevelNum.GetComponent<EasyFontTextMesh>();


		_tk2dSprLevel = _gameObjects._goButton.GetComponent<tk2dSprite>();
		_tk2dSprLevelShadow = _gameObjects._goButtonShadow.GetComponent<tk2dSprite>();
		_tk2dSprLevelRef = _gameObjects._goButtonReflection.GetComponent<tk2dSprite>();
		_tk2dSprLock = _gameObjects._goLevelLock.GetComponent<tk2dSprite>();
		_tk2dSprStar1 = _gameObjects._goStar1.GetComponent<tk2dSprite>();
		_tk2dSprStar2 = _gameObjects._goStar2.GetComponent<tk2dSprite>();
		_tk2dSprStar3 = _gameObjects._goStar3.GetComponent<tk2dSprite>();

		// Only the parent that matches the mode is looked up, so only _goParentStory or
		// _goParentClassic needs to be set for a given button.
		if (!_bClassicLevel)
		{
			_scrLevelStory = _gameObjects._goParentStory.GetComponent<SceneLevels>();
			_scrLevelStory.registerButton(this);
		}
		else
		{
			_scrLevelClassic = _gameObjects._goParentClassic.GetComponent<SceneLevelsClassic>();
			_scrLevelClassic.registerButton(this);
		}

		// Add audio source
		gameObject.AddComponent<AudioSource>();
		// GetComponent returns the first AudioSource on the object, which is the one whose
		// settings are set just below.
		_animation = GetComponent<Animation>();
		_audioSource = GetComponent<AudioSource>();
		setAudioSourceProperty();
	}

	private void setAudioSourceProperty(){
		_audioSource.playOnAwake = false;
		_audioSource.volume = 0.25f;
	}

	private void setLevelNumber(){
		int _iLevelInStage = -1;
		int _iStageNum = -1;

		// The number before the first '.' is used. A name that fails to parse gives 0, because
		// TryParse sets its out value to 0 on failure. Example: button "3.x" under parent "2.x"
		// gives stage 2 and level (2-1)*16+3 = 19.
		int.TryParse((gameObject.name.Split('.'))[0], out _iLevelInStage);
		int.TryParse((gameObject.transform.parent.name.Split('.'))[0], out _iStageNum);

		// stage number
		_iLevelStage = _iStageNum;

		// level number
		_iLevelNum = ((_iStageNum-1) * 16) + _iLevelInStage;
	}

	private void loadLevelScore(){
		if(_bClassicLevel){
			_iLevelScore = Data.LoadLevelScore(Data._LEVEL_CLASSIC_SCORE+_iLevelNum);
		}else{
			_iLevelScore = Data.LoadLevelScore(Data._LEVEL_STORY_SCORE+_iLevelNum);
		}
		// The ConfigManager is initialised here, if needed, before the level config is requested
		// from it.
		if(!_configMng._bIsInited){
			_configMng.init();
		}

		_configLevel = _configMng.loadLevelWithPath(_sLevelPath, _bClassicLevel);
		prepareLevelStars(_configLevel._iMinScore, _configLevel._iMidScore, _configLevel._iMaxScore);
		setBtnGraphics();

	}

	private void reloadLevelScore(){
		setLevelNumber();

		if(_bClassicLevel){
			_iLevelScore = Data.LoadLevelScore(Data._LEVEL_CLASSIC_SCORE+_iLevelNum);
		}else{
			_iLevelScore = Data.LoadLevelScore(Data._LEVEL_STORY_SCORE+_iLevelNum);
		}

		prepareLevelPath();
		// load level preference
		_configLevel = _configMng.loadLevelWithPath(_sLevelPath, _bClassicLevel);
		prepareLevelStars(_configLevel._iMinScore, _configLevel._iMidScore, _configLevel._iMaxScore);
		setBtnGraphics();
	}

	private void prepareLevelPath(){
		if(_bClassicLevel){
			// Level 19 gives "/levels19" in classic mode and "2/levels19" in story mode, with the
			// stage prefix.
			_sLevelPath = "/levels"+_iLevelNum;
		}else{
			_sLevelPath = _iLevelStage +"/levels"+_iLevelNum;
		}
	}

	private void prepareLevelStars(int _iScoreMin, int _iScoreMid, int _iScoreMax){
		// star check
		if(_iLevelScore >= _iScoreMax){
			_iEarnedStars = 3;
		}else if(_iLevelScore >= _iScoreMid){
			_iEarnedStars = 2;
		}else if(_iLevelScore >= _iScoreMin){
			_iEarnedStars = 1;
		}else{
			_iEarnedStars = 0;
		}

		// prepare special level 1-1
		if(_iLevelNum == 1){
			// When level 1 already meets the minimum, unlock is decided here and the general rule
			// below is skipped. In classic mode the score is also forced to 1.
			if(_iLevelScore >= _iScoreMin){
				if(!_bClassicLevel){
					_bIsUnlocked = _iLevelScore > 0;
				}else{
					if(_iLevelNum == 1){
						_bIsUnlocked = true;
					}else{
						_bIsUnlocked = Data.LoadLevelScore(Data._LEVEL_STORY_SCORE+_iLevelViewReference) > 0;
					}
					_iLevelScore = 1;
				}
				return;
			}
			// if level 1-1 is not solved return 0 stars
			_iEarnedStars = 0;
			// An unsolved level 1 is stored with score 1. A score above 0 is what marks a story
			// level unlocked, so this keeps the first level open.
			_iLevelScore = 1;
			if(_bClassicLevel){
				Data.SaveLevelScore(Data._LEVEL_CLASSIC_SCORE+_iLevelNum, 1);
			}else{
				Data.SaveLevelScore(Data._LEVEL_STORY_SCORE+_iLevelNum, 1);
			}
		}
		// Story levels unlock once their saved score is above 0. Classic levels 1 to 4 are always
		// open. Other classic levels follow the saved story score of the level at
		// _iLevelViewReference.
		if(!_bClassicLevel){
			_bIsUnlocked = _iLevelScore > 0;
		}else{
			if(_iLevelNum >= 1 && _iLevelNum <= 4){
				_bIsUnlocked = true;
				_iLevelScore = 1;
			}else{
				_bIsUnlocked = Data.LoadLevelScore(Data._LEVEL_STORY_SCORE+_iLevelViewReference) > 0;
			}
		}
	}

	private void setBtnGraphics(){
		setButtonGraphics(_bIsUnlocked);
		setButtonContentGraphics(_bIsUnlocked);
		// Stars are shown only on story buttons.
		if(!_bClassicLevel){
			setStarGrapihcs();
		}
	}

	private void setButtonGraphics(bool _bUnlock){
		if(_bUnlock){
			if(_bClassicLevel){
				_tk2dSprLevel.SetSprite("lvl_unlocked_CLASSIC");
				_tk2dSprLevelRef.SetSprite("lvl_unlocked_reflection_CLASSIC");
				if(Data.IsMyBestWarrior("/levels"+_iLevelNum))
				{
					Debug.Log("TRUUUUE : "+name+" ,od tadde az do pice");
					int _gal = Data.LoadMyBestWarrior("/levels"+_iLevelNum);
					_bEnableCharAnimations = true;
				}else{
					_bEnableCharAnimations = true;
				}
			}
			else{
				_tk2dSprLevel.SetSprite("lvl_unlocked");
				_tk2dSprLevelRef.SetSprite("lvl_unlocked_reflection");
			}
		}else{
			if(_bClassicLevel){
				_tk2dSprLevel.SetSprite("lvl_locked_CLASSIC");
				_tk2dSprLevelRef.SetSprite("lvl_locked_reflection_CLASSIC");
			}
			else{
				_tk2dSprLevel.SetSprite("lvl_locked");
				_tk2dSprLevelRef.SetSprite("lvl_locked_reflection");
			}
		}
	}

	private void setButtonContentGraphics(bool _bUnlock){
		if(_bUnlock){
			_fntLevelNum.Text = "" + _iLevelNum;
			_gameObjects._goLevelNum.SetActive(true);
			_gameObjects._goLevelLock.SetActive(false);
		}else{
			_gameObjects._goLevelNum.SetActive(false);
			_gameObjects._goLevelLock.SetActive(true);
		}
	}

	private void setStarGrapihcs(){
		if(!_bIsUnlocked){
			_gameObjects._goStar1.SetActive(false);
			_gameObjects._goStar2.SetActive(false);
			_gameObjects._goStar3.SetActive(false);
		}else{
			// Each star is shown once its count is reached: star 1 for 1 or more, star 2 for 2 or
			// more, star 3 only for 3. Every star is hidden while the level is locked.
			if(_iEarnedStars == 3){
				_gameObjects._goStar1.SetActive(true);
			}else if(_iEarnedStars == 2){
				_gameObjects._goStar1.SetActive(true);
			}else if(_iEarnedStars == 1){
				_gameObjects._goStar1.SetActive(true);
			}else{
				_gameObjects._goStar1.SetActive(false);
			}
			_gameObjects._goStar2.SetActive(_iEarnedStars >= 2);
			_gameObjects._goStar3.SetActive(_iEarnedStars == 3);
		}
	}

	// COMMANDS
	public void reload(){
		if(!_bIsInited){
			init();
		}
		// The scale is reset because the press animation may have left the button scaled.
		transform.localScale = Vector3.one;
		reloadLevelScore();
		// This runs after reloadLevelScore has already drawn the graphics. The unlock rule is
		// applied again here, but no redraw follows.
		_bIsUnlocked = _iLevelScore > 0;
		if(_bClassicLevel){
			if(_iLevelNum >= 1 && _iLevelNum <= 4){
				_bIsUnlocked = true;
			}else{
				_bIsUnlocked = Data.LoadLevelScore(Data._LEVEL_STORY_SCORE+_iLevelViewReference) > 0;
			}
		}
	}
	public void press(){
		playAnimationClip(_btnAnimations._acPressed);
		playAudioClip(_btnSounds._acPressed);
	}
	public void release(){
		playAnimationClip(_btnAnimations._acReleased);
		playAudioClip(_btnSounds._acReleased);
	}

	public string click(){
		// The level id is stored even for a locked level.
		TmpData._iLevelId = _iLevelNum;

		if(_bClassicLevel){
			TmpData._iLevelReference = _iLevelViewReference;
		}

		// Callers can test for the empty string to tell a locked level from one that can be
		// loaded.
		if(_bIsUnlocked){
			return _sLevelPath;
		}else{
			return ""; // animation for level without unlock
		}
	}

	// Simple player for animation clips
	private void playAnimationClip(AnimationClip _clip){
		_animation.clip = _clip;
		_animation.Play();
	}

	// Simple player for audio clips
	private void playAudioClip(AudioClip _clip){
		_audioSource.clip = _clip;
		_audioSource.Play();
	}
}
