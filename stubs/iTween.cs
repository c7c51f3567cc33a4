// Stand-in for the iTween plug-in: MoveTo with the hashtable keys the scripts pass ("position", "time", "islocal"),
// moving linearly on the driver's time. A new MoveTo on the same object replaces the running one.
using System.Collections;
using DG.Tweening;
using UnityEngine;

public static class iTween
{
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Transform t = target.transform;
        bool local = args["islocal"] is true;
        DOTween.Kill(target);
        ShortcutExtensions.Vector(target, System.Convert.ToSingle(args["time"]),
            () => local ? t.localPosition : t.position, v => { if (local) t.localPosition = v; else t.position = v; }, (Vector3)args["position"])
            .SetEase(Ease.Linear);
    }
}
