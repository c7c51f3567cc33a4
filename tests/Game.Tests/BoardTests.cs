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

    public static Vector3 Cell(int row, int col) =>
        CandySpawner.spawn.transform.TransformPoint(Ulti.GetPositionByRowCol(row, col));

    /// Drags the piece at (r1, c1) onto (r2, c2) with the pointer and lets the board settle.
    public static void Drag(int r1, int c1, int r2, int c2, float wait = 3f)
    {
        Vector3 a = Cell(r1, c1), b = Cell(r2, c2);
        Driver.MouseDown(a.x, a.y);
        Driver.Run(0.1f);
        Driver.MouseMove(b.x, b.y);
        Driver.Run(0.1f);
        Driver.MouseUp(b.x, b.y);
        Driver.Run(wait);
    }

    /// A swap that makes a line (or sets off specials), or null.
    public static int[] FindMove()
    {
        RemoveControlle rc = RemoveControlle.Controlle;
        int h = LevelManager.Instance.GribVisibleSize.height, w = LevelManager.Instance.GribVisibleSize.width;
        for (int i = 0; i < h; i++)
            for (int j = 0; j < w; j++)
                for (int k = 0; k < 2; k++)
                {
                    int r = i + k, c = j + 1 - k;
                    if (r >= h || c >= w || !rc.CanSwap(i, j) || !rc.CanSwap(r, c) || rc.IsWall(i, j, r, c)) continue;
                    rc.SwapArray(i, j, r, c);
                    bool line = rc.IsLineAt(i, j) || rc.IsLineAt(r, c);
                    rc.SwapArray(i, j, r, c);
                    if (line || rc.IsSkillSwap(CandySpawner.spawn.CandyObjArray[i, j], CandySpawner.spawn.CandyObjArray[r, c])) return new[] { i, j, r, c };
                }
        return null;
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    [InlineData(6)]
    public void Fuzz(int lv)
    {
        OpenLevel(lv);
        PassLevel.isLevelStart = true;
        output.WriteLine(Board());
        for (int n = 0; n < 12 && !PassLevel.isWinFlag; n++)
        {
            int[] m = FindMove();
            if (m == null) { output.WriteLine("no move"); Driver.Run(2f); continue; }
            Drag(m[0], m[1], m[2], m[3], 4f);
            output.WriteLine("move " + string.Join(",", m) + " moves " + LevelManager.iNowMove + " score " + LevelManager.Instance.iScore + " targets " + string.Join(" ", PassLevel.action.dTarget.Select(kv => kv.Key + "=" + kv.Value)));
        }
        output.WriteLine(Board());
    }

    [Fact]
    public void Scratch()
    {
        OpenLevel(1);
        PassLevel.isLevelStart = true;
        output.WriteLine(Board());
        output.WriteLine("moves " + LevelManager.iNowMove + " start " + PassLevel.isLevelStart + " A " + PassLevel.action.dTarget["A"]);
        Drag(4, 3, 3, 3);
        output.WriteLine(Board());
        output.WriteLine("moves " + LevelManager.iNowMove + " A " + PassLevel.action.dTarget["A"] + " score " + LevelManager.Instance.iScore);
        Drag(0, 0, 0, 1);
        output.WriteLine(Board());
        output.WriteLine("moves " + LevelManager.iNowMove + " A " + PassLevel.action.dTarget["A"] + " score " + LevelManager.Instance.iScore);
    }
}
