/*
 * Abstract UI window: Unity's Awake and Start forward to the overridable OnAwake and OnStart, and
 * CloseUI runs OnRelease before asking UIManager to close the window.
 */
using UnityEngine;

public abstract class BaseUI : MonoBehaviour
{
    public abstract EnumUIType GetUIType();

    private void Awake()
    {
        OnAwake();
    }

    private void Start()
    {
        OnStart();
    }

    public virtual void OnStart()
    {
    }

    protected virtual void OnAwake()
    {
    }

    protected virtual void OnRelease()
    {
    }

    public void CloseUI(bool isAnimation = false)
    {
        OnRelease();
        Singleton<UIManager>.Instance.CloseUI(this);
    }
}
