using UnityEngine;
using DG.Tweening;

/// <summary>
/// Landing bounce of a candy; IsHighShaking holds the piece while it shakes.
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
