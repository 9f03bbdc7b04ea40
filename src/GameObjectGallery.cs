/*
 * Holds the inspector-assigned references for a character gallery screen: character views and
 * their black variants, reference copies, table, name, progress and collider objects, silhouettes,
 * an unlock window with particles, voice clips, font colours, texture offsets and mini warrior
 * objects. It has no methods; the Serializable attribute lets Unity show and save these fields as
 * one group in an inspector.
 */
using UnityEngine;


//---------------------------------------------------------------
//-Serializable Class
//---------------------------------------------------------------
[System.Serializable]
public class GameObjectGallery
{
	
	public GameObject		_goCharacter;
	public GameObject		_goCharacterBlack;
	
	public GameObject		_goCharacterRef;
	public GameObject		_goCharacterRefBlack;
	
	public GameObject		_goCharacterTable;
	public GameObject		_goCharacterName;
	public GameObject		_goCharacterProgerss;
	public GameObject		_goCharacterCollider;
	
	public GameObject		_goTopBar;
	
	//center character data
	public GameObject		_goBottom;
	public GameObject		_goTop;
	public GameObject		_goCenter;
	
	
	//btn window controllers
	public GameObject		_goBtnBack;
	
	//siluets
	public GameObject		_goSiluet1;
	public GameObject		_goSiluet2;
	public GameObject		_goSiluet3;
	public GameObject		_goSiluet4;
	
	public GameObject		_goFntUnlock;
	
	public GameObject		_goUnlckWin;
	public GameObject		_goUnlckWinTitle;
	
	/// <summary>
	/// The arrays are sized in the inspector and nothing here ties their lengths together, so code
	/// indexing them must bound its own indices.
	/// </summary>
	public AudioClip[]		_acWarriorVoices;
	
	public Color[]			_colorsFnt;
	public float[]			_fTextureOffset;
	
	public GameObject[]		_goMiniWarrior;
	
	public GameObject		_goUnlckParticles;
	
	
	public GameObject		_goUnlockPS;
	
	
}
