using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// Test helper: a fresh world for each test (empty scene, new data folder, the game's statics as at start).
public static class TestWorld
{
    /// Resets the driver to a new temporary data folder and re-runs the static initializers of every game type
    /// (and of the closed generic bases such as Singleton&lt;DataManager&gt;); returns the data folder.
    public static string Fresh()
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Driver.Reset(folder);
        var types = new HashSet<Type>();
        foreach (Type type in typeof(InitGame).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
            for (Type t = type; t != null && t.Assembly == type.Assembly; t = t.BaseType) types.Add(t);
        foreach (Type type in types)
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        foreach (Type type in types.Where(t => t.TypeInitializer != null)) Rerun(type.TypeInitializer);
        return folder;
    }

    // TypeInitializer.Invoke does not run an initializer a second time; a call from a DynamicMethod does.
    static void Rerun(ConstructorInfo initializer)
    {
        var method = new System.Reflection.Emit.DynamicMethod("rerun", null, Type.EmptyTypes, initializer.Module, true);
        var il = method.GetILGenerator();
        il.Emit(System.Reflection.Emit.OpCodes.Call, initializer);
        il.Emit(System.Reflection.Emit.OpCodes.Ret);
        ((Action)method.CreateDelegate(typeof(Action)))();
    }
}
