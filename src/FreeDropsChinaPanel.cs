using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class FreeDropsChinaPanel : FreeDropsChinaPanelBase
{
    public static FreeDropsChinaPanel panel;

    //该面板的操作栏
    public GameObject EnterBtn;
    public Image OpenSkillImg;
    public Text TextCount;
    public Text FreeDropsUITitle;
    public Text FreeDropsUIBtn;

    private int RewardID = 1;

    //初始化UI时调用
    public override void InitUI()
    {
        panel = this;
        string str1 = "12:00";
        string str2 = "12:30";
		string str3 = "20:00";
		string str4 = "20:30";
		TimeSpan ts1 = DateTime.Parse(str1).TimeOfDay;
        TimeSpan ts2 = DateTime.Parse(str2).TimeOfDay;
        TimeSpan ts3 = DateTime.Parse(str3).TimeOfDay;
        TimeSpan ts4 = DateTime.Parse(str4).TimeOfDay;
        DateTime now = DateTime.Now;
        TimeSpan ts = now.TimeOfDay;

        if (ts > ts1 && ts < ts2)
        {
			RewardID = 13;
			TextCount.text = "x2";
			OpenSkillImg.sprite = Util.GetResourcesSprite("Img/ShowIcon/boosters_icon_" + RewardID, 284, 200);
        }
        else if(ts > ts3 && ts < ts4)
        {
            
            int _iRoute = UnityEngine.Random.Range(1, 100);
            if (_iRoute > 40)
            {
                RewardID = 11;
            }
            else if (_iRoute > 20)
            {
                RewardID = 10;
            }
			else
			{
				RewardID = 9;
			}
			OpenSkillImg.sprite = Util.GetResourcesSprite("Img/ShowIcon/boosters_icon_" + RewardID, 284, 200);
        }
    }


    public override void OnRetrytBtn()
    {
        string str1 = "12:00";
        string str2 = "12:30";
		string str3 = "20:00";
		string str4 = "20:30";

        TimeSpan ts1 = DateTime.Parse(str1).TimeOfDay;
        TimeSpan ts2 = DateTime.Parse(str2).TimeOfDay;
        TimeSpan ts3 = DateTime.Parse(str3).TimeOfDay;
        TimeSpan ts4 = DateTime.Parse(str4).TimeOfDay;
        DateTime now = DateTime.Now;
        TimeSpan ts = now.TimeOfDay;

        string nowTimeSY = Util.getInterNetTime();

        if (ts > ts1 && ts < ts2)
        {
			int ilvAM=DataManager.Instance.GetDBKey("FreeDropsChinaUIAM"+ nowTimeSY,0);

			if(ilvAM==0)
			{
				DataManager.Instance.SaveDBKey("FreeDropsChinaUIAM" + nowTimeSY, 1);
				PayManager.pay.buyForIDSendRewardNoShow(RewardID, 2);

				List<int> iIdTmpList = new List<int>();
				List<int> iCountList = new List<int>();
				iIdTmpList.Add(RewardID);
				iCountList.Add(2);

				BaseUIAnimation.action.ShowProp(iIdTmpList, iCountList, null);
			}
            
        }

		if (ts > ts3 && ts < ts4)
		{
			int ilvPM=DataManager.Instance.GetDBKey("FreeDropsChinaUIPM"+ nowTimeSY,0);

			if(ilvPM==0)
			{
				DataManager.Instance.SaveDBKey("FreeDropsChinaUIPM" + nowTimeSY, 1);
				PayManager.pay.buyForIDSendRewardNoShow(RewardID, 1);

				List<int> iIdTmpList = new List<int>();
				List<int> iCountList = new List<int>();
				iIdTmpList.Add(RewardID);
				iCountList.Add(1);

				BaseUIAnimation.action.ShowProp(iIdTmpList, iCountList, null);
			}

		}

        if (LevelSceneUI.action)
        {
            LevelSceneUI.action.ResBtnChina();
        }

        UI.Instance.ClosePanel(true);
    }
}
