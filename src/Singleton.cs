/*
 * Lazily created singleton for plain classes. The constructor throws SingletonException if an
 * instance already exists, and otherwise calls the virtual Init once per construction.
 */
using UnityEngine;
public abstract class Singleton< T > where T : class, new() {
    protected static T _Instance = null;
    protected Singleton() {
        if (_Instance != null) {
            // A second new T() after Instance has been set, such as a direct constructor call from
            // outside, fails here.
            throw new SingletonException( "This " + typeof( T ) + " Singleton Instance is not null !!!" );
        }
        Init();
    }
    public static T Instance {
        get {
            if (_Instance == null) {
                _Instance = new T();
            }
            return _Instance;
        }
    }
    public virtual void Init() {

    }
}
			

public class SingletonException: System.Exception {
    public SingletonException( string msg ) : base( msg ) {

    }
}
