// Stand-in for the iTween plug-in: MoveTo with the hashtable keys the scripts pass ("position", "time",
// "islocal"; keys read case-insensitively as iTween does), moving linearly on the driver's time. A new MoveTo
// on the same object replaces the running one.
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public static class iTween
{
    static readonly Dictionary<Transform, Tween> moves = new Dictionary<Transform, Tween>();

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Hashtable a = new Hashtable(System.StringComparer.OrdinalIgnoreCase);
        foreach (DictionaryEntry e in args) a[e.Key] = e.Value;
        Transform t = target.transform;
        float time = a.ContainsKey("time") ? System.Convert.ToSingle(a["time"]) : 1f;
        bool local = a.ContainsKey("islocal") && (bool)a["islocal"];
        Vector3 end = (Vector3)a["position"];
        foreach (Transform k in new List<Transform>(moves.Keys))
            if (k == t || moves[k].killed || moves[k].TargetDead) { moves[k].Kill(); moves.Remove(k); }
        moves[t] = (local ? t.DOLocalMove(end, time) : t.DOMove(end, time)).SetEase(Ease.Linear);
    }
}
