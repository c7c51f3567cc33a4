/*
 * Empty virtual hooks for exit, pause and resume that panel subclasses override; the base class
 * does nothing on any of them.
 */
using UnityEngine;

public class BasePanel : MonoBehaviour
{
    public virtual void OnExit()
    {
    }

    public virtual void OnPause()
    {
    }

    public virtual void OnResume()
    {
    }

    public virtual void OnPauseBase()
    {
    }

    public virtual void OnResumeBase()
    {
    }
}
