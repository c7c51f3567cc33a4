using UnityEngine;

/// <summary>
/// The panda on the game screen: while its frozen mask is open a tap removes one piece for free.
/// </summary>
public class pandaSkill : MonoBehaviour
{
    public static pandaSkill action;
    public GameObject light;
    public bool isOpen;

    void Awake()
    {
        action = this;
    }

    void Start()
    {
        transform.localPosition = new Vector3(-1.5f, -1.5f, 0);
        light.SetActive(false);
    }

    /// <summary>
    /// A tap on the panda opens the frozen mask, a second tap closes it.
    /// </summary>
    void OnMouseUp()
    {
        if (!PassLevel.isLevelStart || PassLevel.isWinFlag)
            return;
        if (isOpen)
            GameUI.action.CloseBgFrozen();
        else
            GameUI.action.OpenBgFrozen();
    }

    public void ClickPanda(bool isOpen)
    {
        this.isOpen = isOpen;
        light.SetActive(isOpen);
    }
}
