using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game through the host's commands, from a fresh start each time.</summary>
public class GameTests
{
    public GameTests()
    {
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

    static string Do(params string[] commands)
    {
        string view = null;
        foreach (var command in commands) view = Host.Command(command);
        return view;
    }

    static string[] Ducks(string tag = "duck") => Engine.Objects.Where(o => o.activeInHierarchy && o.tag == tag).Select(o => o.name).ToArray();

    /// <summary>From the menu into a round: level 1, or the mode commands given.</summary>
    static string Round(params string[] mode) =>
        Do(new[] { "SelectionButton play", "bowselected" }.Concat(mode.Length > 0 ? mode : new[] { "SelectionButton levels", "levelload 1" }).Concat(new[] { "wait 3", "Instructions" }).ToArray());

    [Fact]
    public void FinishingLevelOneShowsLevelCompleteAndSavesTheLevel()
    {
        Assert.Contains("arrows left: 10", Round());
        string view = null;
        for (int i = 0; i < 5; i++) view = Host.Command("shoot " + Ducks()[0]);
        Assert.Contains("LevelComplete", view);
        Assert.Equal(1, PlayerPrefs.GetInt("levels"));
    }
}
