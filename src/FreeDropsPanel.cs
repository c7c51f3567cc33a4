/*
 * Shows the free booster given by DataManager.Instance.FreeDropsID and FreeDropsCount with
 * localized texts. The button closes the panel 0.2 seconds later, and nothing is granted here.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using System.Collections.Generic;

public class FreeDropsPanel : FreeDropsPanelBase
{
    public static FreeDropsPanel panel;
    

    //该面板的操作栏
    public Image OpenSkillImg;
    public Text TextCount;
    public Text FreeDropsUITitle;
    public Text FreeDropsUIBtn;


    //初始化UI时调用
    public override void InitUI()
    {
        panel = this;

        DataManager.Instance.SetLanguageFont(FreeDropsUITitle, DataManager.Instance.LanguageColor[3], DataManager.Instance.LanguageColor[3], 0, "FreeDropsUITitle", "Public");
        DataManager.Instance.SetLanguageFont(FreeDropsUIBtn, DataManager.Instance.LanguageColor[3], DataManager.Instance.LanguageColor[3], 0, "FreeDropsUIBtn", "Public");

        OpenSkillImg.sprite = Util.GetResourcesSprite("Img/ShowIcon/boosters_icon_" + DataManager.Instance.FreeDropsID, 284, 200);
        TextCount.text = "X" + DataManager.Instance.FreeDropsCount.ToString();
    }

    public override void OnRetryt_Button()
    {
        StartCoroutine(IECloseFreeDrops());
    }

    /// <summary>
    /// Short delay before closing, so the button press can be seen.
    /// </summary>
    IEnumerator IECloseFreeDrops()
    {
        yield return new WaitForSeconds(0.2f);
        UI.Instance.ClosePanel(true);
    }
}
