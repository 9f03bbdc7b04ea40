/*
 * Serializable holder of GameObject references and two tk2d sprite collections, one labelled
 * low-end, so they can be assigned together in the Inspector; it defines no behaviour.
 */
using UnityEngine;

[System.Serializable()] public class QuicViewComponents  {
	public GameObject _goTitle;
	public GameObject _goBtnPlay;
	public GameObject _goBtnBack;
	public GameObject _goBtnBest;
	public GameObject _goWindow;
	public GameObject _goWindowMaxWarrior;
	public GameObject _goCharacter;
	public GameObject _goMaxValTitle;
	public GameObject _goMaxValDesc;
	public GameObject _goMedal;
	public GameObject _goQuickViewContainer;
	public tk2dSpriteCollectionData _tk2dSpriteCollection;
	public tk2dSpriteCollectionData _tk2dSpriteCollectionLowend;
	
}
