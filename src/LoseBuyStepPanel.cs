/*
 * Offer shown when the player runs out of moves: buy five more moves for gold, watch a video for
 * them, or give up. Opening the panel sets the price, decides whether a free video button appears,
 * and starts a countdown coroutine that opens the Lose panel if it ends with no moves left. Each
 * purchase path sets BuyStep before closing. OnExit reads that flag to either resume play and
 * raise the purchase counter bBuySetupOne, which sets the next price, or log the exit and open the
 * Lose panel. Pausing stops the countdown, and resuming restarts it from the count that was left.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LoseBuyStepPanel : LoseBuyStepPanelBase
{
	public GameObject Pay_Btn;

	public GameObject Pay_BtnMovie;

	public GameObject GoldObj;

	public Text GoldText;

	public Text BUY_MOVE_TITLE;

	public Text BUY_MOVE_TEXT;

	public Text CloseTime;

	public Text tIgold;

	public GameObject Lose1;

	public GameObject Lose2;

	public Text Lose1Text1;

	public Text RemarkText;

	public Text Lose1Text2;

	public Image Lose1Image;

	public Image ENIconObj;

	public Sprite IconObj;

	public GameObject CountObj;

	public GameObject FreeBtn;

	public Text Lose2Text1;

	public Text FreeText;

	/// <summary>
	/// Handle of the running countdown, kept so OnPause can stop it.
	/// </summary>
	private Coroutine UC;

	public static LoseBuyStepPanel panel;

	/// <summary>
	/// Set by each purchase path. It stops the countdown loop, and OnExit reads it to choose
	/// between continuing the level and opening the Lose panel.
	/// </summary>
	private bool BuyStep;

	/// <summary>
	/// Default price only; InitUI overwrites it on every branch.
	/// </summary>
	private int price = 20;

	/// <summary>
	/// Countdown start value. UpdateClose decrements it and OnResume does not reset it, so a pause
	/// keeps the remaining count.
	/// </summary>
	private int iTimeCount = 15;

	public override void InitUI()
	{
		LoseBuyStepPanel.panel = this;
		Singleton<DataManager>.Instance.AutoSetAllTextFont(base.gameObject, true, false);
		Singleton<DataManager>.Instance.isBuyStep = false;
		// A counter of zero is raised to one, so the first purchase is priced at the first tier.
		if (Singleton<LevelManager>.Instance.bBuySetupOne == 0)
		{
			Singleton<LevelManager>.Instance.bBuySetupOne = 1;
		}
		if (InitGame.isChina)
		{
			// The isChina build uses a flat price of 12, whatever the purchase count.
			this.price = 12;
			this.tIgold.text = this.price.ToString();
			// The free button appears only when the loss flag is set, the player is past level 30,
			// a video is available and at most two video error callbacks are stored under the
			// current internet-time key. bLose is cleared, so the button shows on this opening
			// only.
			if (Singleton<LevelManager>.Instance.bLose && Singleton<UserManager>.Instance.iNowPassLevelID > 30 && PayManager.pay.bhasVideo && Singleton<DataManager>.Instance.GetDBKey("GGVideoErrorCallBack" + Util.getInterNetTime(), 0) <= 2)
			{
				Singleton<LevelManager>.Instance.bLose = false;
				this.FreeBtn.SetActive(true);
				this.FreeText.text = "免费";
				this.Pay_Btn.transform.localPosition -= new Vector3(120f, 0f, 0f);
			}
		}
		else
		{
			base.StartCoroutine(this.ShowGoldObj());
			this.RemarkText.text = " Only       to collocet!";
			this.Lose2Text1.text = "out of moves";
			this.ENIconObj.sprite = this.IconObj;
			this.CountObj.transform.localPosition = new Vector3(-124f, -7.3f, 0f);
			// Price tiers: 30 for the first purchase, 30 plus 5 for each earlier purchase up to
			// the fifth, and 55 after that. For example, a bBuySetupOne of 3 gives iBuyCount 10
			// and a price of 40, and 5 gives 50.
			if (Singleton<LevelManager>.Instance.bBuySetupOne == 1)
			{
				this.price = 30;
			}
			else if (Singleton<LevelManager>.Instance.bBuySetupOne > 5)
			{
				this.price = 55;
			}
			else
			{
				int iBuyCount = 0;
				for (int i = 0; i < Singleton<LevelManager>.Instance.bBuySetupOne - 1; i++)
				{
					iBuyCount += 5;
				}
				this.price = 30 + iBuyCount;
			}
			this.tIgold.text = this.price.ToString();
			// Same free-video gate as the isChina branch, with a lower level threshold of 20 and
			// the extra condition that the "db_PayLog" key is 0. On b_isIOS the flag is cleared
			// but no button is shown.
			if (Singleton<LevelManager>.Instance.bLose && Singleton<DataManager>.Instance.b_isGoolge && Singleton<UserManager>.Instance.iNowPassLevelID > 20 && Singleton<DataManager>.Instance.GetDBKey("db_PayLog", 0) == 0 && PayManager.pay.bhasVideo && Singleton<DataManager>.Instance.GetDBKey("GGVideoErrorCallBack" + Util.getInterNetTime(), 0) <= 2)
			{
				Singleton<LevelManager>.Instance.bLose = false;
				if (!Singleton<DataManager>.Instance.b_isIOS)
				{
					this.FreeBtn.SetActive(true);
					this.Pay_Btn.transform.localPosition -= new Vector3(120f, 0f, 0f);
				}
			}
		}
		this.CloseTime.gameObject.SetActive(true);
		this.CloseTime.text = this.iTimeCount.ToString();
		this.UC = base.StartCoroutine(this.UpdateClose());
		// Counts openings; on every fifth opening on Android with b_isGoolge, hasVideo is called
		// on the current activity.
		Singleton<DataManager>.Instance.LoseBuyStepCount++;
		this.InitLanguageFont();
		this.MovieIsShow(false);
		if (Application.platform == RuntimePlatform.Android && Singleton<DataManager>.Instance.b_isGoolge && Singleton<DataManager>.Instance.LoseBuyStepCount % 5 == 0 && Application.platform == RuntimePlatform.Android && Singleton<DataManager>.Instance.b_isGoolge)
		{
			AndroidJavaClass classtype = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			classtype = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = classtype.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("hasVideo", new object[0]);
		}
		this.ChangeLoseType();
	}

	private void InitLanguageFont()
	{
		Singleton<DataManager>.Instance.SetLanguageFont(this.BUY_MOVE_TITLE, Singleton<DataManager>.Instance.LanguageColor[0], Singleton<DataManager>.Instance.LanguageColor[3], 0.068f, "BUY_MOVE_TITLE", "Public");
		Singleton<DataManager>.Instance.SetLanguageFont(this.BUY_MOVE_TEXT, Singleton<DataManager>.Instance.LanguageColor[3], Singleton<DataManager>.Instance.LanguageColor[3], 0f, "BUY_MOVE_TEXT", "Public");
	}

	private void ChangeLoseType()
	{
		// bLoseTip selects the Lose1 layout, with tip counts and a sprite from PassLevel. The flag
		// is cleared afterwards, so the tip shows for this opening only.
		if (Singleton<DataManager>.Instance.bLoseTip)
		{
			this.Lose1.gameObject.SetActive(true);
			this.Lose2.gameObject.SetActive(false);
			this.Lose1Text1.text = Singleton<DataManager>.Instance.iLoseTipCount1.ToString();
			this.Lose1Text2.text = "1";
			if (Singleton<LevelManager>.Instance.bDIBAN)
			{
				this.Lose1Text1.text = PassLevel.action.olddibancount.ToString();
			}
			this.Lose1Image.sprite = PassLevel.action.getNewSprite(Singleton<DataManager>.Instance.iLoseTipCount2);
		}
		else
		{
			this.Lose1.gameObject.SetActive(false);
			this.Lose2.gameObject.SetActive(true);
		}
		Singleton<DataManager>.Instance.bLoseTip = false;
	}

	public IEnumerator ShowGoldObj()
	{
		yield return new WaitForSeconds(0.5f);
		// Gold is shown only in the game scene, after a half-second delay.
		if (Singleton<DataManager>.Instance.ChangeSceneType == EnumSceneType.GameScene)
		{
			this.GoldObj.SetActive(true);
			this.GoldText.text = Singleton<UserManager>.Instance.getGold().ToString();
		}
		yield break;
	}

	private IEnumerator UpdateClose()
	{
		yield return new WaitForSeconds(0.1f);
		// Once a second the loop shows the count and then decrements it. Starting at 15, it runs
		// 16 times down to 0, about 16 seconds. A purchase ends the loop early; otherwise the Lose
		// panel opens only if no moves remain.
		while (this.iTimeCount >= 0)
		{
			yield return new WaitForSeconds(1f);
			this.CloseTime.text = this.iTimeCount.ToString();
			this.iTimeCount--;
			if (this.BuyStep)
			{
				yield break;
			}
		}
		if (LevelManager.iNowMove <= 0)
		{
			UI.Instance.OpenPanel(UIPanelType.Lose, null);
		}
		yield break;
	}

	public void MovieIsShow(bool isShow)
	{
		isShow = false;
		if (isShow)
		{
			this.Pay_BtnMovie.SetActive(true);
			this.Pay_Btn.SetActive(true);
			this.Pay_Btn.transform.localPosition -= new Vector3(136f, 0f, 0f);
		}
		else
		{
			this.Pay_BtnMovie.SetActive(false);
			this.Pay_Btn.SetActive(true);
		}
		if (Singleton<DataManager>.Instance.b_isIOS)
		{
			this.Pay_BtnMovie.SetActive(false);
		}
	}

	/// <summary>
	/// BuyFree adds no moves itself; it only marks the purchase so that OnExit resumes play.
	/// </summary>
	public void BuyFree()
	{
		SoundController.Sound.playNow("ui_shop_buy");
		this.BuyStep = true;
		UI.Instance.ClosePanel(true, false);
	}

	public void VideoBuyFree()
	{
		SoundController.Sound.playNow("ui_shop_buy");
		GamePanelUI.action.isOpenLoseBuyStep = false;
		Debug.Log(string.Concat(new object[]
		{
			"VideoBuyFree|isOpenLoseBuyStep = ",
			GamePanelUI.action.isOpenLoseBuyStep,
			" | ",
			DateTime.Now
		}));
		MusicController.Music.ReturnLevelMusic();
		// Grants five moves, zeroes the price and marks the purchase before closing, so OnExit
		// takes the bought branch.
		LevelManager.iNowMove += 5;
		GamePanelUI.action.SetMovesView(LevelManager.iNowMove, 0.68f);
		this.BuyStep = true;
		this.price = 0;
		UI.Instance.ClosePanel(true, false);
	}

	public void BuyMoeny()
	{
		SoundController.Sound.playNow("ui_shop_buy");
		Singleton<DataManager>.Instance.GAEvent("Revival:R_BuyRe_A:Level_" + DataManager.iSelectNowLv);
		this.BuyStep = true;
		MusicController.Music.ReturnLevelMusic();
		LevelManager.iNowMove += 5;
		GamePanelUI.action.SetMovesView(LevelManager.iNowMove, 0.68f);
		// Gold is charged at the current tier price after the moves are added.
		Singleton<UserManager>.Instance.buyMove(this.price);
		UI.Instance.ClosePanel(true, false);
	}

	public override void OnExit()
	{
		if (SkillLevel.action)
		{
			SkillLevel.action.CloseSkill();
		}
		// After a purchase, the flag is cleared, isBuyStep is recorded, the lose animation is
		// played with true, stalemate is rechecked and the tier is raised, so the next offer costs
		// more. Without a purchase, the exit is logged and the Lose panel opens.
		if (this.BuyStep)
		{
			this.BuyStep = false;
			Singleton<DataManager>.Instance.isBuyStep = true;
			PassLevel.action.PlayLoseAn(true);
			RemoveControlle.Controlle.CheckStalemateGoIEnumerator(true);
			GamePanelUI.action.isOpenLoseBuyStep = false;
			Singleton<LevelManager>.Instance.bBuySetupOne++;
		}
		else
		{
			Singleton<DataManager>.Instance.GAEvent("Revival:ExitRe_A:Level_" + DataManager.iSelectNowLv);
			PassLevel.action.PlayLoseAn(false);
			UI.Instance.OpenPanel(UIPanelType.Lose, null);
		}
	}

	public override void OnBuy_Button()
	{
		int lastBuyTime = Singleton<DataManager>.Instance.GetDBKey("DB_BuyMoenyLast", 0);
		int nowTime = Util.GetNowTime();
		// A press within 2 of the last stored press, as measured by Util.GetNowTime(), is ignored.
		// The time is saved before the gold check, so a press that only opens a shop still starts
		// the wait.
		if (lastBuyTime > 0 && Mathf.Abs((float)(nowTime - lastBuyTime)) < 2f)
		{
			Debug.Log("点击频繁");
			return;
		}
		Singleton<DataManager>.Instance.SaveDBKey("DB_BuyMoenyLast", nowTime);
		// Without enough gold nothing is bought; a shop panel opens instead, BuyGold when
		// b_isGoolge is set and BuyChina otherwise.
		if (Singleton<UserManager>.Instance.getGold() < this.price)
		{
			if (Singleton<DataManager>.Instance.b_isGoolge)
			{
				UI.Instance.OpenPanel(UIPanelType.BuyGold, null);
			}
			else
			{
				UI.Instance.OpenPanel(UIPanelType.BuyChina, null);
			}
			return;
		}
		this.BuyMoeny();
	}

	public override void OnS_CloseButton()
	{
		Singleton<DataManager>.Instance.GAEvent("Revival:ExitRe_A:Level_" + DataManager.iSelectNowLv);
		// Closing sets isOpenLoseBuyStep to true, while VideoBuyFree and a bought exit set it to
		// false.
		GamePanelUI.action.isOpenLoseBuyStep = true;
		Debug.Log(string.Concat(new object[]
		{
			"OnS_CloseButton|isOpenLoseBuyStep = ",
			GamePanelUI.action.isOpenLoseBuyStep,
			" | ",
			DateTime.Now
		}));
		PassLevel.action.PlayLoseAn(false);
		UI.Instance.OpenPanel(UIPanelType.Lose, null);
	}

	public override void OnBuybtnMovie()
	{
		if (!DataManager.bClick)
		{
			return;
		}
		if (Application.platform == RuntimePlatform.Android && Singleton<DataManager>.Instance.b_isGoolge)
		{
			AndroidJavaClass classtype = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			classtype = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = classtype.GetStatic<AndroidJavaObject>("currentActivity");
			// On Android with b_isGoolge, the activity is asked to show a video with the argument
			// "2"; other platforms do nothing.
			jo.Call("showVideo", new object[]
			{
				"2"
			});
		}
	}

	public override void OnFreeBtn()
	{
		Debug.Log("yc Free");
		// Same routing as GoogleVideoPanel's video button, using the "free" ad slot instead of
		// "gift".
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
		{
			PayManager.pay.VideoCallBack();
		}
		else if (InitGame.isChina)
		{
			string adState = PayManager.pay.HasChinaAwardAd("free");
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
				PayManager.pay.ShowChinaAwardAd("free");
			}
		}
		else
		{
			PayManager.pay.showVideo();
		}
	}

	public override void OnResume()
	{
		// Restarts the countdown with the remaining iTimeCount; the new handle replaces the
		// stopped one.
		this.UC = base.StartCoroutine(this.UpdateClose());
		if (!InitGame.isChina)
		{
			base.StartCoroutine(this.ShowGoldObj());
		}
	}

	public override void OnPause()
	{
		base.StopCoroutine(this.UC);
	}
}
