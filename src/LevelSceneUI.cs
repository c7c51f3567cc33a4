using Facebook.Unity;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class LevelSceneUI : BaseUI
{
    public static LevelSceneUI action;
    public Text GoldText;
    public Text LivesText;
    public GameObject LevelParent;
    public GameObject LevelBtn;
    public GameObject people;
    public GameObject FriendIcon;
    public GameObject FreeDropsChinaBtn;
    /// The time of day the gift windows are read at (a test may set another).
    public static System.Func<System.TimeSpan> TimeOfDay = () => System.DateTime.Now.TimeOfDay;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.LevelSceneUI;
    }

    protected override void OnAwake()
    {
        base.OnAwake();
        action = this;
    }

    public override void OnStart()
    {
        LevelBtn.SetActive(false);
        int nowLv = Singleton<UserManager>.Instance.iNowPassLevelID + 1;
        for (int lv = 1; Singleton<DataManager>.Instance.dDataLevelSelect.ContainsKey(lv + string.Empty); lv++)
        {
            GameObject btn = Instantiate(LevelBtn);
            btn.name = lv + string.Empty;
            btn.transform.SetParent(LevelParent.transform, false);
            btn.transform.localPosition = new Vector3(lv % 2 == 0 ? 100 : -100, lv * 150, 0);
            btn.SetActive(true);
            SelcetLevel level = btn.GetComponent<SelcetLevel>();
            level.SetiNoImage(lv);
            int star = Singleton<DataManager>.Instance.GetDBKey("DB_LevelStar_" + lv, 0);
            // 过关后回到地图: the level just won pops its stars in
            if (PassLevel.isWinFlag && lv == DataManager.iSelectNowLv)
            {
                for (int i = 0; i < level.starLv.Length; i++)
                {
                    level.starLv[i].enabled = false;
                }
                level.StarAni(star);
            }
            else
            {
                level.SetStarLv(star);
            }
            if (lv == nowLv)
            {
                people.transform.localPosition = btn.transform.localPosition + new Vector3(0, 60, 0);
            }
        }
        PassLevel.isWinFlag = false;
        ChallengeObj.TakeChallenges();
        ShowFriends();
        RefreshUI();
        ResBtnChina();
        // 重玩: the lose and exit screens come back here to open the level again
        if (Singleton<DataManager>.Instance.bReplay)
        {
            Singleton<DataManager>.Instance.bReplay = false;
            DataManager.iSelectNowLv = Singleton<DataManager>.Instance.iReplay;
            Singleton<LevelManager>.Instance.iLevelIndex = Singleton<DataManager>.Instance.iReplay;
            UI.Instance.OpenPanel(UIPanelType.Play, null);
        }
    }

    //地图上的按钮
    public void OpenPanel(UIPanelType type)
    {
        // the map has no button for the GM panel (CdKey2Panel): DebugKey opens it from behind the remote switch
        if (DataManager.bClick == false || type == UIPanelType.CdKey)
            return;
        SoundController.Sound.playNow("button");
        UI.Instance.OpenPanel(type, null);
    }

    public void OpenUI(EnumUIType type)
    {
        // the map has no button for the GM screen (CdKeyUI): it is reached only from behind the remote switch
        if (DataManager.bClick == false || type == EnumUIType.CdKeyUI)
            return;
        SoundController.Sound.playNow("button");
        Singleton<UIManager>.Instance.OpenUI(type);
    }

    //好友头像: signed in, each friend's face sits at the level the friend has reached
    public void ShowFriends()
    {
        if (!FB.IsLoggedIn)
            return;
        FB.API("/me/friends", HttpMethod.GET, result =>
        {
            JsonData data = JsonMapper.ToObject(result.RawResult)["data"];
            for (int i = 0; i < data.Count; i++)
            {
                Transform btn = data[i].ContainsKey("level") ? LevelParent.transform.Find(data[i]["level"].ToString()) : null;
                if (btn == null)
                    continue;
                GameObject icon = Instantiate(FriendIcon);
                icon.transform.SetParent(btn, false);
                icon.SetActive(true);
                FaceBookLevelIcon face = icon.GetComponent<FaceBookLevelIcon>();
                face.SetHaedIcon(data[i]["id"].ToString());
                face.SetName(data[i]["name"].ToString());
            }
        });
    }

    //生命随时间恢复, lives from friends: the counts follow the profile
    private void Update()
    {
        RefreshUI();
        // The lives purchase screen follows a declined video offer.
        if (Singleton<DataManager>.Instance.bBuyLivesUI)
        {
            Singleton<DataManager>.Instance.bBuyLivesUI = false;
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.BuyLivesUI);
        }
    }

    public void RefreshUI()
    {
        GoldText.text = Singleton<UserManager>.Instance.getGold() + string.Empty;
        if (Singleton<UserManager>.Instance.getLoveInfinite() > 0)
        {
            LivesText.text = "∞";
        }
        else
        {
            LivesText.text = Singleton<UserManager>.Instance.getPower() + string.Empty;
        }
    }

    //免费礼物 (Google): DataManager.FreeDropsID x FreeDropsCount in the China gift's windows, shown by FreeDropsPanel
    public void OpenFreeDrops()
    {
        string key = FreeDropsKey("FreeDropsUI", TimeOfDay());
        if (key == null)
            return;
        Singleton<DataManager>.Instance.SaveDBKey(key, 1);
        PayManager.pay.buyForIDSendRewardNoShow(Singleton<DataManager>.Instance.FreeDropsID, Singleton<DataManager>.Instance.FreeDropsCount);
        OpenPanel(UIPanelType.FreeDrops);
    }

    //the gift windows 12:00-12:30 (AM) and 20:00-20:30 (PM), once each a day: the key of the gift still to take at that time, or null
    public static string FreeDropsKey(string name, System.TimeSpan ts)
    {
        string half = ts > new System.TimeSpan(12, 0, 0) && ts < new System.TimeSpan(12, 30, 0) ? "AM"
            : ts > new System.TimeSpan(20, 0, 0) && ts < new System.TimeSpan(20, 30, 0) ? "PM" : null;
        string key = name + half + Util.getInterNetTime();
        return half != null && Singleton<DataManager>.Instance.GetDBKey(key, 0) == 0 ? key : null;
    }

    public void ResBtnChina()
    {
        FreeDropsChinaBtn.SetActive(InitGame.isChina && FreeDropsKey("FreeDropsChinaUI", System.DateTime.Now.TimeOfDay) != null);
    }
}
