/*
 * Base for on-screen buttons built on AudioVideoComponent; the RequireComponent attributes make
 * Unity add an Animation and an AudioSource, and Show and Hide also expect a BoxCollider on the
 * same object. Show activates the object if needed, enables the collider, plays the show clip and
 * sets the flag that IsShowed returns, while Hide disables the collider, plays the hide clip and
 * clears the flag. Pressed, Released and Clicked play their clips and sounds through
 * PlayAnimationClip and PlayAudioClip, which pass straight to the base component methods, so
 * InitComponents must have run first.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Animation))]
[RequireComponent(typeof(AudioSource))]
public abstract class Button : AudioVideoComponent {
	
	// need to disable sound
	private bool _bEnableSounds = false;
	
	private bool _bIsShowed = false;
	
	/// <summary>
	/// Overrides the base Show and Hide, so the delayed ShowWithDelay and HideWithDelay run these
	/// versions too.
	/// </summary>
	public override void Show()
	{
		// activeSelf reflects only this object's own flag, so a button under an inactive parent
		// stays hidden even after Activate.
		if(!this.gameObject.activeSelf)
			Activate();
		
		this.GetComponent<BoxCollider>().enabled = true;
		PlayAnimationClip(_animations._acShow);
		_bIsShowed = true;
	}
	public override void Hide()
	{
		this.GetComponent<BoxCollider>().enabled = false;
		PlayAnimationClip(_animations._acHide);
		_bIsShowed = false;
	}
	
	public virtual void Pressed()
	{
		PlayAnimationClip(_animations._acPressed);
		if(_bEnableSounds)
			PlayAudioClip(_sounds._acPressed);
	}
	
	public virtual void Pressed(bool _bSoundsEnable)
	{
		// This overload takes the sound choice from the caller instead of the private
		// _bEnableSounds flag.
		PlayAnimationClip(_animations._acPressed);
		if(_bSoundsEnable)
			PlayAudioClip(_sounds._acPressed);
	}
	
	public virtual void Released()
	{
		PlayAnimationClip(_animations._acReleased);
		if(_bEnableSounds)
			PlayAudioClip(_sounds._acReleased);
	}
	
	public virtual void Released(bool _bSoundsEnable)
	{
		PlayAnimationClip(_animations._acReleased);
		if(_bSoundsEnable)
			PlayAudioClip(_sounds._acReleased);
	}
	
	public virtual void PlayAudioPressed()
	{
		PlayAudioClip(_sounds._acPressed);
	}
	
	public virtual void PlayAudioReleaed()
	{
		PlayAudioClip(_sounds._acReleased);
	}
	
	public virtual void Clicked()
	{
		// Only logs here; neither Clicked overload plays the clicked animation.
		Debug.Log("class Scene, method Clicked be overrided");
	}
	
	public virtual void Clicked(bool _bSoundsEnable)
	{
		Debug.Log("class Scene, method Clicked be overrided");
		if(_bSoundsEnable)
			PlayAudioClip(_sounds._acClicked);
	}
	
	public virtual void EnableAnimationSource()
	{
		
	}
	
	public virtual void DisableAnimationSource()
	{
		
	}
	
	public virtual void EnableAudioSource()
	{
		
	}
	
	public virtual void DisableAudioSource()
	{
		
	}
	
	
	public virtual void Activate()
	{
		this.gameObject.SetActive(true);
	}
	
	public virtual void Deactivate()
	{
		this.gameObject.SetActive(false);
	}
	
	public virtual void DeactivateWithDelay(float _fDelay)
	{
		// The coroutine runs on this object, so deactivating the object by other means before the
		// delay ends stops the pending Deactivate.
		StartCoroutine (disableAfterSec(_fDelay));
	}
	private IEnumerator disableAfterSec (float _fDelay) {
		yield return new WaitForSeconds(_fDelay);
		Deactivate();
	}
	
	
	public virtual void PlayAnimationClip(AnimationClip _clip)
	{		
		PlayAnimationClipComponent(_clip);
	}
	public virtual void PlayAnimationClip(Animation _source, AnimationClip _clip)
	{		
		PlayAnimationClipComponent(_source, _clip);
	}
	
	public virtual void PlayAudioClip(AudioClip _clip)
	{
		PlayAudioClipComponent(_clip);
	}
	
	public virtual void PlayAudioClip(AudioSource _source, AudioClip _clip)
	{
		PlayAudioClipComponent(_source , _clip);
	}
	
	public bool IsShowed()
	{
		return _bIsShowed;
	}
}
