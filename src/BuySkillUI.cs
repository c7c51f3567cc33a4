/*
 * Sells a pack of three of one booster, chosen by DataManager.OpenBuySkillSwitchIconType. OnStart
 * sets the remark text, icon and price for that type, using a separate price table under
 * InitGame.isChina. Outside InitGame.isChina it also shows a gold bar after a short delay in the
 * game scene. Call_buySkill maps the type to a display number and checks the matching currency. It
 * charges through UserManager.buySkill, plays the prop animation, refreshes the in-game skill icon
 * and closes after 2.5 seconds. The type is read again in the coroutine, so it must not change
 * while the panel is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class BuySkillUI : BaseUI
{
	/// <summary>
	/// Fallback price when the skill type matches none of the branches in OnStart.
	/// </summary>
	private int iGold = 50;
	public GameObject GoldObj;//金币显示
	public Text	GoldText1;//金币数量值
	public	GameObject	Skillicon;	//技能小图标

	public static BuySkillUI action;
	public GameObject	Close_Btn ;
	public GameObject	Pay_Btn ;
	public Text SKILLBUYTITLE;
	public Text SKILLBUYREMARK;
	public Text GoldText;

	public Image Icon;
	public Sprite iconsp;//价格，图标更换

	public override EnumUIType GetUIType()
	{
		return EnumUIType.BuySkillUI;
	}

	public void InitLanguageFont()
	{
		Singleton<DataManager>.Instance.SetLanguageFont(SKILLBUYTITLE, Singleton<DataManager>.Instance.LanguageColor[3], Singleton<DataManager>.Instance.LanguageColor[3], 0, "SKILLBUYTITLE", "Public");
	}

	#region 交互方法

	/// <summary>
	/// 显示顶部金币条
	/// </summary>
	/// <returns>The gold object.</returns>
	public IEnumerator	ShowGoldObj()
	{
		yield return new WaitForSeconds (0.5f);
		if(Singleton<DataManager>.Instance.ChangeSceneType == EnumSceneType.GameScene){
		GoldObj.SetActive (true);
		GoldText1.text = Singleton<UserManager>.Instance.getGold ().ToString ();
	}
	}

	/// <summary>
	/// 切换半价技能图标
	/// </summary>
	/// <param name="sktype">Sktype.</param>
	public void SwitchSkillIcon(Put_SkillType sktype)
	{
		// Types not listed keep index 0 and so share the spoon's remark and icon.
		int Skillicontype = 0;
		
		if(sktype == Put_SkillType.skill_spoon){
			Skillicontype = 0;
		}
		if(sktype == Put_SkillType.skill_dropper){
			Skillicontype = 1;
		}
		if(sktype == Put_SkillType.skill_brush){
			Skillicontype = 2;
		}
		if (sktype == Put_SkillType.skill_xipai) {
			Skillicontype = 3;
		}
		if (sktype == Put_SkillType.skill_cream) {
			Skillicontype = 4;
		}
		if (sktype == Put_SkillType.play1) {
			Skillicontype = 8;
		}
		if (sktype == Put_SkillType.play2) {
			Skillicontype = 9;
		}
		if (sktype == Put_SkillType.play3) {
			Skillicontype = 10;
		}
		
		Singleton<DataManager>.Instance.SetLanguageFont(SKILLBUYREMARK, Singleton<DataManager>.Instance.LanguageColor[3], Singleton<DataManager>.Instance.LanguageColor[3], 0, "SKILLBUYREMARK"+(Skillicontype+1),"Public");
		
		int temType = Skillicontype + 1;
		// Text keys follow index+1, but icon numbers swap 2 and 4: the dropper (index 1) shows
		// boosters_icon_4 and skill_xipai (index 3) shows boosters_icon_2, matching the display
		// numbers in Call_buySkill.
		if(temType==2) temType=4;
		else if(temType==4) temType=2;
		
		Skillicon.GetComponent<Image>().sprite = Util.GetResourcesSprite("Img/ShowIcon/boosters_icon_"+temType,284,200);		
	}

	#endregion

	public override void OnStart ()
	{
		action = this;
		Put_SkillType sktype = Singleton<DataManager>.Instance.OpenBuySkillSwitchIconType;
		// The alternate price icon is used only under InitGame.isChina and only for the non-play
		// skill types.
		if (sktype != Put_SkillType.play1 && sktype != Put_SkillType.play2 && sktype != Put_SkillType.play3) {
		if (InitGame.isChina) {
			Icon.sprite = iconsp;
		}
		}
		InitLanguageFont();
		SwitchSkillIcon (Singleton<DataManager>.Instance.OpenBuySkillSwitchIconType);
		if (sktype == Put_SkillType.skill_spoon) {
			iGold = 60;
			if(InitGame.isChina){
				iGold = 30;	
			}
		} else if(sktype == Put_SkillType.skill_dropper) {
			iGold = 150;
			if(InitGame.isChina){
				iGold = 120;
			}
		} else if(sktype == Put_SkillType.skill_brush) {
			iGold = 90;
			if(InitGame.isChina){
				iGold = 80;
			}
		} else if(sktype == Put_SkillType.skill_xipai) {
			iGold = 30;
			if(InitGame.isChina){
				iGold = 20;
			}
		} else if(sktype == Put_SkillType.skill_cream) {
			iGold = 130;
			if(InitGame.isChina){
				iGold = 90;
			}
		}
		else if(sktype == Put_SkillType.play1) {
			// Under InitGame.isChina these three prices are checked against GetcnGb rather than
			// getGold in Call_buySkill.
			iGold = 50;
			if(InitGame.isChina)
				iGold = 50000;
		}else if(sktype == Put_SkillType.play2) {
			iGold = 50;
			if(InitGame.isChina)
				iGold = 50000;
		}else if(sktype == Put_SkillType.play3) {
			iGold = 120;
			if(InitGame.isChina)
				iGold = 90000;
			
		}
		GoldText.text = iGold + "";
		BaseUIAnimation.action.CreateButton(Pay_Btn.gameObject, true);
		if (InitGame.isChina) {
		} else {
			StartCoroutine(ShowGoldObj());
		}
	}
	protected override void OnAwake ()
	{
		base.OnAwake ();
	}
	
	protected override void OnRelease ()
	{
		base.OnRelease();
	}

	
	IEnumerator 	Call_buySkill (float time)
	{
		yield return new WaitForSeconds (time);
		Put_SkillType sktype = Singleton<DataManager>.Instance.OpenBuySkillSwitchIconType;
		int	iSkillCount		= 0;
		int iSkillShowType = 1;
		
		
		if(sktype == Put_SkillType.skill_spoon){
			iSkillShowType = 1;
		}else if(sktype == Put_SkillType.skill_dropper){
			iSkillShowType = 4;
		}else if(sktype == Put_SkillType.skill_brush){
			iSkillShowType = 3;
		} else if(sktype == Put_SkillType.skill_xipai){
			iSkillShowType = 2;
		} else if(sktype == Put_SkillType.skill_cream){
			iSkillShowType = 5;
		}
		else if(sktype == Put_SkillType.play1){
			iSkillShowType = 9;
		}else if(sktype == Put_SkillType.play2){
			iSkillShowType = 10;
		}
		else if(sktype == Put_SkillType.play3){
			iSkillShowType = 11;
		}
		// Only play types (display number 9 or more) under InitGame.isChina use GetcnGb. When
		// short of it, they also set DataManager.iSelectBuyChinaType to 0, the tab index
		// BuyChinaUI reads on start. Every other case checks getGold and leaves that value alone.
		if (InitGame.isChina && iSkillShowType >= 9) {
				if (Singleton<UserManager>.Instance.GetcnGb () < iGold) {
					Singleton<DataManager>.Instance.iSelectBuyChinaType = 0;
					Singleton<UIManager>.Instance.OpenUI (new EnumUIType[ 2 ]{ EnumUIType.BuyGoldUI, EnumUIType.BuySkillUI });
					CloseUI (false);
					yield break;
				}
		} else {
			if (Singleton<UserManager>.Instance.getGold () < iGold) {
				Singleton<UIManager>.Instance.OpenUI (new EnumUIType[ 2 ]{ EnumUIType.BuyGoldUI, EnumUIType.BuySkillUI });
				CloseUI (false);
				yield break;
			}
		}
			
		// The count 3 here matches the 3 passed to ShowProp below.
		Singleton<UserManager>.Instance.buySkill (iGold, 3, sktype);
		if (Singleton<DataManager>.Instance.ChangeSceneType == EnumSceneType.GameScene) {
			if(!InitGame.isChina){
				// The gold bar is only shown outside InitGame.isChina, so only then is its text
				// updated.
				GoldText1.text = Singleton<UserManager>.Instance.getGold ().ToString ();
			}
		}
		
		List<int> Ltype = new List<int> ();
		List<int> LNum = new List<int> ();
		Ltype.Add (iSkillShowType);
		LNum.Add (3);
		if (Singleton<DataManager>.Instance.ChangeSceneType == EnumSceneType.GameScene) {
			BaseUIAnimation.action.ShowProp (Ltype, LNum, action.gameObject);//在这里 做掉落动画
		} else {
			BaseUIAnimation.action.ShowProp (Ltype, LNum, action.gameObject);
		}
		
		//刷新小面板信息
		if(Singleton<DataManager>.Instance.ChangeSceneType == EnumSceneType.GameScene){
			GamePanelUI.action.ResetSkillIcon(sktype);
		}
		
		// Logs, for example, Buyprops:Type_4:Level_12 for a dropper bought at level 12.
		Singleton<DataManager>.Instance.GAEvent("Buyprops:Type_"+iSkillShowType+":Level_"+DataManager.iSelectNowLv);
		
		// Closing is delayed 2.5 seconds after the prop animation starts.
		StartCoroutine (_CloseAnimation());
		
	}

	public IEnumerator _CloseAnimation ()
	{
		yield return new WaitForSeconds (2.5f);
		CloseUI (false);
	}

	public void buySkill ()
	{
		if (DataManager.bClick == false) {
			return;
		}
		BaseUIAnimation.action.ClickButton (Pay_Btn.gameObject);
		StartCoroutine (Call_buySkill (DataManager.btnAnimationTime));
	}
	//点击关闭
	public void BuySkillCloseUI()
	{
		if (DataManager.bClick == false) {
			return;
		}
		BaseUIAnimation.action.ClickButton (Close_Btn.gameObject);
		StartCoroutine (Call_BuySkillCloseUI (DataManager.btnAnimationTime));
	}

	IEnumerator Call_BuySkillCloseUI (float time)
{
		yield return new WaitForSeconds (time);
		CloseUI (false);
	}

}
