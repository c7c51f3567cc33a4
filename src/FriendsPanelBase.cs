/*
 * Base class for a panel with one connect button. Start wires Connect_Button under Panel/bg to the
 * virtual OnConnect_Button, then calls InitUI; an exception is logged and ends the setup. Both
 * hooks are empty until a subclass overrides them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FriendsPanelBase : BasePanel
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
        BtnAnimationBase connect_ButtonAB = base.transform.Find("Panel/bg/Connect_Button").gameObject.AddComponent<BtnAnimationBase>();
        connect_ButtonAB.SetType(BtnType.NONE);
        connect_ButtonAB.SetAction(OnConnect_Button);
    }

    /// <summary>
    ///初始化UI，设置UI的显示和隐藏，状态，文字内容，图片等
    /// </summary>
    public virtual void InitUI()
    {
    }

    //Connect_Button按钮的点击事件
    public virtual void OnConnect_Button()
    {
    }
}
