/*
 * Plays the game end to end through Host.Command and asserts on the view text it returns, on
 * PlayerPrefs and on the scripts' static fields. The scene objects, those statics and the
 * PlayerPrefs file are shared by the whole process. Test parallelism is therefore off, and the
 * constructor wipes the saved prefs, resets each static the tests depend on and loads the menu
 * again before every test. Do chains commands, Ducks and DucksAt count active ducks by tag or by
 * point, and console output is captured for the sound, ad and browser lines.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game through the host's commands, from a fresh start each time.</summary>
public class GameTests
{
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// Output is redirected first so that every line the game prints lands in the capture. Prefs
    /// and statics are reset before Host.Start so the menu is built and started against the cleared
    /// values.
    /// </summary>
    public GameTests()
    {
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        GuiMAnager.levels = GuiMAnager.weaponNum = 0;
        GuiMAnager.levelsCheck = GuiMAnager.endless = GuiMAnager.Free = false;
        DuckGenerator.next = DuckGenerator.lfail = false;
        DuckGenerator.Pos1 = DuckGenerator.Pos2 = DuckGenerator.Pos3 = DuckGenerator.Pos4 = DuckGenerator.Pos5 = false;
        DuckGenerator.LScore = rotateArrow.hunted = 0;
        DuckAI.duckvalue = 10;
        AudioListener.pause = Engine.QuitRequested = false;
        Host.Start();
    }

    /// <summary>
    /// Runs the commands in order and returns only the last view; the views of earlier commands,
    /// error replies included, are dropped.
    /// </summary>
    static string Do(params string[] commands)
    {
        string view = null;
        foreach (var command in commands) view = Host.Command(command);
        return view;
    }

    /// <summary>
    /// Returns the names of the active objects carrying the tag, in scene order; inactive ducks
    /// waiting in their arrays are left out.
    /// </summary>
    static string[] Ducks(string tag = "duck") => Engine.Objects.Where(o => o.activeInHierarchy && o.tag == tag).Select(o => o.name).ToArray();

    /// <summary>
    /// Counts by name prefix, so DucksAt("Point4") counts whichever of Point4Duck1 to Point4Duck3
    /// are in flight.
    /// </summary>
    static int DucksAt(string point) => Ducks().Count(name => name.StartsWith(point));

    static string ShootAll(int count)
    {
        string view = null;
        // Ducks() is read again on each pass, so each shot aims at whichever plain duck is first
        // at that moment, including one sent out after the previous hit.
        for (int i = 0; i < count; i++) view = Host.Command("shoot " + Ducks()[0]);
        return view;
    }

    /// <summary>
    /// Saving before Host.Start lets the fresh menu read the value.
    /// </summary>
    static void StartWithSaved(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        Host.Start();
    }

    /// <summary>From the menu into a round: level 1, or the mode commands given.</summary>
    static string Round(params string[] mode) =>
        Do(new[] { "SelectionButton play", "bowselected" }.Concat(mode.Length > 0 ? mode : new[] { "SelectionButton levels", "levelload 1" }).Concat(new[] { "wait 3", "Instructions" }).ToArray());

    [Fact]
    public void TheMenuShowsTheTotalScoreAndOpensTheSavedLevels()
    {
        // With levels saved as 2, Level1 to Level3 are open and the saved duck score shows as the
        // total. The host refuses levelload 4 because that button is still locked.
        PlayerPrefs.SetInt("duck", 1234);
        StartWithSaved("levels", 2);
        var view = Do("SelectionButton play", "bowselected", "SelectionButton levels");
        Assert.Contains("TotalScore: 1234", view);
        Assert.Contains("Level3 open", view);
        Assert.DoesNotContain("Level4 open", view);
        Assert.StartsWith("the button for levelload 4", Do("levelload 4"));
    }

    [Fact]
    public void AnOwnedBowCanBePickedAndIsTheBowInPlay()
    {
        // Setting W2 to 2 marks the third bow as owned, so Bow3 later shows without (locked).
        StartWithSaved("W2", 2);
        // Left can't be tapped on the first bow, and Select can't be tapped on a bow that isn't
        // owned.
        Assert.StartsWith("the button", Do("SelectionButton play", "bowMove left"));
        var notOwned = Do("bowMove right");
        Assert.Contains("Bow2, Left, Right, Select (locked), Buy2", notOwned);
        Assert.StartsWith("the button", Do("bowselected"));
        var owned = Do("bowMove right");
        Assert.Contains("Bow3", owned);
        Assert.DoesNotContain("(locked)", owned);
        Assert.Contains("Bow5", Do("bowMove right", "bowMove right"));
        // Bow5 is the last bow, so Right can't be tapped there.
        Assert.StartsWith("the button", Do("bowMove right"));
        // Going back to the main menu and in again starts over at Bow1, so one step right shows
        // Bow2; BackBtn 2 from the mode panel also returns to Bow1.
        Assert.StartsWith("shown: BowSelection, Bow2, Left, Right,", Do("BackBtn 1", "SelectionButton play", "bowMove right"));
        Assert.StartsWith("shown: BowSelection, Bow1, Right, Select", Do("bowMove right", "bowselected", "BackBtn 2"));
        Do("bowMove right", "bowMove right", "bowselected", "SelectionButton levels", "levelload 1", "wait 3");
        Assert.Contains("GameBow3", Do("Instructions"));
    }

    /// <summary>With too little score nothing changes.</summary>
    [Theory]
    [InlineData(60000, 10000)]
    [InlineData(49999, 49999)]
    public void BuyingABowSpendsTheScoreAndUnlocksIt(int score, int left)
    {
        // Whether the bow was bought is read off the score changing. 60000 leaves 10000, so Bow2
        // costs 50000; 49999 falls one short, which leaves W1 unset and Buy2 shown.
        StartWithSaved("duck", score);
        var view = Do("SelectionButton play", "bowMove right", "unlocklocks 1");
        var bought = score != left;
        Assert.Equal(left, PlayerPrefs.GetInt("duck"));
        Assert.Equal(bought ? 2 : 0, PlayerPrefs.GetInt("W1"));
        Assert.Equal(!bought, view.Contains("Select (locked), Buy2"));
    }

    [Fact]
    public void ALevelLoadsThreeSecondsAfterItIsPicked()
    {
        StartWithSaved("levels", 1);
        // wait 2.8 runs 84 frames, still short of 3 s, so loadedLevel is 0. wait 0.2 adds 6 frames
        // and passes the mark. Level 2 asks for 10 ducks, where level 1 asks for 5.
        Assert.Contains("Loading", Do("SelectionButton play", "bowselected", "SelectionButton levels", "levelload 2", "wait 2.8"));
        Assert.Equal(0, Application.loadedLevel);
        Assert.Contains("Hunt Down: 10 Ducks", Do("wait 0.2"));
        Assert.True(GuiMAnager.levelsCheck);
    }

    [Fact]
    public void EndlessLoadsAfterThreeSecondsWithTwoHundredArrows()
    {
        Assert.Contains("Loading", Do("SelectionButton play", "bowselected", "SelectionButton endless"));
        Assert.Contains("EndlessInstructions", Do("wait 3"));
        Assert.True(GuiMAnager.endless);
        var view = Do("Instructions");
        Assert.Contains("Backdrop1", view);
        Assert.Contains("DuckSlider: 10", view);
        Assert.Contains("arrows left: 200", view);
    }

    [Fact]
    public void SoundIsMutedRememberedAndAppliedAgain()
    {
        // The SoundOn button sits on the hidden Settings panel, so it can't be tapped from the
        // main menu. Tapping it mutes, saves sound as 2 and swaps to SoundOff. pause is cleared by
        // hand so that a new start and a restart are each shown to apply the saved mute; SoundOff
        // then saves 3 and unmutes.
        Assert.StartsWith("the button", Do("sound Soundon"));
        Assert.Contains("Settings, SoundOff", Do("SelectionButton setting", "sound Soundon"));
        Assert.Equal(2, PlayerPrefs.GetInt("sound"));
        AudioListener.pause = false;
        Host.Start();
        Assert.True(AudioListener.pause);
        Round();
        AudioListener.pause = false;
        Do("GameMenu restart");
        Assert.True(AudioListener.pause);
        Do("GameMenu home", "SelectionButton setting", "sound Soundoff");
        Assert.False(AudioListener.pause);
        Assert.Equal(3, PlayerPrefs.GetInt("sound"));
    }

    [Fact]
    public void TheMenuPanelsLeadToEachOtherAndOut()
    {
        Assert.StartsWith("shown: BowSelection", Do("SelectionButton play"));
        Assert.StartsWith("shown: Main", Do("BackBtn 1"));
        Assert.StartsWith("shown: BowSelection", Do("SelectionButton play", "bowselected", "BackBtn 2"));
        Assert.StartsWith("shown: ModeChoice", Do("bowselected", "SelectionButton levels", "BackBtn 3"));
        Host.Start();
        Assert.StartsWith("shown: Settings", Do("SelectionButton setting"));
        Host.Start();
        Assert.StartsWith("shown: QuitConfirm", Do("SelectionButton quit"));
        Assert.StartsWith("shown: Main", Do("SelectionButton no"));
        Do("SelectionButton rateus", "SelectionButton bubble");
        // Each browser line holds the split text once, so the number of pieces minus one counts
        // the lines: rateus and bubble make 2.
        Assert.Equal(2, output.ToString().Split("open in browser: https://").Length - 1);
        Do("SelectionButton quit", "SelectionButton yes");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void ARewardedVideoIsAskedOfTheAdService()
    {
        // The Free flag is set even though AdsManager only prints the call and plays no video.
        Do("Rewardedvideo");
        Assert.True(GuiMAnager.Free);
        Assert.Contains("ad service: Rewardedvideo", output.ToString());
    }

    [Fact]
    public void ARoundStartsWithSceneryDucksAndTheBow()
    {
        var before = Do("SelectionButton play", "bowselected", "SelectionButton levels", "levelload 1", "wait 3");
        // Exactly one of the seven scenery sets is shown, and in level mode the backdrop is one of
        // Backdrop2 to Backdrop4.
        Assert.Single(Engine.Objects, o => o.activeInHierarchy && o.name.StartsWith("Scenery"));
        Assert.Matches("Backdrop[234], Instructions", before);
        Assert.Contains("Hunt Down: 5 Ducks", before);
        var view = Do("Instructions");
        // Before any shot, one duck is in flight at each of Point1, Point3 and Point4, and none at
        // Point2 or Point5.
        Assert.Equal(new[] { 1, 0, 1, 1, 0 }, new[] { "Point1", "Point2", "Point3", "Point4", "Point5" }.Select(DucksAt));
        Assert.Contains("HUD, GameBow1", view);
        Assert.Contains("HighScore: 0", view);
        Assert.Contains("arrows left: 10", view);
    }

    [Fact]
    public void ShootingADuckScoresAndSendsANewOne()
    {
        Round();
        var duck = Ducks().First(name => name.StartsWith("Point4"));
        // One hit on a Point4 duck scores the 100 set as DuckAI.score in Scenes, clones both
        // effects and puts 100 into the duck and LS prefs. A new duck leaves Point4, so three stay
        // in flight, and a wait of 1 s clears the effects.
        var view = Do("shoot " + duck);
        Assert.Contains("Hunted: 1", view);
        Assert.Contains("Score: 100", view);
        Assert.Contains("arrows left: 9", view);
        Assert.Contains("ShotEffect(Clone), Feathers(Clone)", view);
        Assert.Equal(100, PlayerPrefs.GetInt("duck"));
        Assert.Equal(100, PlayerPrefs.GetInt("LS"));
        Assert.Contains("sound: duck", output.ToString());
        Assert.Equal(1, DucksAt("Point4"));
        Assert.Equal(3, Ducks().Length);
        Assert.DoesNotContain("ShotEffect", Do("wait 1"));
        Assert.Contains("arrows left: 8", Do("shoot " + Ducks()[0]));
    }

    [Fact]
    public void AMissLoadsTheNextArrowWhileAnyAreLeft()
    {
        Round();
        // A miss on the Cube still spends the arrow and loads exactly one new Arrow(Clone). With
        // arrows set to 1, the next miss leaves 0 and loads none, so a later shoot finds nothing
        // moving.
        Assert.Contains("arrows left: 9", Do("shoot Cube"));
        Assert.Single(Engine.Objects, o => o.name == "Arrow(Clone)");
        bowAndArrow.Instance.arrows = 1;
        Assert.Contains("arrows left: 0", Do("shoot Cube"));
        Assert.DoesNotContain(Engine.Objects, o => o.name == "Arrow(Clone)");
        Assert.StartsWith("no arrow flew", Do("shoot " + Ducks()[0]));
        Assert.Equal(0, rotateArrow.hunted);
    }

    [Fact]
    public void AGoldDuckGivesArrowsAndARedDuckFailsTheRound()
    {
        Round();
        // After 60.1 s a gold duck and a red duck are both out. The gold hit costs one arrow,
        // returns 5 and raises DuckAI.duckvalue from 10 to 11; hitting red shows Failed and stops
        // time.
        Do("wait 60.1");
        var arrows = bowAndArrow.Instance.arrows;
        Assert.Contains("arrows left: " + (arrows - 1 + 5), Do("shoot " + Ducks("gold")[0]));
        Assert.Equal(11, DuckAI.duckvalue);
        Assert.Contains("Failed", Do("shoot " + Ducks("red")[0]));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void EachEscapedDuckIsSentAgainFromItsPoint()
    {
        // Escaping at the wall returns each duck to its own point, keeping three in flight, and in
        // level mode duckvalue stays 10.
        Round();
        foreach (var point in new[] { "Point1", "Point3", "Point4" })
        {
            Do("escape " + Ducks().First(name => name.StartsWith(point)));
            Assert.Equal(1, DucksAt(point));
            Assert.Equal(3, Ducks().Length);
        }
        Assert.Equal(10, DuckAI.duckvalue);
        // Setting a lane flag by hand sends a duck to the point that owns that lane in Scenes:
        // pos3 belongs to Point2 and pos2 to Point5.
        DuckGenerator.Pos3 = true;
        Do("wait 0.1");
        Assert.Equal(1, DucksAt("Point2"));
        DuckGenerator.Pos2 = true;
        Do("wait 0.1");
        Assert.Equal(1, DucksAt("Point5"));
        Assert.Equal(2, DucksAt("Point3"));
    }

    [Fact]
    public void InEndlessTheTenthPlainEscapeFailsTheRound()
    {
        // Endless starts the slider at 10, and each plain escape lowers it and duckvalue by one,
        // while a red escape after 30 s changes neither. The round goes on after nine plain
        // escapes; the tenth fails it a frame later, and duckvalue is back at 10.
        Round("SelectionButton endless");
        Assert.Contains("DuckSlider: 9", Do("escape " + Ducks()[0]));
        Do("wait 30.1");
        Do("escape " + Ducks("red")[0]);
        Assert.Equal(9, DuckAI.duckvalue);
        for (int i = 0; i < 8; i++) Do("escape " + Ducks()[0]);
        Assert.DoesNotContain("Failed", Do("wait 0.1"));
        Do("escape " + Ducks()[0]);
        Assert.Contains("Failed", Do("wait 0.1"));
        Assert.Equal(10, DuckAI.duckvalue);
    }

    [Fact]
    public void RedAndGoldDucksComeEveryThirtyAndSixtySeconds()
    {
        // Each pair of waits straddles a mark by 0.2 s. The first red duck comes at 30 s from
        // Point2, at x 20 as placed in Scenes, and the first gold comes at 60 s along with the
        // second red.
        Round();
        Do("wait 29.8");
        Assert.Empty(Ducks("red"));
        Do("wait 0.4");
        Assert.Single(Ducks("red"));
        Assert.Equal(20, Engine.Objects.First(o => o.activeInHierarchy && o.tag == "red").transform.position.x);
        Do("wait 29.6");
        Assert.Empty(Ducks("gold"));
        Do("wait 0.4");
        Assert.Single(Ducks("gold"));
        Assert.Equal(2, Ducks("red").Length);
    }

    [Fact]
    public void FinishingALevelSavesItAndNextOpensTheLevelList()
    {
        // Level 1 asks for 5 ducks and gives 10 arrows, so five hits complete it, stop time and
        // save levels as 1. next then opens the level list with Level2 unlocked.
        Assert.Contains("arrows left: 10", Round());
        Assert.Contains("LevelComplete", ShootAll(5));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, PlayerPrefs.GetInt("levels"));
        var menu = Do("GameMenu next");
        Assert.StartsWith("shown: LevelList, Level1 open, Level2 open", menu);
        Assert.Contains("Hunt Down: 5 Ducks", Do("levelload 1", "wait 3"));
    }

    [Fact]
    public void FinishingAnEarlierLevelKeepsTheSavedOne()
    {
        // With levels saved as 3, finishing level 1 doesn't lower the saved value.
        StartWithSaved("levels", 3);
        Round();
        Assert.Contains("LevelComplete", ShootAll(5));
        Assert.Equal(3, PlayerPrefs.GetInt("levels"));
    }

    [Fact]
    public void PauseResumeRestartAndHome()
    {
        // While the game is paused, time is stopped and a shot flies no arrow. Restart and home
        // each reset hunted, LScore and duckvalue; duckvalue is set to 4 beforehand so its return
        // to 10 shows, and home also clears levelsCheck.
        Round();
        ShootAll(1);
        Assert.Contains("Pause", Do("GameMenu pause"));
        Assert.Equal(0, Time.timeScale);
        Assert.StartsWith("no arrow flew", Do("shoot " + Ducks()[0]));
        Assert.Contains("HUD", Do("GameMenu resume"));
        Assert.Equal(1, Time.timeScale);
        DuckAI.duckvalue = 4;
        Assert.Contains("Instructions", Do("GameMenu restart"));
        Assert.Equal((0, 0, 10), (rotateArrow.hunted, DuckGenerator.LScore, DuckAI.duckvalue));
        Assert.Contains("Score: 0", Do("Instructions"));
        ShootAll(1);
        DuckAI.duckvalue = 4;
        Assert.StartsWith("shown: Main", Do("GameMenu home"));
        Assert.Equal((0, 0, 10), (rotateArrow.hunted, DuckGenerator.LScore, DuckAI.duckvalue));
        Assert.False(GuiMAnager.levelsCheck);
    }

    [Theory]
    [InlineData(0, 100)]
    [InlineData(300, 300)]
    public void TheLastRoundsScoreBecomesTheHighScoreWhenHigher(int highScore, int expected)
    {
        // HS starts at 0 or at 300, and one hit scores 100, so the shown and saved high score
        // becomes 100 or stays at 300.
        StartWithSaved("HS", highScore);
        Round();
        ShootAll(1);
        Do("GameMenu home");
        Assert.Contains("HighScore: " + expected, Round());
        Assert.Equal(expected, PlayerPrefs.GetInt("HS"));
    }
}
