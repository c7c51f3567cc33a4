/*
 * Base for the panel offered when moves run out. Start binds the buy, close, buy-by-video and free
 * buttons under Panel/bg to virtual handlers, then runs InitUI; only the close handler has a
 * default body.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LoseBuyStepPanelBase : BasePanel
{
    private void Start()
    {
        // An exception from a missing child or from InitUI is only logged, and it leaves the later
        // buttons unbound.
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
        BtnAnimationBase buy_ButtonAB = base.transform.Find("Panel/bg/Buy_Button").gameObject.AddComponent<BtnAnimationBase>();
        buy_ButtonAB.SetType(BtnType.NONE);
        buy_ButtonAB.SetAction(OnBuy_Button);
        BtnAnimationBase s_CloseButtonAB = base.transform.Find("Panel/bg/S_CloseButton").gameObject.AddComponent<BtnAnimationBase>();
        // The close button alone gets BtnType.STATIC; the other three use NONE.
        s_CloseButtonAB.SetType(BtnType.STATIC);
        s_CloseButtonAB.SetAction(OnS_CloseButton);
        BtnAnimationBase buybtnMovieAB = base.transform.Find("Panel/bg/BuybtnMovie").gameObject.AddComponent<BtnAnimationBase>();
        buybtnMovieAB.SetType(BtnType.NONE);
        buybtnMovieAB.SetAction(OnBuybtnMovie);
        BtnAnimationBase freeBtnAB = base.transform.Find("Panel/bg/FreeBtn").gameObject.AddComponent<BtnAnimationBase>();
        freeBtnAB.SetType(BtnType.NONE);
        freeBtnAB.SetAction(OnFreeBtn);
    }

    /// <summary>
    ///初始化UI，设置UI的显示和隐藏，状态，文字内容，图片等
    /// </summary>
    public virtual void InitUI()
    {
    }

    //Buy_Button按钮的点击事件
    public virtual void OnBuy_Button()
    {
    }

    //S_CloseButton按钮的点击事件
    public virtual void OnS_CloseButton()
    {
        // Pops and destroys the top panel of the UI stack, which resumes the panel beneath it.
        UI.Instance.ClosePanel(true, false);
    }

    //BuybtnMovie按钮的点击事件
    public virtual void OnBuybtnMovie()
    {
    }

    //FreeBtn按钮的点击事件
    public virtual void OnFreeBtn()
    {
    }
}
