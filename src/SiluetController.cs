/*
 * Shows a character silhouette and its reflection sprite at one of four slots, and cycles through
 * characters 1 to 13 as slots shift. moveToNewPosition plays a slide clip and moves the slot by
 * one, with 1 and 4 wrapping to each other. A wrap sets a flag that Update acts on once the clip
 * stops: it gives this silhouette the next or previous character and plays a show clip. init must
 * run first, since it caches the sprites and config that the sprite changes use.
 */
using UnityEngine;

public class SiluetController : MonoBehaviour
{
    /* GameObjects */
    public GameObject _goSiluet;
    public GameObject _goSiluetRef;

    /* Globals */
    private bool _bLeftGlobal;
    private bool _bShowAsNewWarrior;
    public int _iActualCharacter;
    public int _iActualPosition;

    /* Instances */
    private GameConfig _configGame;

    /* Local componets */
    private Animation _animation;

    /* Local sprites */
    tk2dSprite _tk2dSprSiluet, _tk2dSprSiluetRef;
	
	// Update is called once per frame
	void Update () {
        updateNewWarrior();
	}

    public void init(GameConfig _config)
    {
        _configGame = _config;
        initSprites();
        initComponents();
    }

    private void initSprites()
    {
        _tk2dSprSiluet = _goSiluet.GetComponent<tk2dSprite>();
        _tk2dSprSiluetRef = _goSiluetRef.GetComponent<tk2dSprite>();
    }
	
	private void initComponents(){
		// The starting slot is the number before the first '.' in the GameObject name, or 0 if
		// that does not parse, and the character is slot plus 5; a name starting "2." gives slot 2
		// and character 7.
		int.TryParse(name.Split('.')[0], out _iActualPosition);
		_animation = GetComponent<Animation>();
		_iActualCharacter = _iActualPosition + 5;
		// Sprite names are the gallery prefix followed by the character number, with the reference
		// suffix appended for the reflection.
		setSprite(_tk2dSprSiluet, _configGame._sGalleryChars + _iActualCharacter);
		setSprite(_tk2dSprSiluetRef, _configGame._sGalleryChars + _iActualCharacter + _configGame._sGalleryCharsRef);
	}
	
    /// <summary>
    /// Moving left plays the "siluetRight" clip for the current slot and steps down, with 1
    /// wrapping to 4; moving right plays "siluetLeft" and steps up, with 4 wrapping to 1.
    /// </summary>
    public void moveToNewPosition(bool _bLeft){
		_bLeftGlobal = _bLeft;
		if(_bLeft){
			if(_iActualPosition == 1){
				_animation.Play("siluetRight" + _iActualPosition);
				_iActualPosition = 4;
                _bShowAsNewWarrior = true;
			}else{
				_animation.Play("siluetRight" + _iActualPosition);
				_iActualPosition --;
			}
		}else{
			if(_iActualPosition == 4){
				_animation.Play("siluetLeft" + _iActualPosition);
				_iActualPosition = 1;
                _bShowAsNewWarrior = true;
			}else{
				_animation.Play("siluetLeft" + _iActualPosition);
				_iActualPosition ++;
			}
		}
	}

    /// <summary>
    /// Acts only after a wrap, and only once its slide clip has stopped. A rightward move advances
    /// the character, with 13 wrapping to 1; a leftward move steps back, with 1 wrapping to 13.
    /// Clearing the flag makes the swap happen once.
    /// </summary>
    private void updateNewWarrior()
    {
        if (!_bShowAsNewWarrior)
        {
            return;
        }
		if(_animation.isPlaying){
			return;	
		}
        if (!_bLeftGlobal)
        {
            if (_iActualCharacter >= 13)
            {
                _iActualCharacter = 1;
            }
            else
            {
                _iActualCharacter++;
            }

            setSprite(_tk2dSprSiluet, _configGame._sGalleryChars + _iActualCharacter);
            setSprite(_tk2dSprSiluetRef, _configGame._sGalleryChars + _iActualCharacter + _configGame._sGalleryCharsRef);
            _animation.Play("siluetShowRight");
            _bShowAsNewWarrior = false;
        }
        else
        {
            if (_iActualCharacter <= 1)
            {
                _iActualCharacter = 13;
            }
            else
            {
                _iActualCharacter--;
            }

            setSprite(_tk2dSprSiluet, _configGame._sGalleryChars + _iActualCharacter);
            setSprite(_tk2dSprSiluetRef, _configGame._sGalleryChars + _iActualCharacter + _configGame._sGalleryCharsRef);
            _animation.Play("siluetShowLeft");
            _bShowAsNewWarrior = false;
        }
    }

    private void playAnimation()
    {

    }

    private void setNewWarrior()
    {

    }

    private void setSprite(tk2dSprite _sprite, string _sName)
    {
        _sprite.SetSprite(_sName);
    }
}
