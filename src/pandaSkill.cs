using UnityEngine;

/// <summary>
/// The panda on the game screen; it lights up while the frozen booster mask is open.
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
        light.SetActive(false);
    }

    public void ClickPanda(bool isOpen)
    {
        this.isOpen = isOpen;
        light.SetActive(isOpen);
    }
}
