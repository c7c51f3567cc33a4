/*
 * Base class for a panel with one retry button. Start wires Retryt_Button under Panel/bg to the
 * virtual OnRetryt_Button, then calls InitUI; an exception is logged and ends the setup. Both
 * hooks are empty until a subclass overrides them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FreeDropsPanelBase : BasePanel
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
        BtnAnimationBase retryt_ButtonAB = base.transform.Find("Panel/bg/Retryt_Button").gameObject.AddComponent<BtnAnimationBase>();
        retryt_ButtonAB.SetType(BtnType.NONE);
        retryt_ButtonAB.SetAction(OnRetryt_Button);
    }

    /// <summary>
    ///初始化UI，设置UI的显示和隐藏，状态，文字内容，图片等
    /// </summary>
    public virtual void InitUI()
    {
    }

    //Retryt_Button按钮的点击事件
    public virtual void OnRetryt_Button()
    {
    }
}
