/*
 * Starts the app with the harness and checks the loaded configs against the level, text and
 * quick-view objects they feed, then exercises Data's PlayerPrefs keys. Calling Harness.Start
 * again with the same prefs path relaunches the app on the saved values. That is how the tests
 * show that scores, boards, best warriors and warrior counts survive a restart.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The data the game loads (configs, levels, texts) and the saved-progress rules of Data.</summary>
public class DataTests
{
    /// <summary>
    /// Sixteen story levels share a stage folder: level 16 gives (15 / 16 + 1) = 1, so
    /// "1/levels16", and level 17 gives (16 / 16 + 1) = 2, so "2/levels17".
    /// </summary>
    static string StoryPath(int level) => ((level - 1) / 16 + 1) + "/levels" + level;

    [Fact]
    public void ConfigsLoadAndTheQuickViewBuildsAllEightyStoryBoards()
    {
        Shell shell = Harness.Start();
        ConfigManager config = shell.App.getConfigManager();
        Assert.True(config._bIsInited);
        Assert.Equal("Levels/Story/", config._confApp._sPathLevelsDevice);
        Assert.Equal(0, config._confGame._iStartValue);
        Assert.Equal(-1, config._confGame._iDefNegIntVal);
        Assert.Equal(2, config._confGame._iMultiplicator);

        Transform container = shell.App._scenes._sceneView.GetComponent<SceneQuickView>()._components._goQuickViewContainer.transform;
        for (int level = 1; level <= 80; level++)
        {
            // The second argument is false for these story paths and true for the classic ones
            // below.
            LevelConfig data = config.loadLevelWithPath(StoryPath(level), false);
            Assert.True(data != null, "story level " + level + " does not load");
            // Single fails the test if no child, or more than one child, carries the level's
            // quick-view name.
            Transform view = Enumerable.Range(0, container.childCount).Select(container.GetChild)
                .Single(t => t.gameObject.name == "QuickViewLevel" + level);
            // Only batched sprites whose name holds exactly one underscore are counted as board
            // cells, so other sprites in the batch are left out.
            int cells = view.GetChild(0).GetComponent<tk2dStaticSpriteBatcher>().batchedSprites
                .Count(b => b.name.Split('_').Length == 2);
            Assert.Equal(data._iTOTAL_COLS * data._iTOTAL_ROWS, cells);
        }
        // Engine.Errors must stay empty across all eighty builds.
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ClassicLevelsAndTheEndlessLevelLoad()
    {
        Shell shell = Harness.Start();
        ConfigManager config = shell.App.getConfigManager();
        // Classic paths start with a slash and carry no stage folder, unlike the story paths
        // above.
        foreach (string path in new[] { "/levels1", "/levels2", "/levels3", "/levels4", "levelClassic" })
        {
            LevelConfig data = config.loadLevelWithPath(path, true);
            Assert.True(data != null, "classic level " + path + " does not load");
            Assert.True(data._iTOTAL_COLS > 0 && data._iTOTAL_ROWS > 0);
            // _iWorld holds one entry per cell, cols times rows.
            Assert.Equal(data._iTOTAL_COLS * data._iTOTAL_ROWS, data._iWorld.Length);
        }
        // Only four classic levels exist, so a fifth path gives null.
        Assert.Null(config.loadLevelWithPath("/levels5", true));
    }

    [Fact]
    public void TextsAreEnglishOnAnEnglishSystem()
    {
        Shell shell = Harness.Start();
        TextConfig texts = shell.App.getConfigManager()._confText;
        Assert.Equal(TextConfig._LANG_EN, texts.IDeviceLanguage);
        string screen = shell.Do("click Options");
        Assert.Contains("texts: OPTIONS | MUSIC | SOUNDS | INSTRUCTIONS | CREDITS", screen);
        Assert.Equal("Lira the Ranger", texts.getString(TextConfig._TEXT_WARRIOR_7));
        // A size such as "~1.6" reads the same on a device whose locale writes a decimal comma.
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        // de-DE writes decimals with a comma; the finally block restores the culture so later
        // tests are not affected.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try { Assert.Equal(1.6f, texts.getTextHeight(TextConfig._TEXT_CONTROLS_TOUCH)); }
        finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void TextsFollowAnotherSystemLanguage()
    {
        Shell shell = Harness.Start(language: SystemLanguage.German);
        TextConfig texts = shell.App.getConfigManager()._confText;
        Assert.Equal(TextConfig._LANG_DE, texts.IDeviceLanguage);
        Assert.Contains("warrior 1: Pip der Rekrut", shell.Intro);
        string screen = shell.Do("click Options");
        Assert.Contains("texts: OPTIONEN | MUSIK | GERÄUSCHE | ANLEITUNG | CREDITS", screen);
    }

    [Fact]
    public void TutorialRunsWhileItsKeyIsMissingOrZero()
    {
        Harness.Start();
        // On fresh prefs the tutorial key is missing, so LoadTurorial reports that the tutorial
        // should run.
        Assert.True(Data.LoadTurorial());
        Data.SaveTutorial();
        Assert.False(Data.LoadTurorial());
        // AppController.ClearData writes 0 to make it run again.
        PlayerPrefs.SetInt(Data._LEVEL_TUTORIAL, 0);
        Assert.True(Data.LoadTurorial());
    }

    [Fact]
    public void SavedScoresAndBoardsAreReadBackAfterARestart()
    {
        string prefs = Harness.NewPrefs();
        Harness.Start(prefs);
        // Keys never written read back as 0 for scores and "" for boards.
        Assert.Equal(0, Data.LoadLevelScore(Data._LEVEL_STORY_SCORE + 7));
        Assert.Equal("", Data.LoadLevel("/levels1"));
        Data.SaveLevelScore(Data._LEVEL_STORY_SCORE + 7, 420);
        Data.SaveLevel("/levels1", "{\"tiles\":[1,2],\"score\":5}");
        Data.SaveMyBestWarrior("/levels2", 4);

        Harness.Start(prefs);
        Assert.Equal(420, Data.LoadLevelScore(Data._LEVEL_STORY_SCORE + 7));
        // The classic score key of the same level stays 0, so story and classic scores do not
        // share keys.
        Assert.Equal(0, Data.LoadLevelScore(Data._LEVEL_CLASSIC_SCORE + 7));
        Assert.Equal("{\"tiles\":[1,2],\"score\":5}", Data.LoadLevel("/levels1"));
        // Only the path given to SaveMyBestWarrior reports a best warrior.
        Assert.True(Data.IsMyBestWarrior("/levels2"));
        Assert.False(Data.IsMyBestWarrior("/levels3"));
    }

    [Fact]
    public void StartingWarriorCountsAreWrittenOnceAndClearedBackToThem()
    {
        string prefs = Harness.NewPrefs();
        Harness.Start(prefs);   // AppController.init calls setAchievementData
        int[] start = Enumerable.Range(0, 13).Select(i => Data.LoadWarrior(Data._WARRIOR_ACHVIEVEMENT + i)).ToArray();
        Assert.All(start, count => Assert.True(count > 0));
        // Lowering warrior 3's count before the restart shows whether the second init rewrites it.
        PlayerPrefs.SetInt(Data._WARRIOR_ACHVIEVEMENT + 3, 1);

        Shell shell = Harness.Start(prefs);
        // The lowered count survives while warrior 4 keeps its starting count, so init does not
        // overwrite saved counts.
        Assert.Equal(1, Data.LoadWarrior(Data._WARRIOR_ACHVIEVEMENT + 3));
        Assert.Equal(start[4], Data.LoadWarrior(Data._WARRIOR_ACHVIEVEMENT + 4));
        Assert.Equal(1, shell.App.getAchievementController().getWarriorValue(3));

        Data.ClearAchievementData();
        // ClearAchievementData puts all 13 counts back to the values written at the first start.
        Assert.Equal(start, Enumerable.Range(0, 13).Select(i => Data.LoadWarrior(Data._WARRIOR_ACHVIEVEMENT + i)).ToArray());
    }
}
