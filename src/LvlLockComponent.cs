/*
 * Serializable group of inspector references: warrior objects, show and hide animation clips, two
 * pairs of show and hide sounds, and the normal and low-end sprite collections.
 */
using UnityEngine;

[System.Serializable]
public class LvlLockComponent
{
    public GameObject _goWarrior;
    public GameObject _goWarriorBubble;
    public GameObject _goWarriorSprite;
    public GameObject _goWarriorText;

    public AnimationClip _acShow;
    public AnimationClip _acHide;

    public AudioClip _auxShowCyborg;
    public AudioClip _auxHideCyborg;
    public AudioClip _auxShowViking;
    public AudioClip _auxHideViking;

    public tk2dSpriteCollectionData _tk2dCollectionData;
    public tk2dSpriteCollectionData _tk2dCollectionDataLowend;

}
