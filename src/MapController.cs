/*
 * Publishes the scene's map controller through a static field in Awake.
 */
using UnityEngine;

public class MapController : MonoBehaviour
{
    public static MapController controller;
    public GameObject LeveStarAniObj;

    private void Awake()
    {
        controller = this;
    }
}
