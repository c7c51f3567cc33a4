/*
 * Sends purchases and video requests to the Android activity and grants rewards when its callbacks
 * arrive. PayCallBack logs the purchase, then grants each matching China pack, gold row and
 * bundle. VideoCallBack routes a finished video to whichever reward screen is open. Every grant
 * ends in buyForIDSendRewardNoShow, and buyForID wraps it with the reward popup.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Payments and ads are handed to the Java side (currentActivity), which answers through
/// UnitySendMessage to the boot object that holds this; granting what was bought is done here.
/// </summary>
public class PayManager : MonoBehaviour
{
    public static PayManager pay;
    /// <summary>
    /// Stays false until HasVideoCallBack reports "true"; Start only asks for it on Android with
    /// b_isGoolge set.
    /// </summary>
    public bool bhasVideo;

    private void Awake()
    {
        pay = this;
    }

    private void Start()
    {
        if (Application.platform == RuntimePlatform.Android && Singleton<DataManager>.Instance.b_isGoolge)
        {
            Activity().Call("hasVideo");
        }
    }

    private AndroidJavaObject Activity()
    {
        // A fresh UnityPlayer class handle is made on every call to read the current activity.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        return jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public void Pay(string key)
    {
        Activity().Call("Pay", key);
    }

    public void PayChina(string key)
    {
        Activity().Call("PayChina", key);
    }

    //支付成功回调
    public void PayCallBack(string key)
    {
        // These flags are saved before any grant, for every key, even one that no table knows.
        Singleton<DataManager>.Instance.SaveDBKey("PayKeyLog" + key, 1);
        Singleton<DataManager>.Instance.SaveDBKey("db_PayLog", 1);
        Singleton<DataManager>.Instance.SaveDBKey("DBbFirstBuy", 1);
        if (Singleton<DataManager>.Instance.dDataPayGoldChina.ContainsKey(key))
        {
            PayGive(key);
        }
        // The branches are independent, so a key present in several tables is granted by each of
        // them, and every BuyGold row whose PayKey matches counts.
        foreach (Dictionary<string, string> row in Singleton<DataManager>.Instance.dDataBuyGold.Values)
        {
            if (row["PayKey"] == key)
            {
                GiveGold(row);
            }
        }
        if (key == "CandyGoogleLB1" || key == "CandyGoogleLB2")
        {
            Singleton<DataManager>.Instance.SaveDBKey("db_ADFree", 1);
            // LB1 grants three of id 9 (play1) and LB2 three of id 11, with the popup; any open
            // bundle screen is then closed.
            buyForID(key == "CandyGoogleLB1" ? 9 : 11, 3);
            if (BuyDaojuLbUI1.action)
                BuyDaojuLbUI1.action.IECloseUI();
            if (BuyDaojuLbUI2.action)
                BuyDaojuLbUI2.action.IECloseUI();
        }
    }

    public void PayFailCallBack(string key)
    {
        Debug.Log("PayFailCallBack " + key);
    }

    private void GiveGold(Dictionary<string, string> row)
    {
        Singleton<UserManager>.Instance.addGold(int.Parse(row["iNum"]));
        int lives = int.Parse(row["unlimitedlives"]);
        if (lives != 0)
        {
            // A positive value is passed as is; a negative one is negated and divided by 60, so
            // -90 gives 1.5.
            Singleton<UserManager>.Instance.AddLoveInfinite(lives > 0 ? lives : -lives / 60f);
        }
        // Dropper and brush counts go through ids 4 and 3 without the popup; a count of 0 still
        // reaches addSkill.
        buyForIDSendRewardNoShow(4, int.Parse(row["dropper"]));
        buyForIDSendRewardNoShow(3, int.Parse(row["brush"]));
    }

    //金币购买的礼包
    public void PayGive(string key)
    {
        // PayCallBack checks the key first; with an unknown key this indexer throws
        // KeyNotFoundException.
        Dictionary<string, string> row = Singleton<DataManager>.Instance.dDataPayGoldChina[key];
        buyForID(int.Parse(row["iconid"]), int.Parse(row["iCount"]));
    }

    public void buyForID(int id, int count)
    {
        buyForIDSendRewardNoShow(id, count);
        BaseUIAnimation.action.ShowProp(new List<int> { id }, new List<int> { count }, null);
    }

    //道具id: 1 spoon, 2 xipai, 3 brush, 4 dropper, 5 cream, 6/7 one/five lives in the bag, 9-11 play1-3,
    //13 lives at once
    public void buyForIDSendRewardNoShow(int id, int count)
    {
        if (id == 6 || id == 7)
        {
            string key = id == 6 ? "DB_Love1" : "DB_Love5";
            Singleton<DataManager>.Instance.SaveDBKey(key, Singleton<DataManager>.Instance.GetDBKey(key, 0) + count);
        }
        else if (id == 13)
        {
            Singleton<UserManager>.Instance.addPower(count, true);
        }
        else
        {
            // Ids outside the switch in SkillOfId, such as 11, fall through to play3.
            Singleton<UserManager>.Instance.addSkill(SkillOfId(id), count);
        }
    }

    public static Put_SkillType SkillOfId(int id)
    {
        switch (id)
        {
            case 1: return Put_SkillType.skill_spoon;
            case 2: return Put_SkillType.skill_xipai;
            case 3: return Put_SkillType.skill_brush;
            case 4: return Put_SkillType.skill_dropper;
            case 5: return Put_SkillType.skill_cream;
            case 9: return Put_SkillType.play1;
            case 10: return Put_SkillType.play2;
        }
        return Put_SkillType.play3;
    }

    public void HasVideoCallBack(string has)
    {
        bhasVideo = has == "true";
    }

    public void showVideo()
    {
        Activity().Call("showVideo", "0");
    }

    //看完视频的奖励: "1" the Play panel's reward, "2" and a shown lose panel +5 moves, otherwise one play's lives (+1, China +5)
    public void VideoCallBack(string type = "0")
    {
        string day = Util.getInterNetTime();
        // Counts completed videos per value of Util.getInterNetTime, before any reward is given.
        Singleton<DataManager>.Instance.SaveDBKey("GGVideoCallBack" + day, Singleton<DataManager>.Instance.GetDBKey("GGVideoCallBack" + day, 0) + 1);
        // The first open screen in this order takes the reward; type "1" with no PlayUI falls
        // through to the lose screens.
        if (type == "1" && PlayUI.action)
        {
            PlayUI.action.ResultVideo();
        }
        else if (LoseBuyStepPanel.panel)
        {
            LoseBuyStepPanel.panel.VideoBuyFree();
        }
        else if (LoseBuyStepUI.action)
        {
            LoseBuyStepUI.action.BuyMovesByMovieCallback();
        }
        else
        {
            // With no reward screen open, this adds iCutLove lives, plays the reward sound, and
            // closes the top panel when GoogleVideoPanel exists.
            Singleton<UserManager>.Instance.addPower(Singleton<UserManager>.Instance.iCutLove, false);
            SoundController.Sound.playNow("reward");
            if (GoogleVideoPanel.panel)
            {
                UI.Instance.ClosePanel(true);
            }
        }
    }

    public string HasChinaAwardAd(string place)
    {
        return Activity().Call<string>("hasChinaAwardAd", place);
    }

    public void ShowChinaAwardAd(string place)
    {
        Activity().Call("showVideo", place);
    }
}
