/*
 * Base for the invite panel. On Start it binds the continue and select-all buttons under Panel/bg
 * to virtual handlers, then calls InitUI; subclasses fill in the handlers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class InvitePanelBase : BasePanel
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
        BtnAnimationBase continue_ButtonAB = base.transform.Find("Panel/bg/Continue_Button").gameObject.AddComponent<BtnAnimationBase>();
        continue_ButtonAB.SetType(BtnType.NONE);
        continue_ButtonAB.SetAction(OnContinue_Button);
        BtnAnimationBase selectAllBtnAB = base.transform.Find("Panel/bg/SelectAllBtn").gameObject.AddComponent<BtnAnimationBase>();
        selectAllBtnAB.SetType(BtnType.NONE);
        selectAllBtnAB.SetAction(OnSelectAllBtn);
    }

    /// <summary>
    ///初始化UI，设置UI的显示和隐藏，状态，文字内容，图片等
    /// </summary>
    public virtual void InitUI()
    {
    }

    //Continue_Button按钮的点击事件
    public virtual void OnContinue_Button()
    {
    }

    //SelectAllBtn按钮的点击事件
    public virtual void OnSelectAllBtn()
    {
    }
}
