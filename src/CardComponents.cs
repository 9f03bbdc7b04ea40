/*
 * Groups the inspector references a card uses: its back and front display objects, its turn and
 * turn-back animation and audio clips, and an array of font colours.
 */
using UnityEngine;

[System.Serializable]
public class CardComponents
{
    /* GameObjects*/
    public GameObject _goCardBackBackground;
    public GameObject _goCardFrontBackgroudn;
    public GameObject _goCardFrontCharacter;
    public GameObject _goCardFrontNumber;
    /* AnimationClips*/
    public AnimationClip _acTrun;
    public AnimationClip _acTurnBack;
    /* AudioClips*/
    public AudioClip _auxTurn;
    public AudioClip _auxTurnBack;
    /* Colors */
    public Color[] _fntColors;
}
