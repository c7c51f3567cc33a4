using UnityEngine;

// Stand-in for the China ad SDK bridge (YunBu banners and interstitials): it only logs.
public class YunBuAD : MonoBehaviour
{
    public static YunBuAD Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void ShowChinaBottomBannermain()
    {
        Debug.Log("YunBuAD ShowChinaBottomBannermain");
    }

    public void ShowChinaBottomBannerhome()
    {
        Debug.Log("YunBuAD ShowChinaBottomBannerhome");
    }

    public void ShowChinaInterstitialhome()
    {
        Debug.Log("YunBuAD ShowChinaInterstitialhome");
    }
}
