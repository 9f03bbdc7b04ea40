/*
 * Plays a looping frame animation on a tk2d sprite, and optionally on a reflection sprite in its
 * first child, by stepping through a frame table once per Update. Nothing moves until Animate or
 * AnimateWithReflection sets the type, picks a random starting point in the table and turns
 * animation on. Sprite names follow "animation_<type>_<frame>", and setCollection picks between
 * the normal and low-end collections according to the flag read from the AppController object.
 */
using UnityEngine;

public class CharactersMiniAnimation : MonoBehaviour
{
    public tk2dSpriteCollectionData _tk2dCollectionData;
    public tk2dSpriteCollectionData _tk2dCollectionDataLowend;
    public bool _bAnimatedButton = false;
    public bool _bAwakeEnable;
    private bool _bLowendDevice;
    private bool _bCharacterReflection = false;
    public int _iType;
    public string _sAnim;
    private int _iActualFrame;
    
    private tk2dSprite _tk2dSpriteCharacter;
    private tk2dSprite _tk2dSpriteCharacterReflection;

    /// <summary>
    /// Each entry lasts one Update and holds a frame number from 0 to 15: most frames are held for
    /// three updates and frame 5 for two, giving 47 entries.
    /// </summary>
    private int[] _iFrameAnimation = new int[] {0, 0, 0, 1, 1, 1, 2, 2, 2, 
        3, 3, 3, 4, 4, 4, 5, 5, 6, 6, 6, 7, 7, 7, 8, 8, 8, 9, 9, 9, 10, 10, 10, 11, 11, 11, 12, 12, 12, 13, 13, 13, 14, 14, 14, 15, 15, 15};

    void Awake()
    {
        if (_tk2dSpriteCharacter == null)
            _tk2dSpriteCharacter = GetComponent<tk2dSprite>();

        // If either collection is missing, both fall back to the sprite's current collection, so
        // setCollection then leaves the sprite unchanged.
        if (_tk2dCollectionData == null || _tk2dCollectionDataLowend == null)
        {
            _tk2dCollectionData = GetComponent<tk2dSprite>().Collection;
            _tk2dCollectionDataLowend = GetComponent<tk2dSprite>().Collection;
        }

        // _bLowendDevice still has its default false here, so Awake always applies the normal
        // collection.
        setCollection(_tk2dSpriteCharacter);
    }

    public void Animate(int _iType)
    {
        _bLowendDevice = GameObject.Find("1.AppController").GetComponent<AppController>().IsLowendDevice();

        if (_tk2dSpriteCharacter == null)
            _tk2dSpriteCharacter = GetComponent<tk2dSprite>();

        setCollection(_tk2dSpriteCharacter);

        this._iType = _iType;
        // The integer Random.Range excludes its upper bound, so the start index is 0 to 45, giving
        // each character a different phase.
        _iActualFrame = Random.Range(0, _iFrameAnimation.Length - 1);
        _bAnimatedButton = true;
    }

    public void AnimateWithReflection(int _iType)
    {
        _bLowendDevice = GameObject.Find("1.AppController").GetComponent<AppController>().IsLowendDevice();

        if (_tk2dSpriteCharacter == null)
            _tk2dSpriteCharacter = GetComponent<tk2dSprite>();
        if (_tk2dSpriteCharacterReflection == null)
            _tk2dSpriteCharacterReflection = transform.GetChild(0).GetComponent<tk2dSprite>();

        setCollection(_tk2dSpriteCharacter);
        setCollection(_tk2dSpriteCharacterReflection);

        this._iType = _iType;
        _iActualFrame = Random.Range(0, _iFrameAnimation.Length - 1);
        _bAnimatedButton = true;
        _bCharacterReflection = true;
    }

    void Update()
    {
        updateAnimation();
    }

    private void updateAnimation()
    {
        if (!_bAnimatedButton)
            return;

        // Index 46, the last one, is never drawn; reaching it sends control to the wrap branch.
        if (_iActualFrame < _iFrameAnimation.Length - 1)
        {
            if (_iActualFrame - 1 >= 0)
            {
                // SetSprite is called only when the frame number differs from the previous entry,
                // e.g. index 3 (frame 1) after index 2 (frame 0).
                if (_iFrameAnimation[_iActualFrame] != _iFrameAnimation[_iActualFrame - 1])
                {
                    _tk2dSpriteCharacter.SetSprite("animation_" + _iType + "_" + _iFrameAnimation[_iActualFrame]);
                    if (_bCharacterReflection)
                    {
                        _tk2dSpriteCharacterReflection.SetSprite("animation_" + _iType + "_" + _iFrameAnimation[_iActualFrame]);
                    }
                }

            }
            else
            {
                _tk2dSpriteCharacter.SetSprite("animation_" + _iType + "_" + _iFrameAnimation[_iActualFrame]);
                if (_bCharacterReflection)
                {
                    _tk2dSpriteCharacterReflection.SetSprite("animation_" + _iType + "_" + _iFrameAnimation[_iActualFrame]);
                }
            }
            _iActualFrame++;
        }
        else
        {
            // The wrap draws frame 0 without advancing, so the next Update draws index 0 again and
            // frame 0 lasts one update longer on each loop.
            _iActualFrame = 0;
            _tk2dSpriteCharacter.SetSprite("animation_" + _iType + "_" + _iFrameAnimation[_iActualFrame]);
            if (_bCharacterReflection)
            {
                _tk2dSpriteCharacterReflection.SetSprite("animation_" + _iType + "_" + _iFrameAnimation[_iActualFrame]);
            }
        }
    }

    private void setCollection(tk2dSprite _sprite)
    {
        if (_bLowendDevice)
            _sprite.Collection = _tk2dCollectionDataLowend;
        else
            _sprite.Collection = _tk2dCollectionData;
    }

    public bool IsActive()
    {
        return gameObject.activeSelf;
    }

    public void Active()
    {
        gameObject.SetActive(true);
    }

    public void Deactive()
    {
        gameObject.SetActive(false);
    }
}
