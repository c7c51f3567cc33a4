/*
 * Shop window that builds its rows from hidden templates in OnStart and closes only after the
 * close button's press animation has played.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 金币商店: one LSaleGold row per dDataBuyGold row, and (Google) one ByGoogleDaoJu booster row per dDataBuyDaojuGoogle row.
/// </summary>
public class BuyGoldUI : BaseUI
{
    public GameObject GoldParent;
    public GameObject SaleGold;
    public GameObject DaojuParent;
    public GameObject Daoju;
    public GameObject Close_Btn;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.BuyGoldUI;
    }

    public override void OnStart()
    {
        SaleGold.SetActive(false);
        // Gold rows are numbered 1 to the table's row count and stacked 120 units apart downward
        // (row 1 at y = -120, row 2 at y = -240). The row number, not the table key, is passed to
        // InitGoldUI.
        for (int i = 1; i <= Singleton<DataManager>.Instance.dDataBuyGold.Count; i++)
        {
            GameObject row = Instantiate(SaleGold);
            row.name = "SaleGold" + i;
            row.transform.SetParent(GoldParent.transform, false);
            row.transform.localPosition = new Vector3(0, -120 * i, 0);
            row.SetActive(true);
            row.GetComponent<LSaleGold>().InitGoldUI(i);
        }
        Daoju.SetActive(false);
        // Booster rows use the table keys as names and types, and no position is set for them
        // here.
        foreach (string key in Singleton<DataManager>.Instance.dDataBuyDaojuGoogle.Keys)
        {
            GameObject row = Instantiate(Daoju);
            row.name = "Daoju" + key;
            row.transform.SetParent(DaojuParent.transform, false);
            row.SetActive(true);
            row.GetComponent<ByGoogleDaoJu>().SetType(key);
        }
    }

    public void CloseGoldUI()
    {
        // Clicks are ignored while the global click lock is off.
        if (DataManager.bClick == false)
            return;
        BaseUIAnimation.action.ClickButton(Close_Btn);
        // Closing waits btnAnimationTime so the press squash is seen first.
        StartCoroutine(Call_CloseGoldUI(DataManager.btnAnimationTime));
    }

    private IEnumerator Call_CloseGoldUI(float time)
    {
        yield return new WaitForSeconds(time);
        CloseUI();
    }
}
