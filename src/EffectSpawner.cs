/*
 * Plays short board effects: each call spawns a prefab as a child of this object at a cell's
 * position, and the copy destroys itself one second later.
 */
using UnityEngine;

/// <summary>
/// One-shot board effects.
/// </summary>
public class EffectSpawner : MonoBehaviour
{
    public static EffectSpawner spawn;
    public GameObject BarrierRemoveEffect;
    public GameObject DoorEffect;

    void Awake()
    {
        spawn = this;
    }

    public void PlayBarrierRemoveEffect(int row, int col, int type)
    {
        Play(BarrierRemoveEffect, row, col);
    }

    public void PlayDoorEffect(int row, int col, int type)
    {
        Play(DoorEffect, row, col);
    }

    void Play(GameObject prefab, int row, int col)
    {
        GameObject go = Instantiate(prefab);
        // Parented without keeping world position, so the board position from Ulti is applied in
        // this object's local space.
        go.transform.SetParent(transform, false);
        go.transform.localPosition = Ulti.GetPositionByRowCol(row, col);
        Destroy(go, 1f);
    }
}
