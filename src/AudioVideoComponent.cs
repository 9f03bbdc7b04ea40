/*
 * Drives the object's Animation and AudioSource from two serialized clip sets: ElementAnimations
 * holds show, hide, pressed, released and clicked animations, and ElementSounds holds the pressed,
 * released and clicked sounds. InitComponents must run first, because it is the only place the
 * cached Animation and AudioSource are looked up. Play, isAnimating and every play method without
 * a source argument use those cached references. ShowWithDelay and HideWithDelay start coroutines
 * that wait the stored delay and then call the virtual Show or Hide, so a subclass override runs.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ElementAnimations
{
	public AnimationClip _acShow;
	public AnimationClip _acHide;
	public AnimationClip _acPressed;
	public AnimationClip _acReleased;
	public AnimationClip _acClicked;			
}

[System.Serializable]
public class ElementSounds
{
	public AudioClip	_acPressed;
	public AudioClip	_acReleased;
	public AudioClip	_acClicked;
}

public class AudioVideoComponent : MonoBehaviour {

	public ElementAnimations	_animations;
	public ElementSounds	_sounds;
	
	private Animation	_animationSource;
	private AudioSource	_audioSource;
	
	//how much delay time need to wait to show method be called
	public float _fShowDelay = 1.0f;
	//how much delay time need to wait to hide method be called
	public float _fHideDelay = 1.0f;

	public void SetShowDelay(float _fDelay)
	{
		_fShowDelay = _fDelay;
	}
	
	public void SetHideDelay(float _fDelay)
	{
		_fHideDelay = _fDelay;
	}
	
	public virtual void Show()
	{
		PlayAnimationClipComponent(_animations._acShow);
	}
	public virtual void Hide()
	{
		PlayAnimationClipComponent(_animations._acHide);
	}
	
	public void ShowWithDelay()
	{
		// StartCoroutine runs WaitToShow up to its first yield at once, so the delay is read at
		// this call; a SetShowDelay made during the wait does not change it.
		StartCoroutine (WaitToShow());
	}
	
	public void HideWithDelay()
	{
		StartCoroutine (WaitToHide());
	}
	
	public virtual IEnumerator WaitToShow () {
		// WaitForSeconds counts scaled game time, so while Time.timeScale is 0 the wait does not
		// end.
		yield return new WaitForSeconds(_fShowDelay);
		Show();
	}
	
	public virtual IEnumerator WaitToHide () {
		yield return new WaitForSeconds(_fHideDelay);
		Hide();
	}
	
	//play button pressed animation
	public virtual void Play()
	{
		_animationSource.clip = _animations._acPressed;
		_animationSource.Play();
		
	}
	public virtual void InitComponents()
	{
		_animationSource	= this.GetComponent<Animation>();
		_audioSource		= this.GetComponent<AudioSource>();
		// Keeps the AudioSource from playing its assigned clip by itself when the object wakes.
		if(_audioSource != null)
			_audioSource.playOnAwake = false;
	}
	
	public virtual void PlayAnimationClipComponent(AnimationClip _clip)
	{		
		_animationSource.clip = _clip;
		_animationSource.Play();
	}
	
	public virtual void PlayAnimationClipComponentByName(string _sName)
	{		
		_animationSource.Play(_sName);
	}
	
	public virtual void PlayAnimationClipComponent(Animation _source, AnimationClip _clip)
	{
		_source.clip = _clip;
		_source.Play();
	}
	
	public virtual void PlayAudioClipComponent(AudioClip _clip)
	{
		_audioSource.clip = _clip;
		_audioSource.Play();
	}
	
	public virtual void PlayAudioClipComponent(AudioSource _source, AudioClip _clip)
	{
		_source.clip = _clip;
		_source.Play();
	}
	
	public float GetShowAnimationLenght()
	{
		// Length in seconds of the show clip alone, not counting _fShowDelay.
		return _animations._acShow.length;
	}
	
	public float GetHideAnimationLenght()
	{
		return _animations._acHide.length;
	}
	
	public bool isAnimating()
	{
		return _animationSource.isPlaying;
	}
	
	public bool isAnimating(string _sName)
	{
		return _animationSource.IsPlaying(_sName);
	}
}
