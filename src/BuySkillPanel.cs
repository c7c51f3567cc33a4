/*
 * Shows the purchase dialog for one booster, chosen by
 * DataManager.Instance.OpenBuySkillSwitchIconType, which InitUI, SwitchSkillIcon and OnBuyButton
 * each read. InitUI sets the localized texts and icon and fixes the price in iGold. OnBuyButton
 * later charges that price, so InitUI must run before the buy button is pressed. OnBuyButton
 * checks the balance and opens a top-up panel when it falls short. Otherwise it buys three units,
 * plays the reward animation and closes the panel after a delay. Outside China builds, the current
 * gold balance appears half a second after opening, in the game scene only.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class BuySkillPanel : BuySkillPanelBase
{
    #region 变量声明：


    //该面板的操作栏
    public static BuySkillPanel panel;

    /// <summary>
    /// Gold balance display, shown only in the game scene and only outside China builds, by
    /// ShowGoldObj.
    /// </summary>
    public GameObject GoldObj;
    /// <summary>
    /// Balance text inside GoldObj, set by ShowGoldObj and set again after a purchase in the game
    /// scene.
    /// </summary>
    public Text GoldText1;

    public GameObject Skillicon;

    public Text SKILLBUYREMARK;
    public Text SKILLBUYTITLE;
    public Text GoldText;
    public Image Icon;
    /// <summary>
    /// Replacement sprite for Icon in China builds when the booster is not play1, play2 or play3.
    /// </summary>
    public Sprite iconsp;
    public Text GoldTexts;

    /// <summary>
    /// Price charged by OnBuyButton; 50 stays only if the booster type matches none of the branches
    /// in InitUI.
    /// </summary>
    int iGold=50;

    #endregion

    #region 虚函数重载

    //初始化UI时调用
    public override void InitUI()
    {
        panel = this;

        Put_SkillType sktype = DataManager.Instance.OpenBuySkillSwitchIconType;


        if (InitGame.isChina)
        {
            if (sktype != Put_SkillType.play1 && sktype != Put_SkillType.play2 && sktype != Put_SkillType.play3)
            {
                Icon.sprite = iconsp;
            }
        }


        InitLanguageFont();

        SwitchSkillIcon(DataManager.Instance.OpenBuySkillSwitchIconType);

        // Each booster has a normal price and a China price; for example skill_dropper costs 150,
        // or 120 in China. The large China prices of play1 to play3 (50000, 90000) are checked
        // against GetcnGb rather than getGold in OnBuyButton.
        if (sktype == Put_SkillType.skill_spoon)
        {
            iGold = 60;
            if (InitGame.isChina) { iGold = 30; }
        }
        else if (sktype == Put_SkillType.skill_dropper)
        {
            iGold = 150;
            if (InitGame.isChina) { iGold = 120; }
        }
        else if (sktype == Put_SkillType.skill_brush)
        {
            iGold = 90;
            if (InitGame.isChina) { iGold = 80; }
        }
        else if (sktype == Put_SkillType.skill_xipai)
        {
            iGold = 30;
            if (InitGame.isChina) { iGold = 20; }
        }
        else if (sktype == Put_SkillType.skill_cream)
        {
            iGold = 130;
            if (InitGame.isChina) { iGold = 90; }
        }
        else if (sktype == Put_SkillType.play1)
        {
            iGold = 50;
            if (InitGame.isChina) { iGold = 50000; }
        }
        else if (sktype == Put_SkillType.play2)
        {
            iGold = 50;
            if (InitGame.isChina) { iGold = 50000; }
        }
        else if (sktype == Put_SkillType.play3)
        {
            iGold = 120;
            if (InitGame.isChina) { iGold = 90000; }
        }

        GoldText.text = iGold + string.Empty;

        // China builds never show GoldObj; other builds show it after a delay.
        if (InitGame.isChina)
        {

        }
        else
        {
            StartCoroutine(ShowGoldObj());
        }
    }

    public IEnumerator ShowGoldObj()
    {
        // Waits half a second before reading the scene and the balance.
        yield return new WaitForSeconds(0.5f);

        if (DataManager.Instance.ChangeSceneType == EnumSceneType.GameScene)
        {
            GoldObj.SetActive(true);

            GoldText1.text = UserManager.Instance.getGold().ToString();
        }
    }

    /// <summary>
    /// Maps the booster to index 0 to 4 for skills and 8 to 10 for play types; an unmatched type
    /// falls back to 0, the spoon. The remark text key is SKILLBUYREMARK plus index + 1, so
    /// skill_brush (index 2) uses SKILLBUYREMARK3.
    /// </summary>
    public void SwitchSkillIcon(Put_SkillType sktype)
    {
        int Skillicontype = 0;
        if (sktype == Put_SkillType.skill_spoon)
        {
            Skillicontype = 0;
        }
        else if (sktype == Put_SkillType.skill_dropper)
        {
            Skillicontype = 1;
        }
        else if (sktype == Put_SkillType.skill_brush)
        {
            Skillicontype = 2;
        }
        else if (sktype == Put_SkillType.skill_xipai)
        {
            Skillicontype = 3;
        }
        else if (sktype == Put_SkillType.skill_cream)
        {
            Skillicontype = 4;
        }
        else if (sktype == Put_SkillType.play1)
        {
            Skillicontype = 8;
        }
        else if (sktype == Put_SkillType.play2)
        {
            Skillicontype = 9;
        }
        else if (sktype == Put_SkillType.play3)
        {
            Skillicontype = 10;
        }
        DataManager.Instance.SetLanguageFont(SKILLBUYREMARK, DataManager.Instance.LanguageColor[3], DataManager.Instance.LanguageColor[3], 0, "SKILLBUYREMARK" + (Skillicontype + 1), "Public");

        // The sprite number swaps 2 and 4 relative to the text key: skill_dropper (index 1) loads
        // boosters_icon_4 and skill_xipai (index 3) loads boosters_icon_2. These numbers equal the
        // prop ids that OnBuyButton assigns.
        int id = Skillicontype + 1;
        if (id == 2)
        {
            id = 4;
        }
        else if (id == 4)
        {
            id = 2;
        }

        Skillicon.GetComponent<Image>().sprite = Util.GetResourcesSprite("Img/ShowIcon/boosters_icon_" + (id), 284, 200);
    }

    /// <summary>
    /// 初始化语言UI
    /// </summary>
    public void InitLanguageFont()
    {
        DataManager.Instance.SetLanguageFont(SKILLBUYTITLE, DataManager.Instance.LanguageColor[3], DataManager.Instance.LanguageColor[3], 0, "SKILLBUYTITLE", "Public");
        DataManager.Instance.AutoSetFont(GoldText1);


        DataManager.Instance.AutoSetFont(GoldText);
        DataManager.Instance.AutoSetFont(GoldTexts);
    }

    public override void OnBuyButton()
    {

        Put_SkillType sktype = DataManager.Instance.OpenBuySkillSwitchIconType;
        int i_SkillPrice = 0;
        // Prop id for the reward animation and the analytics event; it matches the icon number
        // from SwitchSkillIcon, and an unmatched type keeps 1.
        int id = 1;
        if (sktype==Put_SkillType.skill_spoon)
        {
            id = 1;
        }
        else if (sktype == Put_SkillType.skill_dropper)
        {
            id = 4;
        }
        else if (sktype == Put_SkillType.skill_brush)
        {
            id = 3;
        }
        else if (sktype == Put_SkillType.skill_xipai)
        {
            id = 2;
        }
        else if (sktype == Put_SkillType.skill_cream)
        {
            id = 5;
        }
        else if (sktype == Put_SkillType.play1)
        {
            id = 9;
        }
        else if (sktype == Put_SkillType.play2)
        {
            id = 10;
        }
        else if (sktype == Put_SkillType.play3)
        {
            id = 11;
        }
        
        // In China builds the play types (ids 9 to 11) are paid from the GetcnGb balance and
        // everything else from gold. With too little funds a top-up panel opens and nothing is
        // bought; for example, play3 in China needs GetcnGb() of at least 90000.
        if (InitGame.isChina && id>=9)
        {
            if (UserManager.Instance.GetcnGb() < iGold)
            {
                if (InitGame.isChina)
                {
                    UI.Instance.OpenPanel(UIPanelType.BuyChina, null);
                }
                else
                {
                    UI.Instance.OpenPanel(UIPanelType.BuyGold, null);
                }
                return;
            }
        }
        else
        {
            if (UserManager.Instance.getGold() < iGold)
            {
                if (InitGame.isChina)
                {
                    UI.Instance.OpenPanel(UIPanelType.BuyChina, null);
                }
                else
                {
                    UI.Instance.OpenPanel(UIPanelType.BuyGold, null);
                }
                return;
            }
        }



        // Charges iGold and grants three units of the booster; the same count of 3 goes into the
        // animation list below.
        UserManager.Instance.buySkill(iGold, 3, sktype);

        

        // Refreshes the visible balance only in the case where ShowGoldObj could have shown it.
        if (DataManager.Instance.ChangeSceneType == EnumSceneType.GameScene && !InitGame.isChina)
        {
            GoldText1.text = UserManager.Instance.getGold().ToString();
        }

        List<int> iIdTmpList = new List<int>();
        List<int> iCountList = new List<int>();
        iIdTmpList.Add(id);
        iCountList.Add(3);

        if (DataManager.Instance.ChangeSceneType == EnumSceneType.GameScene)
        {
            BaseUIAnimation.action.ShowProp(iIdTmpList, iCountList, panel.gameObject);
            
        }
        else
        {
            BaseUIAnimation.action.ShowProp(iIdTmpList, iCountList, panel.gameObject);
        }

        if (DataManager.Instance.ChangeSceneType == EnumSceneType.GameScene)
        {
            // Lets the game HUD update its booster button for this type after the purchase.
            GamePanelUI.action.ResetSkillIcon(sktype);
        }

        // Analytics event naming the prop id and the selected level, e.g. Buyprops:Type_4:Level_12
        // for a dropper bought on level 12.
        DataManager.Instance.GAEvent("Buyprops:Type_" + id + ":Level_" + DataManager.iSelectNowLv);

        // Closes after 2.5 seconds so the reward animation started above can play.
        StartCoroutine(_CloseAnimation());
    }


    public IEnumerator _CloseAnimation()
    {
        yield return new WaitForSeconds(2.5f);

        UI.Instance.ClosePanel(true);
    }

    /// <summary>
    /// 关闭道具购买界面
    /// </summary>
    public override void OnS_Close()
    {
        UI.Instance.ClosePanel(true);
    }

    /// <summary>
    /// Rewrites GoldTexts with the current gold balance each time the panel resumes.
    /// </summary>
    public override void OnResume()
    {
        int gold = int.Parse(UserManager.Instance.getGold().ToString());
        GoldTexts.text = gold.ToString();
    }
    #endregion
}
