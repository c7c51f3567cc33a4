/*
 * Runs the pre-level panel shown before a level starts: it shows earned stars, the level goal text
 * and three skill buttons, and decides what happens when Play is pressed. OnStart resets
 * per-attempt DataManager flags, then fills the view. PlayGame waits out the button animation and
 * calls Call_PlayGame. Call_PlayGame checks lives through UserManager: without enough lives it
 * sends the player to a lives or sale panel; with enough it may show a once-a-day sale through
 * bDayPlayGame, or else close the panel and go on to the level. The static action field lets
 * ResultVideo and other code reach the current instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayUI : BaseUI
{
    /// <summary>
    /// Assigned in OnStart; ResultVideo passes action.gameObject to ShowProp.
    /// </summary>
    public static PlayUI action;
    /// <summary>
    /// Needs at least three entries, because OnStart indexes star[1] and star[2] directly.
    /// </summary>
    public Image[] star;
    public Text TextRemark;
    public Text Common_Start;
    public Text Level_Interface_LevelS;
    public GameObject AdRewardBtn;
    public GameObject Close_Btn;
    public GameObject Play_Btn;
    public GameObject SkillFather;
    public GameObject FacebookRank;
    public GameObject AdRewardBtn2;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.PlayUI;
    }

    /// <summary>
    /// Maps skill ids 9 to 11 onto the children "SkillPlayBtn1" to "SkillPlayBtn3" under
    /// SkillFather, for example i = 9 finds "SkillPlayBtn1" and calls InitSkill(9). A missing child
    /// makes Find return null and the .gameObject access throw.
    /// </summary>
    private void InitSkill()
    {
        Singleton<DataManager>.Instance.bBuyPlaySkill = false;
        for (int i = 9; i <= 11; i++)
        {
            GameObject sKillNode = SkillFather.transform.Find("SkillPlayBtn" + (i - 8))
                .gameObject;
            SkillPlayBtn skill = sKillNode.GetComponent<SkillPlayBtn>();
            skill.InitSkill(i);
        }
    }

    public override void OnStart()
    {
        // Any exception in this block is only logged, so adAwardShow and InitSkill below still
        // run.
        try
        {
            action = this;
            Singleton<DataManager>.Instance.b_openGoolgeVideo = false;
            Singleton<DataManager>.Instance.bSelectPlaySkill1 = false;
            Singleton<DataManager>.Instance.bSelectPlaySkill2 = false;
            Singleton<DataManager>.Instance.bSelectPlaySkill3 = false;
            // The level index is raised to at least 1 before it is used as a storage and table key
            // below.
            if (Singleton<LevelManager>.Instance.iLevelIndex <= 0)
            {
                Singleton<LevelManager>.Instance.iLevelIndex = 1;
            }
            Singleton<DataManager>.Instance.bHaoPin = false;
            InitLanguageFont();
            int starCount = Singleton<DataManager>.Instance.GetDBKey(
                "DB_LevelStar_" + Singleton<LevelManager>.Instance.iLevelIndex,
                0
            );
            // Stars are hidden from the end by the saved count under "DB_LevelStar_<level>". A
            // count of 0 hides all of them, 1 hides star[1] and star[2], 2 hides star[2], and any
            // other value leaves every star shown.
            if (starCount == 0)
            {
                for (int i = 0; i < star.Length; i++)
                {
                    star[i].enabled = false;
                }
            }
            else if (starCount == 1)
            {
                star[1].enabled = false;
                star[2].enabled = false;
            }
            else if (starCount == 2)
            {
                star[2].enabled = false;
            }
            BaseUIAnimation.action.CreateButton(Play_Btn.gameObject, true);
        }
        catch (Exception ex)
        {
            Debug.Log(" OnStart Play  err " + ex);
        }
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            adAwardShow(true);
        }
        else
        {
            adAwardShow(false);
        }
        InitSkill();
    }

    /// <summary>
    /// Below level 20 the ad reward button is hidden; from level 20 up it is left as the scene set
    /// it.
    /// </summary>
    public void adAwardShow(bool isshow)
    {
        if (Singleton<LevelManager>.Instance.iLevelIndex < 20)
        {
            AdRewardBtn.SetActive(false);
            return;
        }
    }

    /// <summary>
    /// On Android with b_isGoolge set, it calls "showVideo" with argument "1" on the current Unity
    /// activity through the Java bridge. In the Windows editor it grants the reward at once through
    /// ResultVideo.
    /// </summary>
    public void RewardBtnClick()
    {
        if (
            Application.platform == RuntimePlatform.Android
            && Singleton<DataManager>.Instance.b_isGoolge
        )
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("showVideo", new object[] { "1" }); //    实现调用jar的方法
        }
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            ResultVideo();
        }
    }

    /// <summary>
    /// Raises badrewardadd3, then shows one unit of prop id 30 with the reward sound and hides the
    /// reward button again for levels below 20.
    /// </summary>
    public void ResultVideo()
    {
        Singleton<DataManager>.Instance.badrewardadd3 = true;
        List<int> id = new List<int>();
        List<int> cout = new List<int>();
        id.Add(30);
        cout.Add(1);
        SoundController.Sound.playNow("reward");
        BaseUIAnimation.action.ShowProp(id, cout, action.gameObject);
        adAwardShow(false);
    }

    public void InitLanguageFont()
    {
        Singleton<DataManager>.Instance.SetLanguageFont(
            Common_Start,
            Singleton<DataManager>.Instance.LanguageColor[0],
            Singleton<DataManager>.Instance.LanguageColor[2],
            0,
            "Common_Start",
            "Public"
        );
        Singleton<DataManager>.Instance.SetLanguageFont(
            Level_Interface_LevelS,
            Singleton<DataManager>.Instance.LanguageColor[0],
            Singleton<DataManager>.Instance.LanguageColor[2],
            0.2f,
            "Level_Interface_Level",
            "Public"
        );

        // The level's row in dDataLevelSelect is keyed by the level index as a string; its "type"
        // field picks the "Level_Type_<type>" goal text.
        int type = int.Parse(
            Singleton<DataManager>
                .Instance
                .dDataLevelSelect[string.Empty + Singleton<LevelManager>.Instance.iLevelIndex][
                    "type"
                ]
                .ToString()
        );
        // SetLanguageFont runs before the text is assigned below, so the substituted string is
        // what stays on TextRemark.
        Singleton<DataManager>.Instance.SetLanguageFont(
            TextRemark,
            Singleton<DataManager>.Instance.LanguageColor[3],
            Singleton<DataManager>.Instance.LanguageColor[3],
            0,
            "Level_Type_" + type,
            "Public"
        );
        string Reaminstr = Singleton<DataManager>.Instance.dDataLanguage[
            "Level_Type_" + type.ToString()
        ][DataManager.Language];
        // Types up to 4, type 7 and type 8 put the level's "iNumber" in place of "%s". For
        // example, a type 2 level with iNumber 30 turns "%s" into "30"; other types keep the
        // template as is.
        if (type <= 4 || type == 7)
        {
            int d = int.Parse(
                Singleton<DataManager>
                    .Instance
                    .dDataLevelSelect[string.Empty + Singleton<LevelManager>.Instance.iLevelIndex][
                        "iNumber"
                    ]
                    .ToString()
            );
            Reaminstr = Reaminstr.Replace("%s", d + string.Empty);
        }
        if (type == 8)
        {
            int d = int.Parse(
                Singleton<DataManager>
                    .Instance
                    .dDataLevelSelect[string.Empty + Singleton<LevelManager>.Instance.iLevelIndex][
                        "iNumber"
                    ]
                    .ToString()
            );
            Reaminstr = Reaminstr.Replace("%s", d + string.Empty);
        }
        // "BR" markers in the language text become line breaks.
        Reaminstr = Reaminstr.Replace("BR", "\n");
        TextRemark.text = Reaminstr;

        string LevelTxt = Singleton<DataManager>.Instance.dDataLanguage[
            "Level_Interface_Level"
        ][DataManager.Language];
        // The "%s" in the level title becomes the level index, for example level 12 gives the
        // template with "12".
        LevelTxt = LevelTxt.Replace("%s", Singleton<LevelManager>.Instance.iLevelIndex + string.Empty);
        Level_Interface_LevelS.text = LevelTxt;
    }

    protected override void OnAwake()
    {
        base.OnAwake();
    }

    void Update() { }

    #region 播放动画 关闭界面

    protected override void OnRelease()
    {
        base.OnRelease();
    }

    public void Play_CloseUI()
    {
        if (DataManager.bClick == false)
            return;

        BaseUIAnimation.action.ClickButton(Close_Btn.gameObject);
        StartCoroutine(Call_CloseUI(DataManager.btnAnimationTime));
    }

    private IEnumerator Call_CloseUI(float time)
    {
        yield return new WaitForSeconds(time);
        CloseUI();
    }

    /// <summary>
    /// Lives are short only when power is below the cost iCutLove and the unlimited-lives value is
    /// 0 or less. The branches below are tried in order, and only the last one opens BuyLivesUI.
    /// </summary>
    private IEnumerator Call_PlayGame(float time)
    {
        yield return new WaitForSeconds(time);

        if (
            Singleton<UserManager>.Instance.getPower()
                < Singleton<UserManager>.Instance.iCutLove
            && Singleton<UserManager>.Instance.getLoveInfinite() <= 0
        )
        {
            // The lives panel is chosen only when b_isGoolge is set, more than 26 levels are
            // passed, "db_PayLog" is 0, PayManager reports a video, and the counter stored under
            // "GGVideoCallBack" plus the internet time is 2 or less.
            if (
                Singleton<DataManager>.Instance.b_isGoolge
                && Singleton<UserManager>.Instance.iNowPassLevelID > 26
                && Singleton<DataManager>.Instance.GetDBKey("db_PayLog", 0) == 0
                && PayManager.pay.bhasVideo
                && Singleton<DataManager>.Instance.GetDBKey(
                    "GGVideoCallBack" + Util.getInterNetTime()
                ) <= 2
            )
            {
                CloseUI();

                UI.Instance.OpenPanel(UIPanelType.Lives, null);
            }
            else if (
                InitGame.isChina
                && Singleton<DataManager>.Instance.GetDBKey(
                    "DB_OPenSaleKey4" + Util.GetNowTime_Day()
                ) < 2
            )
            {
                // Today's counter is read again and raised by one before SaleChina opens with
                // iSaleKey 4, so with the "< 2" test above this path opens at most twice a day.
                string now = Util.GetNowTime_Day();
                int counttime = Singleton<DataManager>.Instance.GetDBKey("DB_OPenSaleKey4" + now);
                Singleton<DataManager>.Instance.SaveDBKey(
                    "DB_OPenSaleKey4" + now,
                    counttime + 1
                );
                CloseUI();
                Singleton<DataManager>.Instance.iSaleKey = 4;
                UI.Instance.OpenPanel(UIPanelType.SaleChina, null);
            }
            else
            {
                Debug.Log("Call_PlayGame ======  3");
                EnumUIType[] UIS = new EnumUIType[2];
                UIS[0] = EnumUIType.BuyLivesUI;
                Singleton<UIManager>.Instance.OpenUI(UIS);
                CloseUI();
            }
        }
        else
        {
            // A true result means bDayPlayGame has already set up a sale offer, so the panel only
            // closes and the level-start path below is skipped.
            if (bDayPlayGame())
            {
                CloseUI();
            }
            else
            {
                // With local level data, isNetLoadOver is cleared before LoadLevelData runs, and
                // only then is the panel closed and its close animation played.
                if (DataManager.isLocalDataLeve)
                {
                    LevelManager.isNetLoadOver = false;
                    Singleton<LevelManager>.Instance.LoadLevelData(false, string.Empty); //加载数据
                }
                CloseUI();
                BaseUIAnimation.action.ClosePlayUI(gameObject);
            }
        }
    }

    /// <summary>
    /// Returns false unless InitGame.isChina is set and at least 20 levels are passed; past that
    /// gate it always clears OpenSaleChina. On the first call of a day (key
    /// "bDayPlayGame&lt;day&gt;" still 0) it picks iSaleKey 8 if any play skill is selected, or 6
    /// otherwise. It then stores 1, raises OpenSaleChina and returns true; later calls that day
    /// return false.
    /// </summary>
    public bool bDayPlayGame()
    {
        if (InitGame.isChina == false)
        {
            return false;
        }

        if (Singleton<UserManager>.Instance.iNowPassLevelID < 20)
        {
            return false;
        }

        Singleton<DataManager>.Instance.OpenSaleChina = false;

        string now = Util.GetNowTime_Day();
        int value = Singleton<DataManager>.Instance.GetDBKey("bDayPlayGame" + now);
        if (value == 0)
        {
            if (
                Singleton<DataManager>.Instance.bSelectPlaySkill1
                || Singleton<DataManager>.Instance.bSelectPlaySkill2
                || Singleton<DataManager>.Instance.bSelectPlaySkill3
            )
            {
                Singleton<DataManager>.Instance.iSaleKey = 8; //打开超值大礼包
            }
            else
            {
                Singleton<DataManager>.Instance.iSaleKey = 6; //打开入门游戏礼包
            }

            Singleton<DataManager>.Instance.SaveDBKey("bDayPlayGame" + now, 1);
            Singleton<DataManager>.Instance.OpenSaleChina = true;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Ignored while DataManager.bClick is false; otherwise it animates the Play button and defers
    /// the start check by DataManager.btnAnimationTime seconds.
    /// </summary>
    public void PlayGame()
    {
        if (DataManager.bClick == false)
            return;
        BaseUIAnimation.action.ClickButton(Play_Btn.gameObject);
        StartCoroutine(Call_PlayGame(DataManager.btnAnimationTime));
    }

    #endregion
}
