/*
 * Base of the code-entry panel: Start binds a squashing BtnAnimationBase to the S_CdKeyButton node
 * with its overridable callback, then runs InitUI. Any failure is logged instead of thrown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CdKey2PanelBase : BasePanel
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
        BtnAnimationBase s_CdKeyButtonAB = base.transform.Find("Panel/bg/S_CdKeyButton").gameObject.AddComponent<BtnAnimationBase>();
        s_CdKeyButtonAB.SetType(BtnType.NONE);
        s_CdKeyButtonAB.SetAction(OnS_CdKeyButton);
    }

    /// <summary>
    ///初始化UI，设置UI的显示和隐藏，状态，文字内容，图片等
    /// </summary>
    public virtual void InitUI()
    {
    }

    //S_CdKeyButton按钮的点击事件
    public virtual void OnS_CdKeyButton()
    {
    }
}
