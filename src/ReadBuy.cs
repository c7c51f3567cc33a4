/*
 * Runs the shop confirmation popup for one skill purchase. OnStart copies the pending purchase
 * from the DataManager Buy* fields into the labels, icon and price. Buy pays with gold or with
 * cnGb, depending on bBuySkillType. After a successful payment it grants the items through
 * PayManager.buyForID, refreshes LevelSceneUI and closes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 商店购买弹出窗口
/// </summary>
public class ReadBuy : BaseUI
{
    public Text SkillName; //技能名字

    public Text SkillRemark; //技能描述

    public Text SkillCount; //技能数量

    public Text SkillMoney; //技能价格

    public Image SkillIcon;

    public Image BuyIcon;

    public Sprite GbIcon;

    public GameObject BuyBtn;

    public GameObject CloseBtn;

    //是否为RMB购买
    private bool bType;

    //购买技能的索引
    public int iSkillIndex;

    //购买技能的id
    public int iSkillId;

    /// <summary>
    /// A one-shot latch that OnStart resets. Buy clears it on the first press, so any later press
    /// before the next OnStart only shows the Gold_Less toast.
    /// </summary>
    private bool benter = true;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.ReadBuy;
    }

    public override void OnStart()
    {
        benter = true;
        //根据购买技能的类型判断界面显示什么样的数据
        iSkillIndex = Singleton<DataManager>.Instance.BuySkillIndex;
        iSkillId = Singleton<DataManager>.Instance.BuySkillId;
        Singleton<DataManager>.Instance.AutoSetFont(SkillName);
        Singleton<DataManager>.Instance.AutoSetFont(SkillRemark);
        Singleton<DataManager>.Instance.AutoSetFont(SkillCount);
        Singleton<DataManager>.Instance.AutoSetFont(SkillMoney);
        SkillName.text = Singleton<DataManager>.Instance.BuySkillName;
        SkillRemark.text = Singleton<DataManager>.Instance.BuySkillIntro;
        // The icon path is built from the skill index, for example index 3 loads
        // "Img/ShowIcon/boosters_icon_3".
        SkillIcon.sprite = Util.GetResourcesSprite(
            "Img/ShowIcon/boosters_icon_" + iSkillIndex,
            284,
            200
        );
        SkillCount.text = "x" + Singleton<DataManager>.Instance.BuySkillCount;
        SkillMoney.text = Singleton<DataManager>.Instance.BuySkillMoney.ToString();
        // Prices of 10000 or more, that is five digits or more, shift both the price text and the
        // currency icon 30 local units left.
        if (Singleton<DataManager>.Instance.BuySkillMoney >= 10000)
        {
            SkillMoney.transform.localPosition -= new Vector3(30, 0, 0);
            BuyIcon.transform.localPosition -= new Vector3(30, 0, 0);
        }
        // The GbIcon sprite replaces the currency icon for cnGb purchases, and always outside
        // InitGame.isChina.
        if (Singleton<DataManager>.Instance.bBuySkillType || !InitGame.isChina)
        {
            BuyIcon.sprite = GbIcon;
        }
    }

    public void Buy()
    {
        // 本地购买
        if (!benter)
        {
            string txt = Singleton<DataManager>.Instance.dDataLanguage["Gold_Less"][
                DataManager.Language
            ];
            GameController.Instance.ShowToast(txt);
            return;
        }
        benter = false;
        // Gold path: if gold is short, it shows the toast and returns before anything is charged
        // or granted, with the latch already cleared.
        if (!Singleton<DataManager>.Instance.bBuySkillType)
        {
            if (
                Singleton<UserManager>.Instance.getGold()
                < Singleton<DataManager>.Instance.BuySkillMoney
            )
            {
                string txt = Singleton<DataManager>.Instance.dDataLanguage["Gold_Less"][
                    DataManager.Language
                ];
                GameController.Instance.ShowToast(txt);
                return;
            }
            Singleton<UserManager>.Instance.delGold(
                Singleton<DataManager>.Instance.BuySkillMoney
            );
            //初始化
            if (!InitGame.isChina)
            {
                // Outside InitGame.isChina, after gold is taken, any of the six "DB_BuyInitlist0"
                // to "DB_BuyInitlist5" slots that holds this skill id is reset to 0.
                UI.Instance.ClosePanel(true, false);
                for (int i = 0; i < 6; i++)
                {
                    int index = Singleton<DataManager>.Instance.GetDBKey("DB_BuyInitlist" + i, 0);
                    if (index == iSkillId)
                    {
                        Singleton<DataManager>.Instance.SaveDBKey("DB_BuyInitlist" + i, 0);
                    }
                }
                
            }
                
        }
        else
        {
            // cnGb path: if the balance is short, it returns with no message and nothing granted.
            if (
                Singleton<UserManager>.Instance.GetcnGb()
                < Singleton<DataManager>.Instance.BuySkillMoney
            )
            {
                return;
            }
            Singleton<UserManager>.Instance.UsecnGb(Singleton<DataManager>.Instance.BuySkillMoney);
        }
        // Reached only after payment succeeds on either path; the items are granted by skill index
        // and count before the level scene view is refreshed.
        PayManager.pay.buyForID(
            Singleton<DataManager>.Instance.BuySkillIndex,
            Singleton<DataManager>.Instance.BuySkillCount
        );
        LevelSceneUI.action.RefreshUI();
        CloseUI();
        
    }

    public void Update() { }

    protected override void OnAwake()
    {
        base.OnAwake();
    }

    protected override void OnRelease()
    {
        base.OnRelease();
    }
}
