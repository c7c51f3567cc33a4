using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// The data tables under Resources/Data and the language texts.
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

    [Fact]
    public void SetLanguageFontPutsTheTextColoursAndShadow()
    {
        TestWorld.Fresh();
        GameObject go = new GameObject("label");
        Text text = go.AddComponent<Text>();
        Shadow shadow = go.AddComponent<Shadow>();
        DataManager data = DataManager.Instance;
        DataManager.Language = "English";
        data.SetLanguageFont(text, data.LanguageColor[0], data.LanguageColor[3], 0.2f, "Game_Interface_Pause");
        Assert.Equal("Pause", text.text);
        Assert.Equal(data.LanguageColor[0], text.color);
        Assert.Equal(data.LanguageColor[3], shadow.effectColor);

        DataManager.Language = "Simplified_Chinese";
        data.SetLanguageFont(text, data.LanguageColor[8], data.LanguageColor[8], 0, "Game_Interface_Pause", "Public");
        Assert.Equal("暂停", text.text);
    }
}
