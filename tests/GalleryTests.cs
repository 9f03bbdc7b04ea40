/*
 * Drives the warrior achievements from merges to the gallery and the memory game. Each warrior
 * index from 0 to 12 has a PlayerPrefs count of merges still needed: classic merges lower it by
 * the group size, and 0 means unlocked, which brings the pop-up and marks the gallery. Prefs seeds
 * such counts, the first-character flag and a classic board onto Harness.Progress before Start.
 * The tests then tap board cells by column and row, row 0 being the bottom row, and memory cards
 * by their number.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Achievements won by merging in classic, the gallery of warriors and the memory game.</summary>
public class GalleryTests
{
    // A classic board with groups left after any one merge: three 7s top left, pairs of 1s..4s.
    const string Board = "{\"tiles\":[7,7,7,1,2, 1,1,3,3,2, 2,2,4,4,1, 3,3,1,1,4, 4,4,2,2,3],\"score\":100}";

    // Saved progress with the tutorial done; warrior counts (index → remaining), warriors' reveals seen, a saved classic board.
    static string Prefs(Dictionary<int, int> warriors = null, bool firstCharacterSeen = false, bool board = false)
    {
        // PlayerPrefs written after Harness.Progress and before Harness.Start are what the started
        // app reads.
        string path = Harness.Progress();
        foreach (var w in warriors ?? new Dictionary<int, int>()) PlayerPrefs.SetInt(Data._WARRIOR_ACHVIEVEMENT + w.Key, w.Value);
        if (firstCharacterSeen) Data.SaveFirstCharacter();
        // The spaces in Board are only there for reading and are removed before saving.
        if (board) Data.SaveLevel("/levels1", Board.Replace(" ", ""));
        return path;
    }

    /// <summary>
    /// Unlocked(3) gives {0: 0, 1: 0, 2: 0}, so warriors 1 to 3 are already unlocked.
    /// </summary>
    static Dictionary<int, int> Unlocked(int count) => Enumerable.Range(0, count).ToDictionary(i => i, i => 0);

    /// <summary>
    /// Takes the 0-based index, so Count(6) is warrior 7.
    /// </summary>
    static int Count(int warrior) => Data.LoadWarrior(Data._WARRIOR_ACHVIEVEMENT + warrior);

    static List<PexesoGameCard> Cards() => Engine.LiveObjects.Where(o => o.name.StartsWith("Card/") && o.activeInHierarchy)
        .Select(o => o.GetComponent<PexesoGameCard>()).Where(c => c != null).ToList();

    /// <summary>
    /// Strips the five characters of "Card/", leaving the number the tap command takes.
    /// </summary>
    static string N(PexesoGameCard card) => card.name.Substring(5);

    [Fact]
    public void TheTutorialMergeUnlocksTheFirstWarriorAndHomeLeadsOnceToItInTheGallery()
    {
        Shell shell = Harness.Start();
        shell.Do("click Play", "click GoalWindow", "tap 1 1");
        // The second tap on the same cell carries out the merge, which unlocks warrior 1.
        string screen = shell.Do("tap 1 1");
        Assert.Contains("pop-ups: warrior unlocked", screen);
        Assert.Contains("NEW WARRIOR!", screen);
        Assert.Equal("_acGetAchievement", shell.App._goAchievementUnlocked.GetComponent<AudioSource>().LastPlayed);
        Assert.Equal(0, Count(0));
        Assert.DoesNotContain("warrior unlocked", shell.Do("wait 2"));

        shell.Do("click BackStep", "click Pause");
        // This first Home after the unlock opens the gallery on the new warrior instead of the
        // mode screen.
        screen = shell.Do("click Home");
        Assert.Contains("== Gallery_GameMode ==", screen);
        Assert.Contains("Pip the Recruit | 1/13", screen);
        // Brackets mark the warrior shown and # a locked one.
        Assert.Contains("warriors: [1] 2#", screen);
        Assert.Contains("Gallery  Options", shell.Do("click Back"));    // no "new" mark left on the gallery button

        // After a later game, Home goes back to the mode screen.
        shell.Do("click Classic", "click No", "click GoalWindow", "wait 2", "key Escape");
        Assert.Contains("== GameMode ==", shell.Do("click Home"));      // only once
    }

    [Fact]
    public void AWarriorUnlockedInAnEarlierRunLeavesHomeOnTheGameModeScreen()
    {
        string prefs = Prefs(Unlocked(1));
        Data.SaveAchievement(Data._WARRIOR_NEW);                            // the notification is pending, its warrior's id is not saved
        Shell shell = Harness.Start(prefs);
        shell.Do("click Play", "click Classic", "click GoalWindow", "click Pause", "click Home",
            "click Classic", "click No", "click GoalWindow", "click Pause");
        string screen = shell.Do("click Home");
        Assert.Contains("== GameMode ==", screen);
        Assert.Contains("Gallery(!)", screen);
    }

    [Fact]
    public void WarriorSevenUnlocksTheStoryLevels()
    {
        Shell shell = Harness.Start(Prefs(board: true));
        shell.Do("click Play");
        Assert.Contains("pop-ups: locked level", shell.Do("click Story"));
        // The wait lets the lock pop-up close; tapping column 0 of the top row twice merges the
        // three 7s there.
        shell.Do("wait 3", "click Classic", "click Yes", "click GoalWindow", "tap 0 4");
        string screen = shell.Do("tap 0 4");
        Assert.Contains("pop-ups: warrior unlocked", screen);
        Assert.Contains("LEVELS / UNLOCKED", screen);
        // Warrior 7 (index 6) now needs no more merges.
        Assert.Equal(0, Count(6));

        shell.Do("click Pause");
        screen = shell.Do("click Home");
        Assert.Contains("Lira the Ranger", screen);
        Assert.Contains("[7]", screen);
        screen = shell.Do("click Back");
        Assert.Contains("Story  Classic", screen);                      // no "(locked)" mark
        Assert.Contains("== Levels ==", shell.Do("click Story"));
    }

    [Fact]
    public void ClassicMergesCountDownByGroupSizeOnceAndStoryMergesDoNot()
    {
        // Warriors 1 and 7 start unlocked and the first-character flag is saved, so no first
        // reveal gets in the way.
        Shell shell = Harness.Start(Prefs(new Dictionary<int, int> { [0] = 0, [6] = 0 }, firstCharacterSeen: true, board: true));
        shell.Do("click Play", "click Classic", "click Yes", "click GoalWindow");
        Assert.DoesNotContain("warrior unlocked", shell.Do("tap 0 3", "tap 0 3"));   // two 1s: warrior 1 is unlocked already
        Assert.Equal(0, Count(0));
        Assert.DoesNotContain("warrior unlocked", shell.Do("wait 1", "tap 0 2", "tap 0 2"));   // three 2s
        // Count(1) is warrior 2 and Count(3) is warrior 4; these are their counts after the merges
        // above.
        Assert.Equal(2, Count(1));
        Assert.Equal(4, Count(3));

        // Story level 1 is played next, so its merges can be compared against the counts.
        shell.Do("wait 1", "click Pause", "click Home", "click Story", "click 1.Stage/1.Level", "click Play", "click GoalWindow");
        Game game = shell.App._scenes._sceneGame.GetComponent<Game>();
        var tiles = game.getGameTiles();
        // Scans the 25 cells row by row for an active tile with an equal active tile in the next
        // column or row, so that two taps on it merge a pair; First fails if there is none.
        var at = Enumerable.Range(0, 25).Select(i => (c: i % 5, r: i / 5)).First(p => game.isActiveGameTile(p.c, p.r)
            && new[] { (p.c + 1, p.r), (p.c, p.r + 1) }.Any(q => game.isActiveGameTile(q.Item1, q.Item2) && tiles[q.Item1, q.Item2]._iType == tiles[p.c, p.r]._iType));
        // A tile's type is the warrior's number, so type minus 1 is its count index.
        int warrior = tiles[at.c, at.r]._iType - 1, before = Count(warrior);
        string screen = shell.Do("tap " + at.c + " " + at.r, "tap " + at.c + " " + at.r);
        Assert.Matches("score [1-9]", screen);
        // The merge scored, yet the warrior's count did not move.
        Assert.Equal(before, Count(warrior));
    }

    [Fact]
    public void ALaterUnlockMarksTheGalleryButtonUntilTheGalleryIsOpened()
    {
        // Warrior 2 needs 2 more; the pair of 2s at column 0, row 2 (the third saved row from the
        // top) brings it to 0.
        string prefs = Prefs(new Dictionary<int, int> { [1] = 2 }, firstCharacterSeen: true, board: true);
        Shell shell = Harness.Start(prefs);
        shell.Do("click Play", "click Classic", "click Yes", "click GoalWindow", "tap 0 2");
        Assert.Contains("warrior unlocked", shell.Do("tap 0 2"));
        Assert.Contains("Gallery(!)", shell.Do("click Pause", "click Home"));   // not led to the gallery this time

        shell = Harness.Start(prefs);                                            // the mark is saved
        Assert.Contains("Gallery(!)", shell.Do("look"));
        Assert.Contains("== Gallery ==", shell.Do("click Gallery"));
        // Opening the gallery cleared the mark, so the button shows no (!).
        Assert.Contains("buttons: Play  Gallery  Options", shell.Do("click Back"));
        Assert.False(shell.App.getAchievementController().isNewNotification());
    }

    [Fact]
    public void TheGalleryCountsShowsAndBrowsesWarriorsAndRevealsEachOnce()
    {
        string prefs = Prefs(Unlocked(5));
        Shell shell = Harness.Start(prefs);
        string screen = shell.Do("click Gallery");
        Assert.Contains("Pip the Recruit | 5/13 | NEW WARRIOR UNLOCKED!", screen);     // the reveal of an unseen warrior
        Assert.Contains("warriors: [1] 2 3 4 5 6# 7#", screen);
        // Showing warrior 1's reveal saved 1 under its showed key.
        Assert.Equal(1, Data.LoadShowedCharacter(Data._WARRIOR_SHOWED + 0));
        // The fourteenth button stays hidden until all 13 warriors are unlocked, as the
        // memory-game test shows.
        Assert.Contains("14.Warrior' cannot be clicked now (it is hidden)", shell.Do("click 14.Warrior"));

        Assert.Contains("[13#]", shell.Do("key RightArrow"));                   // wraps 1 → 13
        Assert.Contains("Aurelia the Empress", shell.Do("wait 1"));
        Assert.Contains("[1]", shell.Do("key LeftArrow"));                      // wraps 13 → 1
        Assert.Contains("[1]", shell.Do("swipe left"));                         // ignored while the character moves
        // After the move ends, a left swipe goes to the next warrior.
        screen = shell.Do("wait 1", "swipe left");
        Assert.Contains("Bram the Slinger", screen);
        Assert.Contains("[2]", screen);
        Assert.Contains("NEW WARRIOR UNLOCKED!", screen);
        Assert.Contains("[1]", shell.Do("wait 1", "swipe right"));
        // A warrior button jumps straight to that warrior, locked ones included.
        screen = shell.Do("click 7.Warrior", "wait 1");
        Assert.Contains("Lira the Ranger", screen);
        Assert.Contains("[7#]", screen);
        Assert.Contains("== Menu ==", shell.Do("click Back"));

        // Restarting on the same prefs shows that the seen reveals were saved.
        shell = Harness.Start(prefs);
        screen = shell.Do("click Gallery");
        Assert.Contains("Pip the Recruit | 5/13", screen);
        Assert.DoesNotContain("NEW WARRIOR UNLOCKED!", screen);                 // seen before: no reveal
    }

    [Fact]
    public void TheFourteenthWarriorOpensTheMemoryGameWhereEqualCardsStayUp()
    {
        // All 13 are unlocked, so the fourteenth button shows.
        Shell shell = Harness.Start(Prefs(Unlocked(13)));
        Assert.Contains("13/13", shell.Do("click Gallery"));
        string screen = shell.Do("click 14.Warrior");
        Assert.Contains("== MiniGameMenu ==", screen);
        Assert.Contains("SECRET GAME", screen);
        List<PexesoGameCard> cards = Cards();
        // There are 30 cards in pairs over 13 types: 26 cards give every type one pair, and the
        // other 4 cards form two more pairs.
        Assert.Equal(30, cards.Count);
        Assert.All(cards.GroupBy(c => c._iType), g => Assert.True(g.Count() % 2 == 0));
        Assert.Equal(Enumerable.Range(1, 13), cards.Select(c => c._iType).Distinct().OrderBy(t => t));

        // first and other differ in type; twin matches first.
        PexesoGameCard first = cards[0];
        PexesoGameCard other = cards.First(c => c._iType != first._iType);
        PexesoGameCard twin = cards.First(c => c != first && c._iType == first._iType);
        // Two unequal cards are both turned back, and the shell reports them with their types.
        Assert.Contains("turned back: " + N(first) + " (" + first._iType + "), " + N(other) + " (" + other._iType + ")",
            shell.Do("tap " + N(first), "tap " + N(other)));
        Assert.False(first.IsTurned() || other.IsTurned());
        // A matching pair stays face up.
        shell.Do("tap " + N(first), "tap " + N(twin));
        Assert.True(first.IsTurned() && twin.IsTurned());
        Assert.DoesNotContain("turned back", shell.Do("tap " + N(first), "tap " + N(other), "tap " + N(twin)));   // a card already up is not taken
        // Of the three taps only other was taken, and it stays up waiting for a second card.
        Assert.True(other.IsTurned());
        Assert.Contains("no card 40", shell.Do("tap 40"));

        Assert.Contains("== Gallery ==", shell.Do("click Back"));
        Assert.Empty(Cards());
        Assert.Contains("== Menu ==", shell.Do("click Back"));
    }

    [Fact]
    public void TheMemoryGameFromTheMenuGoesBackThroughTheGallery()
    {
        Shell shell = Harness.Start(Prefs());
        // The playcard message opens the memory game with no warrior unlocked.
        string screen = shell.Do("send playcard");
        Assert.Contains("== MiniGameMenu ==", screen);
        Assert.Equal(30, Cards().Count);
        screen = shell.Do("key Escape");
        // Escape here leaves the memory game for the gallery rather than ending the app.
        Assert.False(shell.Ended);
        Assert.Contains("== Gallery ==", screen);
        Assert.Contains("buttons: Play  Gallery  Options  Quit", shell.Do("click Back"));
    }
}
