/*
 * Base of the challenge panel: Start runs the empty member setup, then the overridable InitUI,
 * logging any exception instead of letting it escape.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ChallengePanelBase : BasePanel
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
    }

    /// <summary>
    ///初始化UI，设置UI的显示和隐藏，状态，文字内容，图片等
    /// </summary>
    public virtual void InitUI()
    {
    }
}
