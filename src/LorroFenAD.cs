using UnityEngine;

// Stand-in for the China ad SDK bridge (LorroFen banners): it only logs.
public class LorroFenAD : MonoBehaviour
{
    public static LorroFenAD Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void ShowChinaBottomBannermain()
    {
        Debug.Log("LorroFenAD ShowChinaBottomBannermain");
    }

    public void ShowChinaBottomBannerhome()
    {
        Debug.Log("LorroFenAD ShowChinaBottomBannerhome");
    }
}
