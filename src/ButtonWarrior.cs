/*
 * Drives a gallery character button whose character ID is the number before the first '.' in its
 * name. The silhouette and lock sprites are tinted with three inspector colours to mark selected,
 * free and locked states. A glow and a particle burst mark an unlocked character that has not yet
 * been shown. Selection changes go through reload(int). reload(int,bool,bool) also updates the
 * lock and shown state.
 */
using UnityEngine;

public class ButtonWarrior : MonoBehaviour {
	
	public Color _cSelected, _cFree, _cLocked;

	public bool _bIamLocked, _bIamShowed;

	public GameObject _goSiluet;
	public GameObject _goController;
	public GameObject _goParcticale;
	public GameObject _goLock;
	public GameObject _goGlow;

	public int _iCharacterID;

	private Animation _animation, _animationGlow;
	private tk2dSprite _tk2dSpriteSiluet, _tk2dSpriteLock;
	private ParticleSystem _psSelect;

	private SceneGallery _scrSceneGallery;

	// Update is called once per frame
	void Update () {
	
	}

	public void Init(SceneGallery _gallery){
		_scrSceneGallery = _gallery;
		// defaultly set locked
		_bIamLocked = true;
		_bIamShowed = false;
		// A name that cannot be parsed leaves the ID at 0.
		int.TryParse(name.Split('.')[0], out _iCharacterID);

		initSprite();
		_psSelect = _goParcticale.GetComponent<ParticleSystem>();
		_animation = GetComponent<Animation>();
		_animationGlow = _goGlow.GetComponent<Animation>();
		_animationGlow.Play();


		// Character 1 starts out selected: it gets the selected tint and is scaled up.
		if(_iCharacterID == 1){
			setSpriteColor(_cSelected); 

			if(_bIamLocked){
				setLockColor(_cFree);
			}

			_animation.Play("btnWarriorScaleUp");
		}else{
			setSpriteColor(_cFree);
			
			if(_bIamLocked)
				setLockColor(_cSelected); 
		}
		// This reapplies the state through the full reload, with character 1 treated as selected.
		reload(1, !_bIamLocked, _bIamShowed);
	}

	public void Init(SceneGallery _gallery, bool _Pexesso){
		_scrSceneGallery = _gallery;

		_bIamLocked = false;
		_bIamShowed = true;
		int.TryParse(name.Split('.')[0], out _iCharacterID);

		initSprite();
		_psSelect = _goParcticale.GetComponent<ParticleSystem>();
		_animation = GetComponent<Animation>();
		_animationGlow = _goGlow.GetComponent<Animation>();
		_animationGlow.Play();

		// When this flag is set, the button only has its references wired and keeps the unlocked
		// and shown state; no tint or scale is applied.
		if(_Pexesso)
			return;

		if(_iCharacterID == 1){
			setSpriteColor(_cSelected); 

			if(_bIamLocked){
				setLockColor(_cFree);
			}

			_animation.Play("btnWarriorScaleUp");
		}else{
			setSpriteColor(_cFree);

			if(_bIamLocked)
				setLockColor(_cSelected); 
		}
		reload(1, !_bIamLocked, _bIamShowed);
	}

	private void initSprite(){
		_tk2dSpriteSiluet = _goSiluet.GetComponent<tk2dSprite>();
		_tk2dSpriteLock = _goLock.GetComponent<tk2dSprite>();
	}

	public void press(){
		_animation.Play("btnWarriorScaleUp");
	}
	public void release(){
		_animation.Play("btnWarriorScaleDown");
	}

	public int click(){
		setSpriteColor(_cSelected); 
		_animation.Play("btnWarriorScaleUp");
		return _iCharacterID;
	}

	private void setSpriteColor(Color _cNewColor){
		// The sprite reference is fetched on demand, so a tint can be applied before Init.
		// setLockColor has no such guard.
		if(_tk2dSpriteSiluet == null)
			initSprite();
		_tk2dSpriteSiluet.color = _cNewColor;
	}

	private void setLockColor(Color _cNewColor){
		_tk2dSpriteLock.color = _cNewColor;
	}

	// character RELOAD
	public void reload(int _iSelectedChar){
		// if SELECTED is SET
		if(_iCharacterID == _iSelectedChar){
			setSpriteColor(_cSelected); 

			if(_bIamLocked){
				setLockColor(_cFree);
			}else{
				setLockColor(_cSelected);
				// The effect plays only the first time an unlocked character is selected, because
				// _bIamShowed is then set and stays true.
				if(!_bIamShowed){
					PlayEffect();
					_bIamShowed = !_bIamShowed;
				}
			}

			// The scale checks stop a button that is already enlarged from scaling up again, and
			// one at normal size from scaling down.
			if(transform.localScale.x <= 1f){
				_animation.Play("btnWarriorScaleUp");
			}
		}else{
			setSpriteColor(_cFree);
			
			if(_bIamLocked)
				setLockColor(_cSelected); 
			else
				setLockColor(_cFree);
			if(transform.localScale.x > 1f){
				_animation.Play("btnWarriorScaleDown");
			}
		}

		if(_bIamShowed && _animationGlow.isPlaying){
			_goGlow.SetActive(false);
		}
	}

	// character RELOAD
	public void reload(int _iSelected, bool _bUnlocked, bool _bShowed){
		_bIamLocked = !_bUnlocked;
		// _bIamShowed can only change from false to true here, never back.
		if(!_bIamShowed)
			_bIamShowed = _bShowed;

		// if SELECTED is SET
		if(_iSelected == _iCharacterID)
		{
			if(_bIamLocked)
			{
				setLockColor(_cFree);
				setSpriteColor(_cSelected);
				
				_goGlow.SetActive(false);
			}else
			{
				setLockColor(_cFree);
				setSpriteColor(_cSelected);

				_goLock.SetActive(false);

				if(!_bIamShowed)
				{
					_goGlow.SetActive(false);
				}else
				{
					_goGlow.SetActive(true);
					_animationGlow.Play();
					if(_iSelected == _iCharacterID)
						PlayEffect();
				}
			}
		}// if char is NOT selected
		else
		{
			if(_bIamLocked)
			{
				setLockColor(_cSelected); 
				setSpriteColor(_cFree);

				_goGlow.SetActive(false);

			}else
			{
				_goLock.SetActive(false);
				setLockColor(_cFree);
				setSpriteColor(_cFree);

				if(!_bIamShowed)
				{
					_goGlow.SetActive(false);
				}else
				{
					_goGlow.SetActive(true);
					_animationGlow.Play();
					if(_iSelected == _iCharacterID)
						PlayEffect();
				}
			}
		}
		// if CHARACTER is UNLOCKED && SHOWED, dont show PARTICALE
		if(!_bIamLocked && _bIamShowed)
		{
			// This final block overrides the branches above. An unlocked, shown character ends
			// with lock and glow hidden, even after the glow was turned on and the effect played.
			// An unlocked, unshown one ends with the glow on.
			_goLock.SetActive(false);
			_goGlow.SetActive(false);
		}else
		if(!_bIamLocked && !_bIamShowed)
		{
			_goGlow.SetActive(true);
		}
	}

	public void deactiveLock(){
		_goLock.SetActive(false);
	}

	// if character is unlocked
	public void LockedCharacter(bool _bLocked){
		// Only the flag changes here. The sprites follow on the next reload.
		_bIamLocked = _bLocked;
	}

	// run effect animation when character is UNPACKED
	public void PlayEffect(){
		_psSelect.Play();
	}
}
