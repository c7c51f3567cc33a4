using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tracks whether this renderer is seen by a camera; isRendering starts true so it reads as visible
/// before the first visibility callback.
/// </summary>
public class MapAnimScript : MonoBehaviour
{

    public float lastTime;
    public float curtTime;
    public bool isRendering = true;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnWillRenderObject()
    {
        // Stamped on each camera render of this object; lastTime is never written here.
        curtTime = Time.time;
    }

    void OnBecameVisible()
    {
        isRendering = true;
    }
    void OnBecameInvisible() 
    {
        isRendering = false;

    }
}
