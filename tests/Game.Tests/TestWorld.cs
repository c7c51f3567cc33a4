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
    public static string Fresh(int seed = 1)
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Driver.Reset(folder, seed);
        var types = new HashSet<Type>();
        foreach (Type type in typeof(InitGame).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
            for (Type t = type; t != null && t.Assembly == type.Assembly; t = t.BaseType) types.Add(t);
        foreach (Type type in types)
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        foreach (Type type in types) type.TypeInitializer?.Invoke(null, null);
        return folder;
    }
}
