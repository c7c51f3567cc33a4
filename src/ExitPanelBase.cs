/*
 * Base class for a three-button panel. Start wires the close, continue and sure buttons found
 * under Panel/bg to virtual handlers, then calls InitUI for subclasses. An exception in either
 * step is logged, and the rest of the setup is skipped. Only the close button does something by
 * default; subclasses override the others.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ExitPanelBase : BasePanel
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
        // Transform.Find returns null for a missing path, so the gameObject access throws and
        // Start logs it. The close button uses the STATIC animation type and the other two use
        // NONE.
        BtnAnimationBase s_Close_ButtonAB = base.transform.Find("Panel/bg/S_Close_Button").gameObject.AddComponent<BtnAnimationBase>();
        s_Close_ButtonAB.SetType(BtnType.STATIC);
        s_Close_ButtonAB.SetAction(OnS_Close_Button);
        BtnAnimationBase continue_ButtonAB = base.transform.Find("Panel/bg/Continue_Button").gameObject.AddComponent<BtnAnimationBase>();
        continue_ButtonAB.SetType(BtnType.NONE);
        continue_ButtonAB.SetAction(OnContinue_Button);
        BtnAnimationBase sure_ButtonAB = base.transform.Find("Panel/bg/Sure_Button").gameObject.AddComponent<BtnAnimationBase>();
        sure_ButtonAB.SetType(BtnType.NONE);
        sure_ButtonAB.SetAction(OnSure_Button);
    }

    /// <summary>
    ///初始化UI，设置UI的显示和隐藏，状态，文字内容，图片等
    /// </summary>
    public virtual void InitUI()
    {
    }

    //S_Close_Button按钮的点击事件
    public virtual void OnS_Close_Button()
    {
        UI.Instance.ClosePanel(true, false);
    }

    //Continue_Button按钮的点击事件
    public virtual void OnContinue_Button()
    {
    }

    //Sure_Button按钮的点击事件
    public virtual void OnSure_Button()
    {
    }
}
