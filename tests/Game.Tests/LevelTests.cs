using System.IO;
using Xunit;

/// LevelManager.LoadLevelData on the level files and on the text SaveLeveData exports.
public class LevelTests
{
    static LevelManager Load(int n)
    {
        LevelManager.isNetLoadOver = false;
        LevelManager.Instance.iLevelIndex = n;
        LevelManager.Instance.LoadLevelData(false, string.Empty);
        return LevelManager.Instance;
    }

    [Fact]
    public void SaveLeveDataWritesALevelThatLoads()
    {
        string folder = TestWorld.Fresh();
        SaveLeveData save = SaveLeveData.Instance;
        save.path = folder + "/level/";
        save.fileName = "lv42.txt";
        save.imove = 12;
        save.visibleSize_width = 5;
        save.visibleSize_height = 4;
        save.SavelevelData_ToJson_Txt();

        LevelManager.isNetLoadOver = false;
        LevelManager level = LevelManager.Instance;
        level.LoadLevelData(false, File.ReadAllText(folder + "/level/lv42.txt"));

        Assert.True(LevelManager.isNetLoadOver);
        Assert.Equal(5, level.GribVisibleSize.width);
        Assert.Equal(4, level.GribVisibleSize.height);
        Assert.Equal(12, LevelManager.iNowMove);
        Assert.Equal(new string[4, 5], new string[level.sub.GetLength(0), level.sub.GetLength(1)]);
        Assert.Equal("X", LevelManager.GetSubKeyByID(level.sub[3, 4]));
        Assert.Equal("N#0#", level.transfer[0, 0]);
        Assert.Equal("X#0#N#", level.ice[2, 1]);
        Assert.Equal(12, level.target["CHO"]);
        Assert.Equal(3, level.wolfskill["Z"]);
        Assert.Equal(1000, level.levelMasteryScore3);
        Assert.Equal(70, level.gemSpawnChance["E"]);
    }

    [Fact]
    public void EveryLevelFileLoadsWithKeysTheTablesHold()
    {
        TestWorld.Fresh();
        DataManager data = DataManager.Instance;
        for (int n = 1; n <= 6; n++)
        {
            LevelManager level = Load(n);
            Assert.True(data.dDataLevelSelect.ContainsKey("" + n));
            Assert.Equal(LevelManager.iNowMove, int.Parse(data.dDataLevelSelect["" + n]["iNumber"]));
            for (int r = 0; r < level.GribVisibleSize.height; r++)
            {
                for (int c = 0; c < level.GribVisibleSize.width; c++)
                {
                    Assert.True(data.dDataGameSub.ContainsKey(LevelManager.GetSubKeyByID(level.sub[r, c])));
                    Assert.True(data.dDataGameTransfer.ContainsKey(level.transfer[r, c].Split('#')[0]));
                    string top = level.top[r, c].Split('#')[0];
                    Assert.True(top == "@" || data.dDataGameTop.ContainsKey(top), top);
                    string obj = level.obj[r, c].Split('#')[0];
                    Assert.True(obj == "@" || obj == "N" || data.dDataGameObj.ContainsKey(obj), obj);
                    string barrier = level.barrier[r, c].Split('#')[0];
                    Assert.True(barrier == "N" || data.dDataGameBarrier.ContainsKey(barrier), barrier);
                    string ice = level.ice[r, c].Split('#')[0];
                    Assert.True(ice == "X" || data.dDataIce.ContainsKey(ice), ice);
                }
            }
            foreach (string key in level.target.Keys)
            {
                Assert.True(data.dDataGameObj.ContainsKey(key) || data.dDataGameTop.ContainsKey(key)
                    || data.dDataGameBarrier.ContainsKey(key) || data.dDataIce.ContainsKey(key), key);
            }
        }
    }

    [Fact]
    public void EachLayerIsReadWithRowZeroAtTheBottom()
    {
        TestWorld.Fresh();
        LevelManager level = Load(1);
        // the file lists rows from the top: its line 2 is row 4
        Assert.True(level.isOpenGuide);
        Assert.Equal("2", level.guide[4, 3]);
        Assert.Equal("A#@#0#@#", level.obj[4, 3]);
        Load(2);
        Assert.False(level.isOpenGuide);
        Assert.Equal("B2#0#", level.barrier[0, 0]);
        Assert.Equal("SZ1", level.top[5, 1].Split('#')[0]);
        Assert.Equal("1000", LevelManager.GetTopTransferByID(level.top[5, 1]));
        Load(3);
        Assert.Equal("N", LevelManager.GetSubKeyByID(level.sub[3, 1]));
        Assert.Equal(LevelManager.GetTopIndexByID(level.top[4, 1]), LevelManager.GetTopIndexByID(level.top[2, 1]));
        Assert.Equal("LHLR#1#", level.transfer[0, 0]);
        Load(5);
        Assert.Equal("ICE4#0#N#", level.ice[3, 4]);
        Load(6);
        Assert.Equal(LevelsType.TIGER, level.levelTpye);
        Assert.Equal(3, level.wolfbout);
        Assert.Equal(2, level.wolfskill["Z"]);
        Assert.Equal(150, level.RemainMoveChangeSkill["H_SKILL"]);
        Assert.Equal(30, LevelManager.iNowMove);
    }
}
