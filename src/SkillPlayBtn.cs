/*
 * Each booster button shows its stock. When the stock is empty it sends the player to BuySkillUI;
 * otherwise it toggles selection and mirrors it into DataManager's bSelectPlaySkill flag for its
 * id.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One of the three pre-level boosters on the Play panel (ids 9 to 11 are play1 to play3).
/// </summary>
public class SkillPlayBtn : MonoBehaviour
{
    public Text Count;
    public GameObject SelectImg;
    private int skillId;

    public void InitSkill(int id)
    {
        skillId = id;
        SelectImg.SetActive(false);
        Count.text = Singleton<UserManager>.Instance.getSkill(PayManager.SkillOfId(skillId)) + string.Empty;
    }

    public void ClickSkill()
    {
        if (DataManager.bClick == false)
            return;
        SoundController.Sound.playNow("button");
        // 没有道具就去买
        if (Singleton<UserManager>.Instance.getSkill(PayManager.SkillOfId(skillId)) <= 0)
        {
            Singleton<DataManager>.Instance.OpenBuySkillSwitchIconType = PayManager.SkillOfId(skillId);
            // bBuyPlaySkill makes UIManager.CloseUI ask PlayUI to refresh its booster counts when
            // the shop closes.
            Singleton<DataManager>.Instance.bBuyPlaySkill = true;
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.BuySkillUI);
            return;
        }
        // Selection flips with the highlight's current state; for example, id 10 maps to play2 and
        // sets bSelectPlaySkill2.
        bool select = !SelectImg.activeSelf;
        SelectImg.SetActive(select);
        if (skillId == 9)
            Singleton<DataManager>.Instance.bSelectPlaySkill1 = select;
        if (skillId == 10)
            Singleton<DataManager>.Instance.bSelectPlaySkill2 = select;
        if (skillId == 11)
            Singleton<DataManager>.Instance.bSelectPlaySkill3 = select;
    }
}
