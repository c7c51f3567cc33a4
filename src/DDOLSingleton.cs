/*
 * Lazily adds a single component of type T to a shared DDOLGameObject that survives scene loads,
 * creating that object if it is not found. Every subclass lands on the same object. The cached
 * instance is cleared on application quit, so a later access builds a new one.
 */
using UnityEngine;
/// <summary>
/// Abstract singleton.
/// </summary>
public abstract class DDOLSingleton<T>: MonoBehaviour
    where T: DDOLSingleton<T> {
    protected static T _Instance = null;

    public static T Instance {
        get {
            if (null == _Instance) {
                GameObject go = GameObject.Find("DDOLGameObject");
                if (null == go) {
                    go = new GameObject("DDOLGameObject");
                    DontDestroyOnLoad(go);
                }
                _Instance = go.AddComponent<T>();
            }
            return _Instance;
        }
    }

    void OnApplicationQuit() {
        _Instance=null;
    }
}
