/*
 * Shows the current China sale from its PayGoldChina row and sends that row's key to
 * PayManager.PayChina. PayCallBack later finds the same key in dDataPayGoldChina and grants the
 * item through PayGive.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 礼包 (China): the sale DataManager.iSaleKey names (4 lives, 6 starter, 8 value pack), shown from its
/// PayGoldChina row; paying goes to the billing side with that row's key.
/// </summary>
public class SaleChinaUI : BaseUI
{
    public Text SaleTitle;
    public Text PayMoneyText;
    public GameObject IconParent;
    public GameObject SaleIcon;
    public GameObject Pay_Btn;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.SaleChinaUI;
    }

    private string Key()
    {
        int sale = Singleton<DataManager>.Instance.iSaleKey;
        // Maps the sale to its row key: 4 gives "3", 6 gives "1", and anything else gives "2".
        // OnStart and Pay both use it, so the row shown is the row paid for.
        return sale == 4 ? "3" : sale == 6 ? "1" : "2";
    }

    public override void OnStart()
    {
        SaleIcon.SetActive(false);
        SaleTitle.text = Singleton<DataManager>.Instance.dDataLanguage["SaleChina" + Singleton<DataManager>.Instance.iSaleKey][DataManager.Language];
        var row = Singleton<DataManager>.Instance.dDataPayGoldChina[Key()];
        PayMoneyText.text = row["money"];
        // The hidden SaleIcon is a template; a clone is parented with its local values kept and
        // then shown.
        GameObject icon = Instantiate(SaleIcon);
        icon.transform.SetParent(IconParent.transform, false);
        icon.SetActive(true);
        SalePay_Icon sale = icon.GetComponent<SalePay_Icon>();
        sale.SetBg(0);
        sale.SetIcon(int.Parse(row["iconid"]));
        sale.SetName(row["remark"]);
        sale.SetNumber("x" + row["iCount"]);
    }

    public void Pay()
    {
        if (DataManager.bClick == false)
            return;
        BaseUIAnimation.action.ClickButton(Pay_Btn);
        PayManager.pay.PayChina(Key());
        CloseUI();
    }

    public void Close()
    {
        CloseUI();
    }
}
