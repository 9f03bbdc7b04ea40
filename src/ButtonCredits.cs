/*
 * Runs a credits button that takes clicking and clip playback from Button. When _bAnimatedButton
 * is set, it also steps a character sprite through a looping frame table once per Update. The
 * sprite collection is chosen on the first animated Update from the low-end flag, so Init should
 * run before then or the normal collection is used.
 */
using UnityEngine;

public class ButtonCredits : Button
{
	private bool _bIsLowendDevice;

	public tk2dSpriteCollectionData _tk2dCollectionData, _tk2dCollectionDataLowend;
	// Graphics
	public GameObject _goSpite;

	//Animation
	public bool _bAnimatedButton;
	public int _iType;
	private int _iActualFrame;
	public string _sAnim;
	private tk2dSprite _tk2dSpriteCharacter;
	/// <summary>
	/// 47 entries cover frames 0 to 15. Each frame is held for three updates, except frame 5, which
	/// is held for two.
	/// </summary>
	private int[] _iFrameAnimation = new int[]{0,0,0,1,1,1,2,2,2,3,3,3,4,4,4,5,5,6,6,6,7,7,7,8,8,8,9,9,9,10,10,10,11,11,11,12,12,12,13,13,13,14,14,14,15,15,15};

	// Use this for initialization
	public void Init(bool _bLowend) {

		_bIsLowendDevice = _bLowend;
		base.InitComponents();
	}

	public override void Clicked ()
	{
		// A click is ignored while a clip is still playing, so repeated taps cannot restart the
		// clicked animation.
		if(isAnimating())
			return;
	
		base.PlayAnimationClip(_animations._acClicked);
	}


	// Update is called once per frame
	void Update () {
		updateAnimation();
	}

	private void updateAnimation(){
		if(!_bAnimatedButton)
			return;
		if(_tk2dSpriteCharacter == null){
			_tk2dSpriteCharacter = _goSpite.GetComponent<tk2dSprite>();
			setCollection(_tk2dSpriteCharacter);
		}
		// SetSprite runs at index 0, or when an entry differs from the one before it. For example,
		// index 3 holds 1 after index 2 held 0, so the sprite becomes animation_<type>_1. Past the
		// end, the index wraps to 0, shows that frame and moves on to 1.
		if (_iActualFrame < _iFrameAnimation.Length){
			if(_iActualFrame-1 >= 0){
				if(_iFrameAnimation[_iActualFrame] != _iFrameAnimation[_iActualFrame-1]){
					_tk2dSpriteCharacter.SetSprite("animation_"+_iType+"_"+_iFrameAnimation[_iActualFrame]);
				}
			}else{
				_tk2dSpriteCharacter.SetSprite("animation_"+_iType+"_"+_iFrameAnimation[_iActualFrame]);
			}	
			_iActualFrame++;
		}else{
			_iActualFrame = 0;
			_tk2dSpriteCharacter.SetSprite("animation_"+_iType+"_"+_iFrameAnimation[_iActualFrame]);
			_iActualFrame++;
		}
	}

	private void setCollection(tk2dSprite _sprite){
		if(_bIsLowendDevice){
			_sprite.Collection = _tk2dCollectionDataLowend;
		}else{
			_sprite.Collection = _tk2dCollectionData;
		}
	}
}
