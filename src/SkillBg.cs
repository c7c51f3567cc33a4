/*
 * Shows and hides a skill overlay made of a dark mask, one icon for the chosen skill and a
 * localized remark text. OpenSkill shows the mask and this object. ShowSkillIcon turns on the icon
 * and fills in the remark. CloseSkill undoes both, with or without animations from
 * BaseUIAnimation.action. Other code reaches the overlay through the static action field, which is
 * set in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using BrameVo;

public class SkillBg : MonoBehaviour
{
    public static SkillBg action;
    public GameObject maskBg;
    public GameObject game_icon_spoon;
    public GameObject game_icon_brush;
    public GameObject game_icon_dropper;
    public GameObject game_icon_xipai;
    public GameObject game_icon_cream;
    public GameObject game_remark;
    public Text SKILLREMARK;

    void Start()
    {
        // Registered before the overlay is hidden. Passing false skips the close animations, so
        // the overlay starts hidden at once.
        action = this;
        CloseSkill(false);
        InitLanguageFont();
    }
    public void InitLanguageFont()
    {

    }
    void Update()
    {

    }
    //刷新顯示技能包
    public void ShowSkillIcon(Put_SkillType put_SkillType)
    {
        // Nothing is shown without the animation component.
        if (!BaseUIAnimation.action) return;
        // Remark numbers are spoon 1, dropper 2, brush 3, xipai 4 and cream 5. An unmatched type
        // keeps 0 and loads SKILLREMARK0. Icons that were shown earlier are not hidden here.
        int type = 0;

        if (put_SkillType == Put_SkillType.skill_spoon)
        {

            game_icon_spoon.SetActive(true);
            BaseUIAnimation.action.OpenSkillIcon(game_icon_spoon.gameObject);
            type = 1;

        }
        else if (put_SkillType == Put_SkillType.skill_brush)
        {
            game_icon_brush.SetActive(true);
            BaseUIAnimation.action.OpenSkillIcon(game_icon_brush.gameObject);
            type = 3;
        }
        else if (put_SkillType == Put_SkillType.skill_dropper)
        {
            game_icon_dropper.SetActive(true);
            BaseUIAnimation.action.OpenSkillIcon(game_icon_dropper.gameObject);
            type = 2;
        }
        else if (put_SkillType == Put_SkillType.skill_xipai)
        {
            game_icon_xipai.SetActive(true);
            BaseUIAnimation.action.OpenSkillIcon(game_icon_xipai.gameObject);
            type = 4;
        }
        else if (put_SkillType == Put_SkillType.skill_cream)
        {
            game_icon_cream.SetActive(true);
            BaseUIAnimation.action.OpenSkillIcon(game_icon_cream.gameObject);
            type = 5;
        }

        Singleton<DataManager>.Instance.SetLanguageFont(SKILLREMARK, Singleton<DataManager>.Instance.LanguageColor[0], Singleton<DataManager>.Instance.LanguageColor[0], 0, "SKILLREMARK" + type);

        game_remark.SetActive(true);
    }

    //開啟技能
    public void OpenSkill(bool isPanda = false)
    {
        // Both branches do the same steps, so isPanda does not change the result.
        if (isPanda)
        {

            maskBg.SetActive(true);
            gameObject.SetActive(true);

            BaseUIAnimation.action.OpenSkillblackBackgroundTop(maskBg.gameObject);

        }
        else
        {

            maskBg.SetActive(true);
            gameObject.SetActive(true);

            BaseUIAnimation.action.OpenSkillblackBackgroundTop(maskBg.gameObject);
        }
    }

    //關閉技能
    public void CloseSkill(bool bAnimation = true, bool isPanda = false)
    {
        if (bAnimation)
        {

            BaseUIAnimation.action.CloseSkillblackBackgroundbgTop(maskBg.gameObject);

            // Only the first active icon in this order is animated closed. All icons are
            // deactivated below either way.
            if (game_icon_spoon.active)
            {
                BaseUIAnimation.action.CloseSkillIcon(game_icon_spoon.gameObject);
            }
            else if (game_icon_brush.active)
            {
                BaseUIAnimation.action.CloseSkillIcon(game_icon_brush.gameObject);
            }
            else if (game_icon_dropper.active)
            {
                BaseUIAnimation.action.CloseSkillIcon(game_icon_dropper.gameObject);
            }
            else if (game_icon_xipai.active)
            {
                BaseUIAnimation.action.CloseSkillIcon(game_icon_xipai.gameObject);
            }
            else if (game_icon_cream.active)
            {
                BaseUIAnimation.action.CloseSkillIcon(game_icon_cream.gameObject);
            }
        }
        game_icon_spoon.SetActive(false);
        game_icon_brush.SetActive(false);
        game_icon_xipai.SetActive(false);
        game_icon_dropper.SetActive(false);
        game_icon_cream.SetActive(false);

        gameObject.SetActive(false);

        game_remark.SetActive(false);
    }
}
