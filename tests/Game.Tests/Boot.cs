using System.Linq;
using UnityEngine;

/// Test helper: boots the game as the start does (fresh world, build setting, the InitGame object) and finds objects.
public static class Boot
{
    /// A fresh world; `before` runs on the new save folder before the game starts (e.g. to seed PlayerPrefs).
    public static void Start(bool china = false, System.Action before = null)
    {
        TestWorld.Fresh();
        RerunStaticInitializers();
        InitGame.isChina = china;
        before?.Invoke();
        new GameObject("InitGame").AddComponent<InitGame>();
        Driver.Run(0.2f);
    }

    /// On .NET 10 TypeInitializer.Invoke does not run an initializer twice; calling it from a DynamicMethod does.
    /// (Stop-gap until TestWorld.Fresh does this itself.)
    static void RerunStaticInitializers()
    {
        foreach (System.Type type in typeof(InitGame).Assembly.GetTypes())
        {
            if (type.ContainsGenericParameters || type.TypeInitializer == null) continue;
            var rerun = new System.Reflection.Emit.DynamicMethod("rerun", null, System.Type.EmptyTypes, type.Module, true);
            var il = rerun.GetILGenerator();
            il.Emit(System.Reflection.Emit.OpCodes.Call, type.TypeInitializer);
            il.Emit(System.Reflection.Emit.OpCodes.Ret);
            ((System.Action)rerun.CreateDelegate(typeof(System.Action)))();
        }
    }

    /// The active instance of a game component (on the object of that name when given).
    public static T Find<T>(string name = null) where T : Component =>
        Driver.AllObjects().Where(g => g.activeInHierarchy && (name == null || g.name == name))
            .Select(g => g.GetComponent<T>()).FirstOrDefault(c => c);
}
