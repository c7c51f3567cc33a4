using UnityEngine;
using DG.Tweening;

/// <summary>
/// Landing bounce and shake of a candy.
/// </summary>
public class CandyObjAnim : MonoBehaviour
{
    public bool IsHighShaking;

    public void PlayMoveEnd()
    {
        transform.localScale = new Vector3(1f, 0.85f, 1f);
        transform.DOScale(new Vector3(1f, 1f, 1f), 0.1f);
    }
}
