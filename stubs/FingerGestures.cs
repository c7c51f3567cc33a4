// Stand-in for the FingerGestures plug-in's finger events (FingerDownEvent, FingerUpEvent, FingerMotionEvent):
// the driver's pointer (Driver.Pointer) is sent as OnFingerDown / OnFingerMove / OnFingerUp to every active
// MonoBehaviour that has that method.
using System.Linq;
using UnityEngine;

public class FingerEvent
{
    public Vector2 Position;
}

public class FingerDownEvent : FingerEvent { }
public class FingerUpEvent : FingerEvent { }
public class FingerMotionEvent : FingerEvent { }

static class FingerGesturesStandIn
{
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Hook() { Driver.Pointer += OnPointer; }

    static void OnPointer(int kind, Vector2 pos)
    {
        FingerEvent e = kind == 0 ? new FingerDownEvent() : kind == 1 ? new FingerMotionEvent() : new FingerUpEvent();
        e.Position = pos;
        string method = kind == 0 ? "OnFingerDown" : kind == 1 ? "OnFingerMove" : "OnFingerUp";
        foreach (GameObject go in Driver.AllObjects().Where(g => g.activeInHierarchy))
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                if (mb && mb.enabled) Driver.Send(mb, method, e);
    }
}
