/*
 * Drives the app through a Shell that takes text commands such as click, key, wait, tap and send,
 * and returns the resulting screen as text. The tests check that text and, where the text says too
 * little, the scene objects and components behind it. Each test builds a prefs file with Progress
 * and passes its path to Harness.Start. A second start on the same path shows what survived a
 * restart. Some steps set component state directly and then let frames run with Engine.Frame or a
 * wait command before checking.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Start, menu, game mode, options, the back key and the reset of saved progress, driven as a person would.</summary>
public class MenuTests
{
    /// <summary>Saved progress with the tutorial done; story mode open when asked.</summary>
    static string Progress(bool storyOpen = false, bool allWarriors = false)
    {
        // Harness.Progress returns the prefs path that Harness.Start takes, and the loop below
        // adds warrior state to what it sets up.
        string path = Harness.Progress();
        // The 13 indexes, 0 to 12, match the gallery's 0/13 and the Enumerable.Range(0, 13) check
        // in ClearDataResetsSavedProgress.
        for (int i = 0; i < 13; i++)
        {
            // A 0 under a warrior's achievement key is the state that opens it: ClearData leaves
            // every key above 0, and with only index 6 at 0 (storyOpen) Story opens Levels instead
            // of the locked-level pop-up.
            if (allWarriors || (storyOpen && i == 6)) PlayerPrefs.SetInt(Data._WARRIOR_ACHVIEVEMENT + i, 0);
            // allWarriors also saves each warrior as shown, which ClearData sets back to 0.
            if (allWarriors) Data.SaveShowedCharacter(Data._WARRIOR_SHOWED + i);
        }
        return path;
    }

    [Fact]
    public void StartsOnTheIntroThenTheMenuWithItsMusic()
    {
        // With no prefs path this is a first run, as in the tutorial tests, so the intro plays.
        Shell shell = Harness.Start();
        string intro = shell.Intro;
        Assert.Contains("intro: studio logo", intro);
        // Comparing IndexOf positions checks the order of the intro's lines, not only that they
        // are there: first warrior, then the thirteenth, then the closing line.
        Assert.True(intro.IndexOf("warrior 1: Pip the Recruit") < intro.IndexOf("warrior 13: Aurelia the Empress"));
        Assert.True(intro.IndexOf("warrior 13:") < intro.IndexOf("all thirteen warriors"));
        // look returns the current screen without acting on it.
        string screen = shell.Do("look");
        Assert.Contains("== Menu ==  music: Menu (music on, sounds on)", screen);
        Assert.Contains("buttons: Play  Gallery  Options  Quit", screen);
        Assert.False(shell.App._scenes._sceneIntro.activeSelf);
        // Reflects over every public field of _scenes, keeps those holding an active GameObject,
        // and expects the menu to be the only scene still switched on.
        Assert.Equal(new[] { "SceneMenu" }, shell.App._scenes.GetType().GetFields()
            .Select(f => f.GetValue(shell.App._scenes) as GameObject).Where(p => p != null && p.activeSelf).Select(p => p.name));

        // A warrior's name waits for the number clip, which plays on the number object.
        SceneIntro scene = shell.App._scenes._sceneIntro.GetComponent<SceneIntro>();
        // The intro scene was switched off once the menu came up, so it is turned back on before
        // its state is forced.
        scene.gameObject.SetActive(true);
        scene._eIntroState = SceneIntro.eStateIntro._eWarrior_5_Number;
        scene.PlayAnimation(scene._components._goNumber.GetComponent<Animation>(), scene._components._animCharacterNumber);
        Engine.Frame();
        // One frame later the state has not moved on, because the number clip just started is
        // still running.
        Assert.Equal(SceneIntro.eStateIntro._eWarrior_5_Number, scene._eIntroState);
    }

    [Fact]
    public void MenuButtonsOpenTheirScreensAndQuit()
    {
        // Progress() has the tutorial done, so Play opens the game mode screen instead of the
        // tutorial, and Story shows as locked.
        Shell shell = Harness.Start(Progress());
        Assert.Contains("== Gallery ==", shell.Do("click Gallery"));
        Assert.Contains("== Menu ==", shell.Do("click Back"));
        Assert.Contains("texts: OPTIONS", shell.Do("click Options"));
        Assert.Contains("== Menu ==", shell.Do("click Back"));
        // Gallery, Options and Back have not ended the shell.
        Assert.False(shell.Ended);
        Assert.Contains("buttons: Story(locked)  Classic  Gallery  Options", shell.Do("click Play"));
        // showWithDelay brings back a screen that a hide has switched off.
        SceneMenu menu = shell.App._scenes._sceneMenu.GetComponent<SceneMenu>();
        SceneGameMode mode = shell.App._scenes._sceneGameMode.GetComponent<SceneGameMode>();
        // The menu's show and the mode's hide are queued with the same delay; the wait lets both
        // run out before the mode is shown again.
        menu.showWithDelay(0.1f, false);
        mode.hideWithDelay(0.1f, false);
        shell.Do("wait 0.5");
        mode.showWithDelay(0.1f, false);
        shell.Do("wait 0.5");
        // Checks the buttons themselves rather than the screen text: Play and Classic must report
        // IsShowed, and Classic must also be active in the hierarchy.
        Assert.True(menu._gameObjects._goBtnPlay.GetComponent<ButtonNavigate>().IsShowed());
        Assert.True(mode._components._goBtnClassic.activeInHierarchy && mode._components._goBtnClassic.GetComponent<ButtonNavigate>().IsShowed());

        // A fresh start, so the Quit button begins in the menu's usual state, untouched by the
        // delayed calls above.
        shell = Harness.Start(Progress());
        ButtonNavigate quit = shell.App._scenes._sceneMenu.GetComponent<SceneMenu>()._gameObjects._goBtnQuit.GetComponent<ButtonNavigate>();
        quit.HideWithDelay();
        // After HideWithDelay and the wait, the shell refuses the click and reports it instead of
        // quitting.
        Assert.Contains("'Quit' cannot be clicked now", shell.Do("wait 1.5", "click Quit"));
        quit.ShowWithDelay();
        // After ShowWithDelay and the same wait, the click goes through and asks the application
        // to quit.
        shell.Do("wait 1.5", "click Quit");
        Assert.True(Application.isQuitRequested);
    }

    [Fact]
    public void GameModeOpensStoryClassicGalleryAndOptions()
    {
        Shell shell = Harness.Start(Progress());
        shell.Do("click Play");
        // Without storyOpen, Story stays on GameMode and shows the locked-level pop-up naming the
        // warrior to reach.
        string screen = shell.Do("click Story");
        Assert.Contains("pop-ups: locked level", screen);
        Assert.Contains("Reach the warrior! / Lira the Ranger", screen);
        Assert.Contains("== GameMode ==", screen);
        // From the game mode, Options and Gallery open their _GameMode variants, and Back returns
        // to GameMode rather than to the menu.
        Assert.Contains("== Options_GameMode ==", shell.Do("click Options"));
        Assert.Contains("== GameMode ==", shell.Do("click Back"));
        Assert.Contains("== Gallery_GameMode ==", shell.Do("click Gallery"));
        Assert.Contains("== GameMode ==", shell.Do("click Back"));

        screen = shell.Do("click Classic");
        Assert.Contains("== Goals ==  music: Game", screen);
        Assert.Contains("board 5x5  mode Classic", screen);
        // Classic level 1 sets TmpData._sPath to /levels1, the key its saved board is read back
        // under in PauseTests.
        Assert.Equal("/levels1", TmpData._sPath);
        // No board has been saved yet, so Classic goes straight to the goals without asking.
        Assert.DoesNotContain("resume saved game?", screen);
        // A pause saves the classic board, so the next Classic asks whether to resume it.
        shell.Do("click GoalWindow", "click Pause", "click Home");
        screen = shell.Do("click Classic");
        // With a saved board, Classic first shows the Load screen with a Yes/No question, and Yes
        // continues to the goals.
        Assert.Contains("== Load ==", screen);
        Assert.Contains("pop-ups: resume saved game?", screen);
        Assert.Contains("buttons: Yes  No", screen);
        Assert.Contains("== Goals ==", shell.Do("click Yes"));
    }

    [Fact]
    public void OptionsTogglesAreSavedAndRestoredOnTheNextStart()
    {
        // The same prefs path is started again below to check that both toggles were saved.
        string prefs = Progress();
        Shell shell = Harness.Start(prefs);
        // Options buttons appear with a number prefix and an [on] or [off] state.
        Assert.Contains("1.BtnMusic[on]  2.BtnSound[on]", shell.Do("click Options"));
        string screen = shell.Do("click 1.BtnMusic");
        // Music off stops the track (music: -) but leaves sounds on; the two toggles are
        // independent.
        Assert.Contains("music: - (music off, sounds on)", screen);
        Assert.Contains("1.BtnMusic[off]", screen);
        Assert.Contains("(music off, sounds off)", shell.Do("click 2.BtnSound"));
        Assert.Contains("== Instructions ==", shell.Do("click Instructions"));
        Assert.Contains("== Options ==", shell.Do("click Back"));

        screen = shell.Do("click Credits");
        Assert.Contains("buttons: Graphics  Designer  Programmer  Testers  Sound  Back", screen);
        // The credit buttons run their frames, and a click plays the click clip.
        ButtonCredits graphics = GameObject.Find("Graphics").GetComponent<ButtonCredits>();
        // Reads the current frame name from the tk2dSprite, then checks that a 0.2 s wait changes
        // it without any click.
        tk2dSprite frames = graphics._goSpite.GetComponent<tk2dSprite>();
        string frame = frames.CurrentSpriteName;
        Assert.StartsWith("animation_0_", frame);
        shell.Do("wait 0.2");
        Assert.NotEqual(frame, frames.CurrentSpriteName);
        shell.Do("click Graphics");
        // The click swaps the button's Animation clip to _acClicked.
        Assert.Same(graphics._animations._acClicked, graphics.GetComponent<Animation>().clip);
        Assert.Contains("== Options ==", shell.Do("click Back"));
        // Leaving the options keeps the music off on the menu.
        Assert.Contains("== Menu ==  music: -", shell.Do("click Back"));

        shell = Harness.Start(prefs);
        // The restart on the same prefs brings both toggles back off.
        Assert.Contains("== Menu ==  music: - (music off, sounds off)", shell.Do("look"));
        shell.Do("click Play");
        Assert.Contains("1.BtnMusic[off]  2.BtnSound[off]", shell.Do("click Options"));
        screen = shell.Do("click 1.BtnMusic");
        // Music switched on from Options_GameMode plays the Menu track, whereas in the game's
        // pause it plays the Game track.
        Assert.Contains("== Options_GameMode ==  music: Menu (music on, sounds off)", screen);
        Assert.Contains("== GameMode ==", shell.Do("click Back"));
    }

    [Fact]
    public void TheBackKeyLeadsBackFromEveryScreen()
    {
        // storyOpen lets Story open Levels, and allWarriors fills the gallery that 14.Warrior is
        // clicked in.
        Shell shell = Harness.Start(Progress(storyOpen: true, allWarriors: true));
        // Each pair is a command and the screen it must lead to. Escape steps back one screen from
        // every sub-screen, but in the game it is ignored for 2 s after the goals and during the
        // win animation.
        string[][] walk =
        {
            new[] { "click Options", "Options" }, new[] { "click Instructions", "Instructions" }, new[] { "key Escape", "Options" },
            new[] { "click Credits", "Credits" }, new[] { "key Escape", "Options" }, new[] { "key Escape", "Menu" },
            new[] { "click Gallery", "Gallery" }, new[] { "click 14.Warrior", "MiniGameMenu" }, new[] { "key Escape", "Gallery" },
            new[] { "key Escape", "Menu" }, new[] { "click Play", "GameMode" },
            new[] { "click Options", "Options_GameMode" }, new[] { "click Instructions", "InstructionsGameMode" },
            new[] { "key Escape", "Options_GameMode" }, new[] { "click Credits", "Credits_GameMode" },
            new[] { "key Escape", "Options_GameMode" }, new[] { "key Escape", "GameMode" },
            new[] { "click Gallery", "Gallery_GameMode" }, new[] { "click 14.Warrior", "MiniGameGameMode" },
            new[] { "key Escape", "Gallery_GameMode" }, new[] { "key Escape", "GameMode" },
            new[] { "click Story", "Levels" }, new[] { "click 1.Stage/1.Level", "QuickView" }, new[] { "key Escape", "Levels" },
            new[] { "key Escape", "GameMode" }, new[] { "click Story", "Levels" }, new[] { "click 1.Stage/1.Level", "QuickView" },
            new[] { "click Play", "Goals" }, new[] { "key Escape", "Game" },
            new[] { "key Escape", "Game" },                         // locked for 2 s after the goals close
            new[] { "wait 2", "Game" }, new[] { "key Escape", "GamePause" }, new[] { "click Instructions", "InstructionsGame" },
            new[] { "key Escape", "GamePause" }, new[] { "key Escape", "Game" },
            new[] { "key P", "GameOver" }, new[] { "key Escape", "GameOver" },   // not during the win animation
            new[] { "wait 3", "GameOver" }, new[] { "key Escape", "Levels" }, new[] { "key Escape", "GameMode" },
        };
        // Runs in order, since each step starts on the screen the previous one left.
        foreach (string[] step in walk)
            Assert.Contains("== " + step[1] + " ==", shell.Do(step[0]));
        Assert.False(shell.Ended);
        // The walk ends on GameMode, and one more Escape there requests quit.
        shell.Do("key Escape");
        Assert.True(Application.isQuitRequested);

        shell = Harness.Start(Progress());
        // On a fresh start, Escape on the menu requests quit as well.
        shell.Do("key Escape");
        Assert.True(Application.isQuitRequested);
    }

    [Fact]
    public void ClearDataResetsSavedProgress()
    {
        // Every kind of saved progress is filled first, so the reset has something to clear.
        string prefs = Progress(storyOpen: true, allWarriors: true);
        // Points PlayerPrefs at this file, so the Data saves below land in it before the shell
        // starts.
        PlayerPrefs.FilePath = prefs;
        Data.SaveLevelScore(Data._LEVEL_STORY_SCORE + 2, 300);
        Data.SaveLevelScore(Data._LEVEL_CLASSIC_SCORE + 1, 900);
        Data.SaveMyBestWarrior("/levels1", 5);
        Data.SaveFirstCharacter();
        Data.SaveAchievement(Data._WARRIOR_NEW);

        Shell shell = Harness.Start(prefs);
        // send ClearData delivers the ClearData message, and the checks below read the prefs
        // straight after it.
        shell.Do("send ClearData");
        // LoadTurorial true means the tutorial is due again; TutorialTests sees it turn false
        // after the back step.
        Assert.True(Data.LoadTurorial());
        Assert.Equal(0, Data.LoadLevelScore(Data._LEVEL_STORY_SCORE + 2));
        Assert.Equal(0, Data.LoadLevelScore(Data._LEVEL_CLASSIC_SCORE + 1));
        Assert.False(Data.IsMyBestWarrior("/levels1"));
        Assert.False(Data.LoadFirstCharacter());
        Assert.Equal(0, Data.LoadShowedCharacter(Data._WARRIOR_SHOWED + 0));
        // newCharacter goes back to _WARRIOR_DEFAULT.
        Assert.Equal(Data._WARRIOR_DEFAULT, PlayerPrefs.GetInt("newCharacter"));
        // Every achievement key ends up above 0, the opposite of the 0 that Progress writes to
        // open a warrior.
        Assert.All(Enumerable.Range(0, 13), i => Assert.True(Data.LoadWarrior(Data._WARRIOR_ACHVIEVEMENT + i) > 0));

        // A restart on the reset prefs: the gallery counts 0 of 13, and Play goes straight to the
        // tutorial's goals.
        shell = Harness.Start(prefs);
        Assert.Contains("0/13", shell.Do("click Gallery"));
        shell.Do("click Back");
        Assert.Contains("== Goals ==", shell.Do("click Play"));
        Assert.Contains("Tap the group of equal warriors.", shell.Do("click GoalWindow"));
    }
}
