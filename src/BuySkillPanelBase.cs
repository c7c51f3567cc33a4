/*
 * Base of the buy-booster panel: Start finds the BuyButton and S_Close nodes, binds
 * BtnAnimationBase handlers to the overridable callbacks, then runs InitUI. Any exception from
 * these steps is logged rather than thrown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BuySkillPanelBase : BasePanel
{
    private void Start()
    {
        try
        {
            SetAllMemberValue();
            InitUI();
        }
        catch (Exception ex)
        {
            Debug.LogError("UI error :" + ex);
        }
    }

    /// <summary>
    /// 成员赋值
    /// </summary>
    public void SetAllMemberValue()
    {
        // Node paths are relative to this object. A missing node makes the call throw; the
        // exception is caught in Start, and the later binding and InitUI do not run.
        BtnAnimationBase buyButtonAB = base.transform.Find("Panel/bg/BuyButton").gameObject.AddComponent<BtnAnimationBase>();
        buyButtonAB.SetType(BtnType.NONE);
        buyButtonAB.SetAction(OnBuyButton);
        BtnAnimationBase s_CloseAB = base.transform.Find("Panel/bg/S_Close").gameObject.AddComponent<BtnAnimationBase>();
        s_CloseAB.SetType(BtnType.STATIC);
        s_CloseAB.SetAction(OnS_Close);
    }

    /// <summary>
    ///初始化UI，设置UI的显示和隐藏，状态，文字内容，图片等
    /// </summary>
    public virtual void InitUI()
    {
    }

    //BuyButton按钮的点击事件
    public virtual void OnBuyButton()
    {
    }

    //S_Close按钮的点击事件
    public virtual void OnS_Close()
    {
        // The default close goes through UI.Instance.ClosePanel.
        UI.Instance.ClosePanel(true, false);
    }
}
