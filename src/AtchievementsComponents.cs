/*
 * Inspector-set references for achievements: warrior and font objects, two sprite collections,
 * unlock sound.
 */
using UnityEngine;

[System.Serializable]
public class AtchievementsComponents
{
	public GameObject _goWarrior;
	public GameObject _goFont;
	public tk2dSpriteCollectionData _tk2dCollectionData;
	public tk2dSpriteCollectionData _tk2dCollectionDataLowend;
	public AudioClip _acGetAchievement;
}
