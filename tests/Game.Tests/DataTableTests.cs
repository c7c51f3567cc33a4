/*
 * Reads the floor table from a fresh TestWorld through DataGameSub: by key and column, as a whole
 * row, and as one cell split on '('. It then checks the same row read directly from DataManager's
 * nested dictionary.
 */
using Xunit;

/// The floor table read by key and column.
public class DataTableTests
{
    [Fact]
    public void DataGameSubReadsGameSubByKeyAndColumn()
    {
        TestWorld.Fresh();
        Assert.Equal("Y", DataGameSub.Instance.GetContentByKeyAndType(GameSubKey.X, GameSubType.ismovedown));
        Assert.Equal("N", DataGameSub.Instance.GetContentByKeyAndType(GameSubKey.N, GameSubType.isgrid));
        Assert.Equal("N", DataGameSub.Instance.GetContentByKey(GameSubKey.N)[GameSubType.key]);
        Assert.Equal(new[] { "no cell ", "void)" }, DataGameSub.Instance.GetContentArr(GameSubKey.N, GameSubType.remark, '('));
        Assert.Equal("N", DataManager.Instance.dDataGameSub["N"]["ismovedown"]);
    }
}
