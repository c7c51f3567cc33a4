/*
 * Round-trips a level through two singletons: SaveLeveData writes a text file into a fresh test
 * folder, and LevelManager parses that text back into grids, moves, targets and score tables, so
 * the two sides must change together.
 */
using System.IO;
using Xunit;

/// The level SaveLeveData exports loads in LevelManager.
public class LevelTests
{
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

        // Cleared first so the assertion below proves this load set the flag.
        LevelManager.isNetLoadOver = false;
        LevelManager level = LevelManager.Instance;
        level.LoadLevelData(false, File.ReadAllText(folder + "/level/lv42.txt"));

        Assert.True(LevelManager.isNetLoadOver);
        Assert.Equal(5, level.GribVisibleSize.width);
        Assert.Equal(4, level.GribVisibleSize.height);
        Assert.Equal(12, LevelManager.iNowMove);
        // Grid rows come first: 4 rows for the height by 5 columns for the width.
        Assert.Equal(new string[4, 5], new string[level.sub.GetLength(0), level.sub.GetLength(1)]);
        Assert.Equal("X", LevelManager.GetSubKeyByID(level.sub[3, 4]));
        Assert.Equal("N#0#", level.transfer[0, 0]);
        Assert.Equal("X#0#N#", level.ice[2, 1]);
        Assert.Equal(12, level.target["CHO"]);
        Assert.Equal(3, level.wolfskill["Z"]);
        Assert.Equal(1000, level.levelMasteryScore3);
        Assert.Equal(70, level.gemSpawnChance["E"]);
    }
}
