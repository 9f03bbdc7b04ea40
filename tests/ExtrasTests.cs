/*
 * Reaches parts of the app that the menus do not show directly. JavaExporter flags are switched on
 * with the shell's "set" command, whose reply is the log text; objects are found by name among
 * Engine.LiveObjects; and a private field is read through reflection. The device type is chosen
 * through Harness.Start's graphicsMemory and device arguments, and the tests check which sprite
 * collections and screen notes follow from it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The editor export to the log, the scene helpers and low-end devices.</summary>
public class ExtrasTests
{
    /// <summary>
    /// First throws if no live object has that name, which fails the test.
    /// </summary>
    static T Of<T>(string objectName) where T : Component =>
        Engine.LiveObjects.First(o => o.name == objectName).GetComponent<T>();

    [Fact]
    public void JavaExporterFlagsPrintLevelsAndTextsToTheLogOncePerFlag()
    {
        Shell shell = Harness.Start();
        string log = shell.Do("set JavaExporter _bExportLevels true");
        Assert.Contains("public bool LoadLevel(int _iLevel) {", log);
        Assert.Contains("case 14:", log);
        Assert.DoesNotContain("case 15:", log);                      // levels 1 to _iTotalLevels - 1
        // Each case holds its own level: story level 6 is the first timed one (63 s).
        string case6 = log.Substring(log.IndexOf("case 6:"), log.IndexOf("case 7:") - log.IndexOf("case 6:"));
        Assert.Contains("_iSeconds          = 63;", case6);
        Assert.Contains("_bModeTime         = True;", case6);
        // The flag switches itself back to false after one export, so the next look prints no
        // level cases.
        Assert.False(Of<JavaExporter>("JavaExporter")._bExportLevels);
        Assert.DoesNotContain("case 1:", shell.Do("look"));

        log = shell.Do("set JavaExporter _bExportTexts true");
        Assert.Equal(33, Regex.Matches(log, "<string id").Count);     // text ids 41 to 73
        Assert.Contains("<en>EMBER THE SCOUT</en>", log);
        Assert.Contains("<de>EMBER DIE SPÄHERIN</de>", log);
        Assert.Contains("== Menu ==", log);

        // A value that is not a Boolean and an unknown field name are both refused with a message.
        Assert.Contains("'maybe' is not a Boolean", shell.Do("set JavaExporter _bExportLevels maybe"));
        Assert.Contains("JavaExporter has no field '_bExportAll'", shell.Do("set JavaExporter _bExportAll true"));
    }

    [Fact]
    public void TheHorizonHidesDuringPlayAndTheCreditsTestersAnimate()
    {
        Shell shell = Harness.Start(Harness.Progress());
        GameObject horizon = shell.App._goHorizont;
        Assert.True(horizon.activeSelf);
        shell.Do("click Play", "click Classic");
        // Starting a classic game hides the horizon; going Home shows it again.
        Assert.False(horizon.activeSelf);
        shell.Do("click GoalWindow", "wait 2", "key Escape", "click Home");
        Assert.True(horizon.activeSelf);

        shell.Do("click Options");
        Assert.Contains("== Credits_GameMode ==", shell.Do("click Credits"));
        Assert.False(horizon.activeSelf);
        var tester = Of<tk2dSprite>("Tester1");
        var frames = new HashSet<string>();
        // Sixty steps of 0.01 s sample the tester's sprite; the set keeps each distinct frame name
        // once.
        for (int i = 0; i < 60; i++) { shell.Do("wait 0.01"); frames.Add(tester.CurrentSpriteName); }
        Assert.True(frames.Count >= 10);                              // 16 frames a loop of 47 steps
        Assert.All(frames, f => Assert.Matches("^animation_0_([0-9]|1[0-5])$", f));
        shell.Do("click Back");
        Assert.True(horizon.activeSelf);
    }

    [Fact]
    public void FocusWandersBetweenItsTargetsAndTheSkeletonLoops()
    {
        Shell shell = Harness.Start();
        var focus = Of<FocusController>("FocusController");
        // _v3FocusPosition is private, so it is read through reflection.
        var targets = (Vector3[])typeof(FocusController).GetField("_v3FocusPosition", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(focus);
        Assert.Equal(4, targets.Length);
        Assert.All(targets, t =>
        {
            Assert.InRange(System.Math.Abs(t.x), 0.5f, 2f);
            Assert.InRange(System.Math.Abs(t.y), 0.5f, 2f);
            Assert.Equal(-3f, t.z);
        });
        UnityEngine.Random.InitState(7);                              // the trips then do not hang on how long the intro ran
        var reached = new List<Vector3>();
        for (int i = 0; i < 300; i++)                                 // 10 s: about five trips of 2 s
        {
            shell.Do("wait 0.01");
            Vector3 p = focus.transform.position;
            // A position counts as a target when it lies within 1e-3 of one. It is added only if
            // it differs from the last entry, so resting on one target counts once.
            if (targets.Any(t => (t - p).magnitude < 1e-3f) && (reached.Count == 0 || reached[^1] != p)) reached.Add(p);
        }
        Assert.True(reached.Count >= 4);
        // _bUpdateMove is still true after the trips, so the wandering keeps going.
        Assert.True(focus._bUpdateMove);

        var skeleton = Of<SkeletonAnimation>("TestSript");
        Assert.True(skeleton.loop);
        Assert.Equal("animation", skeleton.AnimationName);
        // The skeleton uses the same data asset object that TestSript holds.
        Assert.Same(Of<TestSript>("TestSript").asset, skeleton.skeletonDataAsset);
        Assert.Equal(-2f, skeleton.transform.position.z);
    }

    [Fact]
    public void LittleGraphicsMemoryGivesLowEndTilesCardsAndSpriteCollections()
    {
        // 128 of graphics memory gives a low-end device here; 129 with another model in the next
        // test does not.
        Shell shell = Harness.Start(Harness.Progress(), graphicsMemory: 128);
        Assert.Contains("low-end device", shell.Do("look"));
        var achievement = shell.App._goAchievementUnlocked.GetComponent<AtchievementsController>()._components;
        // Both the unlocked-warrior sprite and the credits tester switch to their low-end
        // collections.
        Assert.Same(achievement._tk2dCollectionDataLowend, achievement._goWarrior.GetComponent<tk2dSprite>().Collection);
        var tester = Of<CharactersMiniAnimation>("Tester1");
        Assert.Same(tester._tk2dCollectionDataLowend, tester.GetComponent<tk2dSprite>().Collection);
        Assert.Contains("low-end tiles", shell.Do("click Play", "click Classic", "click GoalWindow"));
        // Leaving the game for the main menu before the playcard message shows the memory game's
        // low-end cards.
        shell.Do("wait 2", "key Escape", "click Home", "click Back");
        Assert.Contains("(low-end cards)", shell.Do("send playcard"));
    }

    [Fact]
    public void TheDesireXIsLowEndAndOtherDevicesWithMoreMemoryAreNot()
    {
        // This model counts as low-end even with 1024 of graphics memory.
        Assert.True(Harness.Start(graphicsMemory: 1024, device: "HTC Desire X").App.IsLowendDevice());

        Shell shell = Harness.Start(Harness.Progress(), graphicsMemory: 129, device: "HTC Desire");
        Assert.DoesNotContain("low-end", shell.Do("click Play", "click Classic", "click GoalWindow"));
        var achievement = shell.App._goAchievementUnlocked.GetComponent<AtchievementsController>()._components;
        Assert.Same(achievement._tk2dCollectionData, achievement._goWarrior.GetComponent<tk2dSprite>().Collection);
    }
}
