/*
 * Offers a free booster during two daily windows by local clock, 12:00 to 12:30 and 20:00 to
 * 20:30, with both ends excluded. InitUI picks RewardID and its icon. The button grants that
 * reward once per window per day, using a key built from the date string of Util.getInterNetTime.
 */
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

    /// <summary>
    /// Default reward when the panel opens outside both windows; the button then grants nothing,
    /// since neither window check passes.
    /// </summary>
    private int RewardID = 1;

    //初始化UI时调用
    public override void InitUI()
    {
        panel = this;
        string sNoonStart = "12:00";
        string sNoonEnd = "12:30";
		string sEveningStart = "20:00";
		string sEveningEnd = "20:30";
		TimeSpan tsNoonStart = DateTime.Parse(sNoonStart).TimeOfDay;
        TimeSpan tsNoonEnd = DateTime.Parse(sNoonEnd).TimeOfDay;
        TimeSpan tsEveningStart = DateTime.Parse(sEveningStart).TimeOfDay;
        TimeSpan tsEveningEnd = DateTime.Parse(sEveningEnd).TimeOfDay;
        DateTime now = DateTime.Now;
        TimeSpan ts = now.TimeOfDay;

        // The noon window always gives RewardID 13 with a count of 2.
        if (ts > tsNoonStart && ts < tsNoonEnd)
        {
			RewardID = 13;
			TextCount.text = "x2";
			OpenSkillImg.sprite = Util.GetResourcesSprite("Img/ShowIcon/boosters_icon_" + RewardID, 284, 200);
        }
        else if(ts > tsEveningStart && ts < tsEveningEnd)
        {
            
            // Range(1, 100) with ints yields 1 to 99: 41 to 99 gives 11 (59 of 99 values), 21 to
            // 40 gives 10, and 1 to 20 gives 9.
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
        string sNoonStart = "12:00";
        string sNoonEnd = "12:30";
		string sEveningStart = "20:00";
		string sEveningEnd = "20:30";

        TimeSpan tsNoonStart = DateTime.Parse(sNoonStart).TimeOfDay;
        TimeSpan tsNoonEnd = DateTime.Parse(sNoonEnd).TimeOfDay;
        TimeSpan tsEveningStart = DateTime.Parse(sEveningStart).TimeOfDay;
        TimeSpan tsEveningEnd = DateTime.Parse(sEveningEnd).TimeOfDay;
        DateTime now = DateTime.Now;
        TimeSpan ts = now.TimeOfDay;

        // Combined with the AM and PM prefixes to form the per-day claim keys.
        string nowTimeSY = Util.getInterNetTime();

        if (ts > tsNoonStart && ts < tsNoonEnd)
        {
			// The flag is saved before the reward is granted, so a second press in the same window
			// finds 1 and skips the reward.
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

		if (ts > tsEveningStart && ts < tsEveningEnd)
		{
			int ilvPM=DataManager.Instance.GetDBKey("FreeDropsChinaUIPM"+ nowTimeSY,0);

			if(ilvPM==0)
			{
				DataManager.Instance.SaveDBKey("FreeDropsChinaUIPM" + nowTimeSY, 1);
				// The evening window grants one unit of the randomly chosen reward.
				PayManager.pay.buyForIDSendRewardNoShow(RewardID, 1);

				List<int> iIdTmpList = new List<int>();
				List<int> iCountList = new List<int>();
				iIdTmpList.Add(RewardID);
				iCountList.Add(1);

				BaseUIAnimation.action.ShowProp(iIdTmpList, iCountList, null);
			}

		}

        // Lets the level scene refresh its button, then closes whether or not anything was
        // granted.
        if (LevelSceneUI.action)
        {
            LevelSceneUI.action.ResBtnChina();
        }

        UI.Instance.ClosePanel(true);
    }
}
