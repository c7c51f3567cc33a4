/*
 * Panel offering a rewarded video. Its button picks a path by platform: Windows editor and player
 * runs call PayManager's video callback directly, the isChina build asks PayManager for the state
 * of the "gift" ad slot, and every other platform shows a video. In the level scene, opening the
 * panel switches the bottom banner to its main variant and closing it switches back to the home
 * variant.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class GoogleVideoPanel : GoogleVideoPanelBase
{
	public static GoogleVideoPanel panel;

	public Text number;

	public Text Level_Interface_Level_S;

	public Text Fail_InterFace_Restart2;

	public Text Fail_InterFace_Restart;

	public override void InitUI()
	{
		// Static handle so other code can reach the open panel; it is set before any other setup.
		GoogleVideoPanel.panel = this;
		if (Singleton<DataManager>.Instance.ChangeSceneType == EnumSceneType.LevelScene)
		{
			LorroFenAD.Instance.ShowChinaBottomBannermain();
		}
		if (InitGame.isChina)
		{
			this.number.text = "+5";
		}
		this.InitLanguageFont();
	}

	private void InitLanguageFont()
	{
		Singleton<DataManager>.Instance.SetLanguageFont(this.Level_Interface_Level_S, Singleton<DataManager>.Instance.LanguageColor[0], Singleton<DataManager>.Instance.LanguageColor[3], 0.068f, "GOOGLE_VIDEO_TITLE", "Public");
		this.Fail_InterFace_Restart2.text = Singleton<DataManager>.Instance.dDataLanguage["GOOGLE_VIDEO_EXPLAIN"][DataManager.Language];
		Singleton<DataManager>.Instance.SetLanguageFont(this.Fail_InterFace_Restart, Singleton<DataManager>.Instance.LanguageColor[3], Singleton<DataManager>.Instance.LanguageColor[3], 0f, "GOOGLE_VIDEO_FREE", "Public");
	}

	public override void OnRetryt_Button()
	{
		// Windows runs skip the ad and fire the reward callback at once, so the reward path runs
		// without showing an ad.
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
		{
			PayManager.pay.VideoCallBack();
		}
		else if (InitGame.isChina)
		{
			string adState = PayManager.pay.HasChinaAwardAd("gift");
			// Only three states act: "10" and "13" open the ADNotification panel with number 2 or
			// 1, and "15" shows the "gift" ad. Any other state does nothing.
			if (adState == "10")
			{
				Singleton<DataManager>.Instance.ADNotificationNumber = 2;
				UI.Instance.OpenPanel(UIPanelType.ADNotification, null);
			}
			else if (adState == "13")
			{
				Singleton<DataManager>.Instance.ADNotificationNumber = 1;
				UI.Instance.OpenPanel(UIPanelType.ADNotification, null);
			}
			else if (adState == "15")
			{
				PayManager.pay.ShowChinaAwardAd("gift");
			}
		}
		else
		{
			PayManager.pay.showVideo();
		}
	}

	public override void OnS_CloseButton()
	{
		Singleton<DataManager>.Instance.bBuyLivesUI = true;
		UI.Instance.ClosePanel(true, false);
	}

	public override void OnExit()
	{
		base.OnExit();
		// This mirrors InitUI: the banner switches back only while ChangeSceneType is LevelScene.
		if (Singleton<DataManager>.Instance.ChangeSceneType == EnumSceneType.LevelScene)
		{
			LorroFenAD.Instance.ShowChinaBottomBannerhome();
		}
	}

	public override void OnPauseBase()
	{
	}

	public override void OnResumeBase()
	{
	}
}
