/*
 * Binds this panel's child UI components into a detail holder and wires its two buttons, leaving
 * content and the use action to subclasses. On Start, SetAllMemberValue runs first so every field
 * is filled before the overridable InitUI reads them, and an exception from either is caught and
 * logged. The use button gets a BtnAnimationBase routed to the virtual OnUseBtn. The close button
 * gets one routed to OnS_CloseButton, which by default closes the panel through the UI singleton.
 */
using System;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class BeiBaoPanelBase : BasePanel
{
    /// <summary>
    /// Holder for the bound components; SetAllMemberValue writes into it, and InitUI and the click
    /// handlers in subclasses read from it.
    /// </summary>
    public BeiBaoPanelDetail detail;
    public BeiBaoPanelBase()
    {
    }
    /// <summary>
    /// Binding must come before InitUI, because InitUI overrides expect the detail fields to be set
    /// already.
    /// </summary>
    private void Start()
    {
        // If binding fails, the exception skips InitUI and lands in the catch, so a broken panel
        // logs an error instead of throwing out of Start.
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
        // Each path is relative to this panel's transform and must match the prefab hierarchy
        // exactly, including the " (1)" and " (2)" suffixes. Find returns null for a missing path,
        // and the .gameObject access then throws into Start's catch. GetComponent instead yields
        // null for a missing component, which only shows up when the field is used.
        this.detail.SaleTitle1_Text = base.transform.Find("Panel/bg/TitleBg/SaleTitle (1)").gameObject.GetComponent<Text>();
        this.detail.SaleTitle1_Shadow = base.transform.Find("Panel/bg/TitleBg/SaleTitle (1)").gameObject.GetComponent<Shadow>();
        this.detail.TitleBg_Image = base.transform.Find("Panel/bg/TitleBg").gameObject.GetComponent<Image>();
        this.detail.Image_Image = base.transform.Find("Panel/bg/bg/bg (1)/group/N_Button1/Image").gameObject.GetComponent<Image>();
        this.detail.Count_Text = base.transform.Find("Panel/bg/bg/bg (1)/group/N_Button1/Count").gameObject.GetComponent<Text>();
        this.detail.Count_Shadow = base.transform.Find("Panel/bg/bg/bg (1)/group/N_Button1/Count").gameObject.GetComponent<Shadow>();
        this.detail.Count2_Text = base.transform.Find("Panel/bg/bg/bg (1)/group/N_Button1/Time/Count (2)").gameObject.GetComponent<Text>();
        this.detail.Count2_Shadow = base.transform.Find("Panel/bg/bg/bg (1)/group/N_Button1/Time/Count (2)").gameObject.GetComponent<Shadow>();
        this.detail.Time_Text = base.transform.Find("Panel/bg/bg/bg (1)/group/N_Button1/Time").gameObject.GetComponent<Text>();
        this.detail.Time_Shadow = base.transform.Find("Panel/bg/bg/bg (1)/group/N_Button1/Time").gameObject.GetComponent<Shadow>();
        this.detail.group_GridLayoutGroup = base.transform.Find("Panel/bg/bg/bg (1)/group").gameObject.GetComponent<GridLayoutGroup>();
        this.detail.bg1_Image = base.transform.Find("Panel/bg/bg/bg (1)").gameObject.GetComponent<Image>();
        this.detail.bg1_ScrollRect = base.transform.Find("Panel/bg/bg/bg (1)").gameObject.GetComponent<ScrollRect>();
        this.detail.bg1_Mask = base.transform.Find("Panel/bg/bg/bg (1)").gameObject.GetComponent<Mask>();
        this.detail.bg_Image = base.transform.Find("Panel/bg/bg").gameObject.GetComponent<Image>();
        this.detail.Name_Text = base.transform.Find("Panel/bg/N_Button/Name").gameObject.GetComponent<Text>();
        this.detail.Name_Shadow = base.transform.Find("Panel/bg/N_Button/Name").gameObject.GetComponent<Shadow>();
        this.detail.Name_ContentSizeFitter = base.transform.Find("Panel/bg/N_Button/Name").gameObject.GetComponent<ContentSizeFitter>();
        this.detail.Remark_Text = base.transform.Find("Panel/bg/N_Button/Remark").gameObject.GetComponent<Text>();
        this.detail.Remark_Shadow = base.transform.Find("Panel/bg/N_Button/Remark").gameObject.GetComponent<Shadow>();
        this.detail.Remark_ContentSizeFitter = base.transform.Find("Panel/bg/N_Button/Remark").gameObject.GetComponent<ContentSizeFitter>();
        this.detail.Image_Image = base.transform.Find("Panel/bg/N_Button/Image").gameObject.GetComponent<Image>();
        this.detail.Name1_Text = base.transform.Find("Panel/bg/UseBtn/Name (1)").gameObject.GetComponent<Text>();
        this.detail.Name1_Shadow = base.transform.Find("Panel/bg/UseBtn/Name (1)").gameObject.GetComponent<Shadow>();
        this.detail.Name1_ContentSizeFitter = base.transform.Find("Panel/bg/UseBtn/Name (1)").gameObject.GetComponent<ContentSizeFitter>();
        this.detail.UseBtn_Image = base.transform.Find("Panel/bg/UseBtn").gameObject.GetComponent<Image>();
        this.detail.UseBtn_Button = base.transform.Find("Panel/bg/UseBtn").gameObject.GetComponent<Button>();
        this.detail.S_CloseButton_Image = base.transform.Find("Panel/bg/S_CloseButton").gameObject.GetComponent<Image>();
        this.detail.S_CloseButton_Button = base.transform.Find("Panel/bg/S_CloseButton").gameObject.GetComponent<Button>();
        this.detail.bg_Image = base.transform.Find("Panel/bg").gameObject.GetComponent<Image>();
        this.detail.Panel_Image = base.transform.Find("Panel").gameObject.GetComponent<Image>();
        // AddComponent attaches a new BtnAnimationBase on each call, so running this method twice
        // puts a second one on the same button.
        BtnAnimationBase useBtnAB = detail.UseBtn_Button.gameObject.AddComponent<BtnAnimationBase>();
        useBtnAB.SetType(BtnType.NONE);
        useBtnAB.SetAction(OnUseBtn);
        // The close button is given STATIC while the use button is given NONE.
        BtnAnimationBase s_CloseButtonAB = detail.S_CloseButton_Button.gameObject.AddComponent<BtnAnimationBase>();
        s_CloseButtonAB.SetType(BtnType.STATIC);
        s_CloseButtonAB.SetAction(OnS_CloseButton);
    }

    /// <summary>
    ///初始化UI，设置UI的显示和隐藏，状态，文字内容，图片等
    /// </summary>
    public virtual void InitUI()
    {
    }

    /// <summary>
    /// UseBtn按钮的点击事件
    /// 使用
    /// </summary>
    public virtual void OnUseBtn()
    {
    }
    //S_CloseButton按钮的点击事件
    public virtual void OnS_CloseButton()
    {
        // Overrides that do not call the base method must close the panel themselves.
        UI.Instance.ClosePanel(true, false);
    }
}
