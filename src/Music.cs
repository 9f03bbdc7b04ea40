using UnityEngine;
using System;

/// <summary>
/// Inspector-assigned tracks: menu music for menus and game music during play.
/// </summary>
[Serializable()]
public class Music
{
    public AudioClip _acMusicMenu;
    public AudioClip _acMusicGame;
}
