/*
 * Base for the lives panel. On Start it binds the live and select-all buttons under Panel/bg to
 * virtual handlers, then calls InitUI; subclasses fill in the handlers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LivesPanelBase : BasePanel
{
    private void Start()
    {
        // A missing child path or a throwing InitUI is logged here rather than raised, and any
        // button after the failing one stays unbound.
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
        BtnAnimationBase live_ButtonAB = base.transform.Find("Panel/bg/Live_Button").gameObject.AddComponent<BtnAnimationBase>();
        live_ButtonAB.SetType(BtnType.NONE);
        live_ButtonAB.SetAction(OnLive_Button);
        BtnAnimationBase selectAll_ButtonAB = base.transform.Find("Panel/bg/SelectAll_Button").gameObject.AddComponent<BtnAnimationBase>();
        selectAll_ButtonAB.SetType(BtnType.NONE);
        selectAll_ButtonAB.SetAction(OnSelectAll_Button);
    }

    /// <summary>
    ///初始化UI，设置UI的显示和隐藏，状态，文字内容，图片等
    /// </summary>
    public virtual void InitUI()
    {
    }

    //Live_Button按钮的点击事件
    public virtual void OnLive_Button()
    {
    }

    //SelectAll_Button按钮的点击事件
    public virtual void OnSelectAll_Button()
    {
    }
}
