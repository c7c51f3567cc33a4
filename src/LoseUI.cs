/*
 * Shows the level-failed panel. On opening it plays the lose sound, logs the failure to Umeng and
 * DataManager analytics, fills the localized level and score text, animates the life stars and may
 * request an interstitial ad. Quit and RePlay wait for the button animation. When
 * DataManager.bLoseOpenSale is set they only close the panel; otherwise they change scene. The
 * isBuyStep flag left by LoseBuyStepUI decides which Lose_Re event is sent.
 */
using UnityEngine;
using System.Collections;
using Umeng;
using UnityEngine.UI;
using System;


/// <summary>
/// 关卡 fail
/// </summary>
public class LoseUI : BaseUI
{
	// 获取该UI对应的类型
	public override EnumUIType GetUIType()
	{
		return EnumUIType.LoseUI;
	}

	
	public UnityEngine.GameObject Close_Btn;
	
	//再来一次
	public UnityEngine.GameObject RePlay_Btn_S;



	public UnityEngine.UI.Text Fail_InterFace_Restart;



	#region Win_Interface
	
	public UnityEngine.GameObject LoseLiveObj;
	
	public UnityEngine.UI.Text Level_Interface_LevelS;

	public UnityEngine.UI.Text Win_InterFace_Score;
	
	public UnityEngine.UI.Text Score;
	
	public UnityEngine.UI.Image[] star;

	public UnityEngine.GameObject loveicon;
	#endregion
	
	public override void OnStart()
	{
		// Reset on each opening; Call_RePlay sets it to true only when replay is chosen while the
		// sale flag is set.
		Singleton<DataManager>.Instance.bLoseOpenSaleReplay = false ;


		SoundController.Sound.playNow("ui_lose");	
		
		PassLevel.isLoseFlag = true;

		Umeng.Analytics.Event ( "level_fail" ,"Level" + DataManager.iSelectNowLv );
		
		Umeng.GA.FailLevel( DataManager.iSelectNowLv + string.Empty);


		Singleton<DataManager>.Instance.SetLanguageFont( Fail_InterFace_Restart, Singleton<DataManager>.Instance.LanguageColor[0] ,Singleton<DataManager>.Instance.LanguageColor[2] , 0f, "Fail_InterFace_Restart", "Public" );
		

		Singleton<DataManager>.Instance.SetLanguageFont( Level_Interface_LevelS, Singleton<DataManager>.Instance.LanguageColor[0] ,Singleton<DataManager>.Instance.LanguageColor[2] , 0.2f, "Level_Interface_Level", "Public" );
		

		Singleton<DataManager>.Instance.SetLanguageFont( Win_InterFace_Score, Singleton<DataManager>.Instance.LanguageColor[3] ,Singleton<DataManager>.Instance.LanguageColor[3] , 0, "Win_InterFace_Score", "Public" );
		

		string sRes = Singleton<DataManager>.Instance.dDataLanguage["Level_Interface_Level"][DataManager.Language];
		
		// The localized template's %s is replaced with the level index; with index 7, 7 appears
		// where %s was.
		sRes = sRes.Replace("%s",Singleton<LevelManager>.Instance.iLevelIndex + string.Empty);
		
		Level_Interface_LevelS.text = sRes;
		
		// Unity object truth test: the score is filled only when the Score text is assigned.
		if(Score)
		{
			Score.text = Singleton<LevelManager>.Instance.GetScore() + string.Empty;
		}
		


		BaseUIAnimation.action.CreateButton(RePlay_Btn_S.gameObject, true);
		
		
		LoadStar();

		showInterstitial();

		Singleton<DataManager>.Instance.GAEventLevelStatus( 3,string.Empty + DataManager.iSelectNowLv);

		Singleton<DataManager>.Instance.GAEvent("Lose:Lose_A:Level_" + DataManager.iSelectNowLv );
		// True only when the player paid or watched a video to revive on the buy-step panel.
		if(Singleton<DataManager>.Instance.isBuyStep )
		{
			Singleton<DataManager>.Instance.GAEvent("Lose:Lose_Re_Y:Level_" + DataManager.iSelectNowLv );
		}
		else
		{
			Singleton<DataManager>.Instance.GAEvent("Lose:Lose_Re_N:Level_" + DataManager.iSelectNowLv );
		}
	}

	public void showInterstitial()
	{
		//付费用户 不拉取广告
		if(Singleton<DataManager>.Instance.GetDBKey("db_ADFree", 0 ) == 1 )
		{
			return ;
		}

		Singleton<DataManager>.Instance.loseCount ++ ;
		
		
		Singleton<DataManager>.Instance.levelLoseCount ++ ; 

		if((Application.platform == RuntimePlatform.Android )&& ( Singleton<DataManager>.Instance.b_isGoolge ))
		{

			if(DataManager.iSelectNowLv <= 23 )
			{
				return ;
			}

			int auto = Singleton<DataManager>.Instance.GetDBKey("db_BuyOneUp", 0 );
			if(auto == 0 )
			{
				if(Singleton<DataManager>.Instance.loseCount % 2 != 0 )
				{
					return ;
				}
			}
			else
			{
				if(Singleton<DataManager>.Instance.loseCount % 5 != 0 )
				{
					return ;
				}
			}
			
			AndroidJavaClass classtype = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			
			classtype = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = classtype.GetStatic<AndroidJavaObject>("currentActivity");
			
			jo.Call("showInterstitial","fail");
		}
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

		// With bLoseOpenSale set, the panel only closes and the scene stays. Otherwise the exit is
		// logged and LevelScene loads.
		if(Singleton<DataManager>.Instance.bLoseOpenSale)
		{
			CloseUI();

		}
		else
		{

			Singleton<DataManager>.Instance.GAEvent("Lose:ExitLose:Level_" + DataManager.iSelectNowLv );
			Singleton<SceneManager>.Instance.ChangeScene(EnumSceneType.LevelScene);
		}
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
	
	
	IEnumerator Call_RePlay(float time)
	{
		
		
		yield return new WaitForSeconds(time);
		
		if(Singleton<DataManager>.Instance.bLoseOpenSale)
		{

			Singleton<DataManager>.Instance.bLoseOpenSaleReplay = true;
			CloseUI();
		}
		else
		{


			Singleton<DataManager>.Instance.GAEvent("Lose:Restart:Level_" + DataManager.iSelectNowLv );
			
			// Levels at or below 2 reload GameScene directly with the same index. Later levels end
			// the game through PassLevel, store the index in iReplay with bReplay set, and go to
			// LevelScene.
			if(DataManager.iSelectNowLv <= 2)
			{
				DataManager.iSelectNowLv = DataManager.iSelectNowLv;
				
				Singleton<LevelManager>.Instance.iLevelIndex = DataManager.iSelectNowLv;
				Singleton<SceneManager>.Instance.ChangeScene(EnumSceneType.GameScene);
			}
			else {
				PassLevel.action.overlevelGame();
				Singleton<DataManager>.Instance.bReplay = true;
				
				Singleton<DataManager>.Instance.iReplay = Singleton<LevelManager>.Instance.iLevelIndex;
				Singleton<SceneManager>.Instance.ChangeScene(EnumSceneType.LevelScene);
			}
		}
		
	}
	
	
	public void RePlay()
	{
		if(!DataManager.bClick)
		{
			return ;
		}
		
		
		BaseUIAnimation.action.ClickButton(RePlay_Btn_S.gameObject);
		
		StartCoroutine(Call_RePlay(DataManager.btnAnimationTime ));
	}
	
	//添加临时生命星星
	private void LoadStar()
	{

		// Infinite lives show the love icon and skip the star handling.
		if(Singleton<UserManager>.Instance.getLoveInfinite() > 0 )
		{
			loveicon.SetActive(true);
			return ;
		}



		// Stars are hidden from the right. For each i from getPower() up to 4, star[4-i] is
		// disabled, and iFlaseIndex keeps the first hidden one, 4 − power. With power 3, star[1]
		// and star[0] go dark and index 1 is kept. With power 5 or more, none is hidden and 100
		// stays as the no-star marker.
		int iFlaseIndex = 100;
		for (int i = 0; i < 5; i++) {
			if (i >= Singleton<UserManager>.Instance.getPower())
			{
				star [4-i].enabled = false;
				if(iFlaseIndex == 100) 
				{
					iFlaseIndex = 4-i;
				}
			}
		}
		
		if(iFlaseIndex != 100)
		{
			// The most recently lost star is shown again so IEStarAni can replace it.
			star[iFlaseIndex].enabled = true;
			StartCoroutine( IEStarAni(iFlaseIndex));
		}
	}

	#region 星星
	
	public IEnumerator IEStarAni( int iFlaseIndex )
	{
		// After one second, it places a LoseLiveObj copy under the chosen star with its local
		// layout kept, then hides the star's own image.
		yield return new WaitForSeconds(1f);
		GameObject _LoseLiveObj = Instantiate(LoseLiveObj);
		
		_LoseLiveObj.transform.SetParent(star[iFlaseIndex].transform,false);
		
		star[iFlaseIndex].enabled = false;
	}
	
	
	#endregion
	
}
