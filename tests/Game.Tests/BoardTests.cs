using System.Linq;
using UnityEngine;
using Xunit;

/// A level opened from the start builds its board, its objective bar and its moves; the touch log.
public class BoardTests
{
    /// Boots (the China build when asked), loads level n and opens the game scene as Play does.
    public static void OpenLevel(int n, float wait = 4f, bool guide = false, bool china = false)
    {
        Boot.Start(china);
        LevelManager.Instance.iLevelIndex = n;
        DataManager.iSelectNowLv = n;
        LevelManager.isNetLoadOver = false;
        LevelManager.Instance.LoadLevelData(false, string.Empty);
        LevelManager.Instance.isOpenGuide &= guide;
        SceneManager.Instance.ChangeScene(EnumSceneType.GameScene);
        Driver.Run(wait);
    }

    public static Vector3 Cell(int row, int col) =>
        CandySpawner.spawn.transform.TransformPoint(Ulti.GetPositionByRowCol(row, col));

    public static CandyObj Candy(int row, int col) => CandySpawner.spawn.CandyObjArray[row, col];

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

    /// Opens level n and, before anything can match, gives every plain candy a colour of a pattern
    /// with no line ("ABCDE" by row + 2 col) and one spare move in the top right corner; tests then
    /// place "F" pieces, a colour the levels never spawn.
    public static void OpenPattern(int n, bool china = false)
    {
        OpenLevel(n, 0.02f, china: china);
        int h = LevelManager.Instance.GribVisibleSize.height, w = LevelManager.Instance.GribVisibleSize.width;
        for (int r = 0; r < h; r++)
            for (int c = 0; c < w; c++)
                if (Candy(r, c) && Candy(r, c).candy.CandyType <= 6)
                    Set(r, c, "ABCDE"[(r + 2 * c) % 5] + "");
        Set(h - 1, w - 1, "A"); Set(h - 1, w - 2, "A"); Set(h - 2, w - 3, "A");
        Driver.Run(3.5f);
    }

    public static void Set(int row, int col, string key) => Candy(row, col).InitCandy(row, col, key);

    static int Count<T>() where T : Component => Driver.AllObjects().Count(g => g.activeInHierarchy && g.GetComponent<T>());

    [Fact]
    public void EveryLevelBuildsItsLayersWithNoLineMadeAndNothingFalling()
    {
        Boot.Start();
        int levels = DataManager.Instance.dDataLevelSelect.Count;
        for (int n = 1; n <= levels; n++)
        {
            OpenLevel(n, 0.02f);
            LevelManager level = LevelManager.Instance;
            Assert.Equal(0, RemoveControlle.Controlle.FindLines().Count);
            int cells = 0, pieces = 0;
            for (int r = 0; r < level.GribVisibleSize.height; r++)
                for (int c = 0; c < level.GribVisibleSize.width; c++)
                {
                    bool isCell = DataManager.Instance.dDataGameSub[LevelManager.GetSubKeyByID(level.sub[r, c])]["isgrid"] == "Y";
                    Assert.Equal(isCell, GribSpawner.spawn.CellObjArray[r, c] != null);
                    string obj = level.obj[r, c].Split('#')[0];
                    if (isCell) cells++;
                    if (isCell && obj != "N") pieces++;
                    if (obj != "@" && obj != "N") Assert.Equal(obj, Candy(r, c).candy.Key);
                    string top = level.top[r, c].Split('#')[0];
                    Assert.Equal(top == "@" ? null : top, TopSpawner.spawn.TopObjArray[r, c] ? TopSpawner.spawn.TopObjArray[r, c].top.Key : null);
                    Assert.Equal(level.barrier[r, c].StartsWith("N#"), !GribSpawner.spawn.BarrierArray[r, c]);
                    Assert.Equal(DataManager.Instance.dDataGameTransfer[level.transfer[r, c].Split('#')[0]]["function"] == "2", (bool)GribSpawner.spawn.BeltArray[r, c]);
                    if (!level.ice[r, c].StartsWith("X#")) Assert.Equal(level.ice[r, c].Split('#')[0], GribSpawner.spawn.IceArray[r, c].ice.Key);
                }
            Assert.Equal(cells, Count<CellObj>());
            // every piece stands still in its own cell: nothing falls into a gap at the start
            Assert.Equal(pieces, Count<CandyObj>());
            Assert.All(Driver.AllObjects().Select(g => g.GetComponent<CandyObj>()).Where(c => c), c => Assert.Equal(CandyState.IDLE, c.candy.State));
        }
    }

    [Fact]
    public void OutlineHasOutsideCornersAtTheBoardCornersAndInsideCornersAroundAVoidCell()
    {
        OpenLevel(3, 0.04f);
        var corners = Driver.AllObjects().Select(g => g.GetComponent<CornerObj>()).Where(c => c).ToList();
        float size = DataManager.CandySzie;
        // the void cell (3, 1) is ringed by four inside corners and four straight edges of two halves
        Vector3 voidCell = Ulti.GetPositionByRowCol(3, 1);
        int near = corners.Count(c => Vector3.Distance(c.transform.localPosition, voidCell) < size * 0.8f);
        Assert.Equal(4 + 8, near);
        // a board of w x h cells has 2(w + h) edges of two halves, and 4 outside corners
        Assert.Equal(4 * 7 * 2 + 4 + near, corners.Count);
    }

    [Fact]
    public void ReadyGoShowsTheAimOverTheMovesAndTargetsThenStartsTheLevel()
    {
        OpenLevel(2, 0.1f);
        Assert.Contains("25", Boot.Find<ReadyGoUI>().TextRemark.text);
        Assert.False(PassLevel.isLevelStart);
        Assert.Equal("25", GamePanelUI.action.MovesText.text);
        Assert.Equal(new[] { "B1", "X1", "bgdj1" }, GamePanelUI.action.lCow.Select(c => c.key));
        Sprite_cow cow = GamePanelUI.action.GetCow("X1");
        Assert.Equal(ObjType.TOP, cow.objType);
        Assert.True(cow.box.gameObject.activeSelf);
        Driver.Run(3.2f);
        Assert.False(Boot.Find<ReadyGoUI>());
        Assert.True(PassLevel.isLevelStart);
    }

    [Fact]
    public void FingerControllerLogsOneFingerAndIgnoresASecond()
    {
        OpenLevel(1, 0.1f);
        var log = new System.IO.StringWriter();
        var old = System.Console.Out;
        System.Console.SetOut(log);
        try
        {
            Driver.MouseDown(1.5f, 2.5f);
            Driver.MouseDown(3f, 3f, 1);
            Driver.MouseMove(1.6f, 2.6f);
            Driver.MouseUp(3f, 3f, 1);
            Driver.MouseUp(1.7f, 2.7f);
            Driver.MouseDown(1.8f, 2.8f);
        }
        finally { System.Console.SetOut(old); }
        Assert.Contains("(1.5, 2.5)", log.ToString());
        Assert.DoesNotContain("(3.0, 3.0)", log.ToString());
        Assert.DoesNotContain("(1.6, 2.6)", log.ToString());
        Assert.Contains("(1.8, 2.8)", log.ToString());
    }
}
