using UnityEngine;
using System;

/// <summary>
/// Inspector references for the tutorial: its text and particle objects, the overlay tile prefab
/// copied onto every board cell, and the text show and hide clips.
/// </summary>
[Serializable]
public class TutorialComponents
{
	public GameObject _goFntTutorial;
	public GameObject _goFntTutorialPS;
	public GameObject _goTutorialTile;
	public AnimationClip _acTextShow;
	public AnimationClip _acTextHide;
}
