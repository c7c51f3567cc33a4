/*
 * Runs the out-of-moves offer shown when a level is lost. It prices five extra moves, can offer a
 * free video revive, and counts down from 15 before handing over to the Lose panel. OnStart sets
 * the price, chooses which buttons and tip panel to show, and starts the countdown coroutine. The
 * paid, free and video paths all add five to LevelManager.iNowMove, refresh the moves display,
 * restart the stalemate check and close the panel. Button handlers wait
 * DataManager.btnAnimationTime in a coroutine so the click animation plays before the action.
 * DataManager.isBuyStep is cleared on opening and set again by the paid and video paths.
 */
using UnityEngine;
using System;
using System.Collections;
using Umeng;
using UnityEngine.UI;

public class LoseBuyStepUI : BaseUI
{
	// 获取该UI对应的类型
	public override EnumUIType GetUIType()
	{
		return EnumUIType.LoseBuyStepUI;
	}
	
	
	public UnityEngine.GameObject Close_Btn;

	//购买5步
	public UnityEngine.GameObject Pay_Btn;

	public UnityEngine.GameObject Pay_BtnMovie;

	public UnityEngine.GameObject GoldObj;
	
	public UnityEngine.UI.Text GoldText;

	//价格
	private int price = 20;

	//购买 + 5次
	public UnityEngine.UI.Text BUY_MOVE_TITLE;

	//购买 + 5次
	public UnityEngine.UI.Text BUY_MOVE_TEXT;

	/// <summary>
	/// Seconds left on the auto-close countdown; UpdateClose counts it down to 0 and nothing resets
	/// it, so it runs once per instance.
	/// </summary>
	private int iTimeCount = 15;

	//关闭
	public UnityEngine.UI.Text CloseTime;

	public UnityEngine.UI.Text tIgold;
	
	public UnityEngine.GameObject Lose1;

	public UnityEngine.GameObject Lose2;

	public UnityEngine.UI.Text Lose1Text1;

	public UnityEngine.UI.Text RemarkText;

	public UnityEngine.UI.Text Lose1Text2;

	public UnityEngine.UI.Image Lose1Image;

	/// <summary>
	/// Set to the current instance in OnStart so other code can reach this panel through the class.
	/// </summary>
	public static LoseBuyStepUI action;

	public UnityEngine.UI.Image ENIconObj;

	public UnityEngine.Sprite IconObj;

	public UnityEngine.GameObject CountObj;

	public UnityEngine.GameObject FreeBtn;

	IEnumerator UpdateClose()
	{
		// After a 0.1 s delay it shows 15, 14 … 1 one second apart, so with no input the panel
		// closes about 15.1 s after opening and the Lose panel opens in its place.
		yield return new WaitForSeconds (0.1f);
		while(iTimeCount >= 1) {
			
			CloseTime.text = iTimeCount.ToString ();
			iTimeCount--;
			
			yield return new WaitForSeconds (1f);
		}
		
		CloseUI ();

		UI.Instance.OpenPanel(UIPanelType.Lose , null);
	}
	public IEnumerator ShowGoldObj()
	{
		// Waits half a second, then reveals the gold balance only when the current scene type is
		// GameScene.
		yield return new WaitForSeconds (0.5f);
		if(Singleton<DataManager>.Instance.ChangeSceneType  == EnumSceneType.GameScene)
		{
			GoldObj.SetActive(true);
			GoldText.text = Singleton<UserManager>.Instance.getGold().ToString();
		}
	}

	public override void OnStart()
	{
		// Cleared on every opening so LoseUI reports a revive only if a paid or video path sets it
		// again.
		Singleton<DataManager>.Instance.isBuyStep  = false;
		action = this;

		if (InitGame.isChina)
		{
			// China builds use a flat price of 12.
			price = 12;
			tIgold.text = price.ToString();

		}
		else
		{
			StartCoroutine(ShowGoldObj());

			RemarkText.text = "Only        to collocet!";
			ENIconObj.sprite = IconObj;
			CountObj.transform.localPosition = new Vector3(-71,7,0);
			// The price rises with bBuySetupOne. A value of 1 gives 30, and a larger n adds
			// 5+6+…+(n+3). For n = 3 the loop adds 5 and 6, giving 41. Values of 0 or below skip
			// the loop and also give 30.
			if( Singleton<LevelManager>.Instance.bBuySetupOne == 1 )
			{
				price = 30;
			}
			else
			{
				int iBuyCount = 0;
				for( int i = 0;i < Singleton<LevelManager>.Instance.bBuySetupOne - 1; i++)
				{
					iBuyCount += 5 + i;
				}
				price = 30 + iBuyCount;
			}
			
			tIgold.text = price.ToString();


			// The free video button appears only when bLose is set, on the Google build, past
			// level 20, with db_PayLog at 0, a video available and at most two error callbacks
			// stored under that time-based key. bLose is then cleared, so the offer needs it set
			// again before it can reappear.
			if((Singleton<LevelManager>.Instance.bLose )&& (Singleton<DataManager>.Instance.b_isGoolge ) && 
			   (Singleton<UserManager>.Instance.iNowPassLevelID > 20 ) && (Singleton<DataManager>.Instance.GetDBKey("db_PayLog" ,0 ) == 0 )
			   && PayManager.pay.bhasVideo && (Singleton<DataManager>.Instance.GetDBKey("GGVideoErrorCallBack" + Util.getInterNetTime() ,0 ) <= 2 ))
			{
				//完全满足
				Singleton<LevelManager>.Instance.bLose = false;
				FreeBtn.SetActive(true);
				// Moves the pay button 120 units left to make room for the free button.
				Pay_Btn.transform.localPosition -= new Vector3(120,0,0);
			}
		}

		CloseTime.gameObject.SetActive(true);
		CloseTime.text = iTimeCount.ToString ();

		StartCoroutine (UpdateClose ());
		
		Singleton<DataManager>.Instance.LoseBuyStepCount ++;

		Singleton<DataManager>.Instance.SetLanguageFont( BUY_MOVE_TITLE, Singleton<DataManager>.Instance.LanguageColor[0] ,Singleton<DataManager>.Instance.LanguageColor[3] , 0.068f, "BUY_MOVE_TITLE", "Public" );
		
		Singleton<DataManager>.Instance.SetLanguageFont( BUY_MOVE_TEXT, Singleton<DataManager>.Instance.LanguageColor[3] ,Singleton<DataManager>.Instance.LanguageColor[3] , 0f, "BUY_MOVE_TEXT", "Public" );
		

		MovieIsShow(false);



		// LoseBuyStepCount is incremented just above, so on the Google Android build every fifth
		// opening, starting with the fifth, asks the Java activity to run hasVideo.
		if((Application.platform == RuntimePlatform.Android)&& ( Singleton<DataManager>.Instance.b_isGoolge ) && (Singleton<DataManager>.Instance.LoseBuyStepCount % 5 == 0) )
		{
			AndroidJavaClass classtype = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			
			classtype = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			
			AndroidJavaObject jo = classtype.GetStatic<AndroidJavaObject>("currentActivity");
			
			jo.Call("hasVideo");
			
		}


		if(DataManager.Language == "English"  )
		{
		}
		else if( DataManager.Language == "Simplified_Chinese" )
		{
		}
		
		
		ChangeLoseType ();
	}

	public void ClickFreeBtn()
	{
		// On the Windows editor or player it calls VideoCallBack directly instead of showing a
		// video.
		if((Application.platform == RuntimePlatform.WindowsEditor)|| ( Application.platform == RuntimePlatform.WindowsPlayer ))
		{
			PayManager.pay.VideoCallBack();
		}
		else
		{
			PayManager.pay.showVideo();
		}
	}
	
	void ChangeLoseType()
	{
		// bLoseTip selects Lose1, which shows the tip count, a fixed "1" and a sprite from
		// PassLevel; otherwise Lose2 is shown. When bDIBAN is set, the count comes from
		// PassLevel.olddibancount instead. bLoseTip is cleared afterwards, so the next opening
		// shows Lose2 unless it is set again.
		if(Singleton<DataManager>.Instance.bLoseTip )
		{
			
			
			Lose1.gameObject.SetActive(true);
			Lose2.gameObject.SetActive(false);
			Lose1Text1.text = Singleton<DataManager>.Instance.iLoseTipCount1.ToString ();
			Lose1Text2.text = "1";

			if(Singleton<LevelManager>.Instance.bDIBAN )
			{
				Lose1Text1.text = PassLevel.action.olddibancount.ToString ();
			}
			
			Lose1Image.sprite =  PassLevel.action.getNewSprite(Singleton<DataManager>.Instance.iLoseTipCount2 );
		}
		else 
		{
			Lose1.gameObject.SetActive(false);
			Lose2.gameObject.SetActive(true);
		}
		
		Singleton<DataManager>.Instance.bLoseTip = false;
	}

	protected override void OnAwake()
	{
		base.OnAwake();

		
	}

	protected override void OnRelease()
	{
		base.OnRelease();
	}


	IEnumerator Call_Quit(float time)
	{

		
		yield return new WaitForSeconds(time);

		CloseUI();

		Singleton<DataManager>.Instance.GAEvent("Revival:ExitRe_A:Level_" + DataManager.iSelectNowLv );

		UI.Instance.OpenPanel(UIPanelType.Lose , null);

	}

	public void Quit()
	{
		if(!DataManager.bClick)
		{
			return ;
		}

		
		BaseUIAnimation.action.ClickButton(Close_Btn.gameObject);
		
		StartCoroutine( Call_Quit(DataManager.btnAnimationTime ) );



	}


	IEnumerator Call_BuyMoves(float time)
	{


		// Gold is checked only after the click animation delay. If gold is below price, it passes
		// BuyGoldUI and LoseBuyStepUI to OpenUI and closes this panel without buying.
		yield return new WaitForSeconds(time);


			//charge pay..
			if(Singleton<UserManager>.Instance.getGold() < price)  
			{
				Singleton<UIManager>.Instance.OpenUI(new EnumUIType[] { EnumUIType.BuyGoldUI, EnumUIType.LoseBuyStepUI });

				CloseUI();
				
				yield break;
			}
			
			BuyMoeny();

	
		 
									
	}
	
	public void BuyMoeny()
	{
		
		// Marks a paid revive for LoseUI, then logs it, passes the price to UserManager.buyMove
		// and grants five moves.
		Singleton<DataManager>.Instance.isBuyStep  = true;

		Singleton<DataManager>.Instance.GAEvent("Revival:R_BuyRe_A:Level_" + DataManager.iSelectNowLv );

		Debug.Log("BuyMoeny    " + DateTime.Now );

		PassLevel.action.PlayLoseAn();

		Singleton<UserManager>.Instance.buyMove( price );


		LevelManager.iNowMove += 5;
		
		GamePanelUI.action.SetMovesView(LevelManager.iNowMove, 0.68f);





		SoundController.Sound.playNow( "ui_shop_buy" );


		// Resumes the stalemate check now that moves are available again.
		RemoveControlle.Controlle.CheckStalemateGoIEnumerator(true);
		

		CloseUI();


		MusicController.Music.ReturnLevelMusic();

	}
	public void BuyFree()
	{

		// Same revive as BuyMoeny but without charging, setting isBuyStep or logging an event, so
		// LoseUI records this loss under Lose_Re_N.
		Debug.Log("BuyFree    " + DateTime.Now );

		PassLevel.action.PlayLoseAn();


		LevelManager.iNowMove += 5;
		
		GamePanelUI.action.SetMovesView(LevelManager.iNowMove, 0.68f);
		
		
		SoundController.Sound.playNow("ui_shop_buy");
		
		
		RemoveControlle.Controlle.CheckStalemateGoIEnumerator(true);
		
		
		CloseUI();


		MusicController.Music.ReturnLevelMusic();

		
	}
	
	public void BuyMoves()
	{
		// Ignored while DataManager.bClick is false; otherwise the click animation plays before
		// Call_BuyMoves acts.
		if(!DataManager.bClick)
		{
			return ;
		}
		
		BaseUIAnimation.action.ClickButton(Pay_Btn.gameObject);

		StartCoroutine(Call_BuyMoves(DataManager.btnAnimationTime));
	}
	
	public void MovieIsShow( bool isShow )
	{

		isShow = false;
		if(isShow)
		{
			Pay_BtnMovie.SetActive(true);
			Pay_Btn.SetActive(true);

			Pay_Btn.transform.localPosition -= new Vector3(136,0,0);

			BaseUIAnimation.action.CreateButton(Pay_BtnMovie.gameObject, true);
		}
		else
		{
			// Hides the video button and shows the pay button with its entry animation.
			Pay_BtnMovie.SetActive(false);
			Pay_Btn.SetActive(true);
			BaseUIAnimation.action.CreateButton(Pay_Btn.gameObject, true);
		}
	}


	public void BuyMovesByMovie()
	{
		if(!DataManager.bClick)
		{
			return ;
		}
		
		BaseUIAnimation.action.ClickButton(Pay_BtnMovie.gameObject);

		// Only the Google Android build asks the Java activity to show a video, passing "2"; other
		// platforms only play the click animation.
		if((Application.platform == RuntimePlatform.Android )&& ( Singleton<DataManager>.Instance.b_isGoolge ))
		{
			AndroidJavaClass classtype = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			
			classtype = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			
			AndroidJavaObject jo = classtype.GetStatic<AndroidJavaObject>("currentActivity");
			
			jo.Call("showVideo","2");

		}
		
	}
	public void BuyMovesByMovieCallback()
	{

		// Refreshes the gold display in GameScene outside China builds, then runs the video revive
		// after the usual button delay.
		if(Singleton<DataManager>.Instance.ChangeSceneType  == EnumSceneType.GameScene   && (InitGame.isChina == false)  )
		{
			GoldText.text = Singleton<UserManager>.Instance.getGold().ToString();
		}
		StartCoroutine(Call_BuyMovesByMovie(DataManager.btnAnimationTime));
	}
	
	IEnumerator Call_BuyMovesByMovie(float time)
	{
		
		
		yield return new WaitForSeconds(time);
		
		// Video revive: sets isBuyStep and logs the AD_Re event, then grants the same five moves
		// as the paid path without charging.
		Singleton<DataManager>.Instance.isBuyStep  = true;

		Singleton<DataManager>.Instance.GAEvent("Revival:AD_Re:Level_" + DataManager.iSelectNowLv );


		Debug.Log("Call_BuyMovesByMovie    " + DateTime.Now );

		PassLevel.action.PlayLoseAn();


		LevelManager.iNowMove += 5;
		
		GamePanelUI.action.SetMovesView(LevelManager.iNowMove, 0.68f);
		
		
		SoundController.Sound.playNow( "ui_shop_buy" );
		
		
		RemoveControlle.Controlle.CheckStalemateGoIEnumerator(true);
		
		
		CloseUI();

		MusicController.Music.ReturnLevelMusic();

		
	}
	
}
