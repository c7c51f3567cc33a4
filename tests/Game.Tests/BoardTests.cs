using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

/// The board: a level opened from the game's start, its build, the swap, the match rules and the turn.
public class BoardTests
{
    readonly ITestOutputHelper output;
    public BoardTests(ITestOutputHelper output) { this.output = output; }

    /// Boots, loads level n and opens the game scene as Play does; waits out the ready-go banner.
    public static void OpenLevel(int n, float wait = 4f)
    {
        Boot.Start();
        LevelManager.Instance.iLevelIndex = n;
        DataManager.iSelectNowLv = n;
        LevelManager.isNetLoadOver = false;
        LevelManager.Instance.LoadLevelData(false, string.Empty);
        SceneManager.Instance.ChangeScene(EnumSceneType.GameScene);
        Driver.Run(wait);
    }

    public static string Board()
    {
        var s = new System.Text.StringBuilder();
        CandyObj[,] a = CandySpawner.spawn.CandyObjArray;
        for (int r = a.GetLength(0) - 1; r >= 0; r--)
        {
            for (int c = 0; c < a.GetLength(1); c++)
                s.Append(GribSpawner.spawn.CellObjArray[r, c] == null ? " " : a[r, c] ? a[r, c].candy.Key + (a[r, c].candy.skillType != SkillType.NONE ? "*" : "") : ".");
            s.Append('\n');
        }
        return s.ToString();
    }

    [Fact]
    public void Scratch()
    {
        OpenLevel(1);
        output.WriteLine(Board());
        output.WriteLine("moves " + LevelManager.iNowMove + " start " + PassLevel.isLevelStart);
    }
}
