/*
 * Holds inspector-assigned references: character, number, name and logo objects, star particle
 * objects, a mini-character array and a skip button, the animation clips for showing and hiding
 * them, plus arrays of colors and texture offsets. Serializable lets Unity show and save these as
 * one nested block on the component that holds it. The class itself runs no code.
 */
using UnityEngine;
using System;

[Serializable]
public class SceneIntroComponents
{
	public GameObject _goCharacter = null;
	public GameObject _goCharacterPS = null;

	public GameObject _goNumber = null;
	public GameObject _goName = null;

	public GameObject _goLogoDallefen = null;
	public GameObject _goLogoDallefenTitle = null;
	public GameObject _goLogoGame = null;

	public GameObject _goCharactersContiner = null;

	public GameObject _goStarPS_v1 = null;
	public GameObject _goStarPS_v2 = null;

	public GameObject[] _goMiniCharacters = null;
	public GameObject _goBtnSkip = null;

	public AnimationClip _animLogoShow = null;
	public AnimationClip _animLogoTitleShow = null;
	public AnimationClip _animLogoHide = null;

	public AnimationClip _animCharacterShow = null;
	public AnimationClip _animCharacterNumber = null;
	public AnimationClip _animCharacterName = null;
	public AnimationClip _animCharacterHide = null;

	public AnimationClip _animAllCharactersShow = null;
	public AnimationClip _animAllCharactersHide = null;
	public AnimationClip _animaitonLogoShow = null;
	public AnimationClip _animationLohoHide = null;

	public Color[] _fntColor = null;
	public float[] _fTextureOffset = null;

}
