/*
 * Popup offering a rewarded video. GOVideo closes it and then asks PayManager for the reward,
 * while _Close closes it after setting the DataManager flag bBuyLivesUI.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoogleVideoUI : BaseUI
{
    public static GoogleVideoUI action;
    public GameObject EnterBtn;
    public GameObject CloseBtn;
    public override EnumUIType GetUIType()
    {
        return EnumUIType.GoogleVideoUI;
    }

    public void _Close()
    {
        Singleton<DataManager>.Instance.bBuyLivesUI = true;
        CloseUI(false);
    }

    void Update()
    {
        
    }

    /// <summary>
    /// Publishes the instance through action and sets up EnterBtn's button animation.
    /// </summary>
    public override void OnStart() {
        action = this;
        BaseUIAnimation.action.CreateButton(EnterBtn.gameObject, true);
    }

    protected override void OnAwake() {
        base.OnAwake();
    }

    protected override void OnRelease() {
        base.OnRelease();
    }

    public void GOVideo() {
        // The popup is closed before the reward path runs, on every platform.
        CloseUI(false);
        // On Windows the reward callback is called directly
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer) {
            PayManager.pay.VideoCallBack();
        } else {
            PayManager.pay.showVideo();
        }
    }
}
