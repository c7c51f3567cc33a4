using System.Linq;
using UnityEngine;

/// Test helper: boots the game as the start does (fresh world, build setting, the InitGame object) and finds objects.
public static class Boot
{
    /// A fresh world; `before` runs on the new save folder before the game starts (e.g. to seed PlayerPrefs).
    public static void Start(bool china = false, System.Action before = null)
    {
        TestWorld.Fresh();
        InitGame.isChina = china;
        before?.Invoke();
        new GameObject("InitGame").AddComponent<InitGame>();
        Driver.Run(0.2f);
    }

    /// Taps the map's button for a screen or a panel and lets it open.
    public static void Open(EnumUIType type, float wait = 0.1f) { Find<LevelSceneUI>().OpenUI(type); Driver.Run(wait); }
    public static void Open(UIPanelType type, float wait = 0.1f) { Find<LevelSceneUI>().OpenPanel(type); Driver.Run(wait); }

    /// The active instance of a game component (on the object of that name when given).
    public static T Find<T>(string name = null) where T : Component =>
        Driver.AllObjects().Where(g => g.activeInHierarchy && (name == null || g.name == name))
            .Select(g => g.GetComponent<T>()).FirstOrDefault(c => c);
}
