/*
 * Sells a power refill for gold. On start it shows the full state when power is at
 * DataManager.iLoveMaxAll or infinite lives are active. Otherwise it shows a countdown to the next
 * full refill and a price of 60, cut to 30 for the day's first purchase. A coroutine ticks the
 * countdown every second through the shared iRtime field. Buying waits for the button animation,
 * rechecks the full state, then either charges gold or sends the player to the gold shop.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BuyLivesChinaUI : BaseUI {
	public	static BuyLivesChinaUI	action;
	public GameObject	NextGameText;
	public GameObject	BuyGameObj;

	public GameObject	Add_Power_Btn ;
	public Text		iGoldText;//金币数量文本

	/// <summary>
	/// Stays 60 unless OnStart finds no purchase recorded for today, which drops it to 30.
	/// </summary>
	private int iGold = 60;//体力费用

	public Text LoveCount;	//体力数量
	public Text FullTime;		//满红体力时间
	public GameObject	FullObj;//满体力时的显示(显示 下一关所需时间,如果不满才显示红心和时间)
	public GameObject	WuzheObj;
	int iRtime;

	public override EnumUIType GetUIType()
	{
		return EnumUIType.BuyLivesChinaUI;
	}
	
	public override void OnStart()
	{
		if (Singleton<UserManager>.Instance.getPower () >= Singleton<DataManager>.Instance.iLoveMaxAll || Singleton<UserManager>.Instance.getLoveInfinite() > 0) {
			NextGameText.gameObject.SetActive (true);
			BuyGameObj.gameObject.SetActive (false);
			FullTime.gameObject.SetActive (false);
			LoveCount.text = Singleton<UserManager>.Instance.getPower()+"/30";
			FullObj.gameObject.SetActive(true);
		} else {
			// iRtime becomes the seconds from now until this stored full-power time; zero or
			// negative means that time has already passed.
			int fullLoveTime = 	Singleton<DataManager>.Instance.GetDBKey ("DB_FullLoveTime", 0);
			int nowTime = Util.GetNowTime ();
			//剩余时间
			iRtime = fullLoveTime - nowTime;
			LoveCount.text = Singleton<UserManager>.Instance.getPower()+"/30";
			LoadTime();
			StartCoroutine(IELoadTime());
			int iNowSajiao = 	Singleton<DataManager>.Instance.GetDBKey ("DB_FirstBuyPower"+Util.GetNowTime_Day(), 0);
			if(iNowSajiao == 0){
				WuzheObj.gameObject.SetActive(true);
				iGold = 30;
			}
			
		}
		iGoldText.text = iGold+"";
	}


	IEnumerator IELoadTime(){
		yield return new WaitForSeconds(0.1f);
		bool counting = true;
		// Stops as soon as iRtime reaches zero, without a final LoadTime call.
		while(counting){			
			if(iRtime > 0){
				counting = true;
				yield return new WaitForSeconds(1f);
				LoadTime();
			}else{
				counting = false;
			}
		}
	}
	
	//设置剩余体力红心倒计时
	public  void LoadTime(){
		if(iRtime > 0){
			iRtime  --;
			// The value is decremented before display, so 125 shows as 02:04; only the minutes and
			// seconds parts are formatted, each padded to two digits.
			System.TimeSpan tt = new System.TimeSpan(0,0,iRtime);
			int m = tt.Minutes;
			int s = tt.Seconds;
			string m_Time = ""+m;
			string s_Time = ""+s;
			if(m < 10){
				m_Time = "0"+m_Time;
			}
			if(s < 10){
				s_Time = "0"+s_Time;
			}
			FullTime.text = m_Time + ":"+s_Time;
		}else{
			FullTime.gameObject.SetActive(false);
		}
		
	}
	
	void Update () {
	
	}
	protected override void OnAwake()
	{
		base.OnAwake();
	}
	
	protected override void OnRelease()
	{
		base.OnRelease();
	}
	
	IEnumerator 	Call_buyPower (float time)
	{
		yield return new WaitForSeconds (time);
		if (Singleton<UserManager>.Instance.getPower () >= Singleton<DataManager>.Instance.iLoveMaxAll || Singleton<UserManager>.Instance.getLoveInfinite() > 0) {
			
		} else {
			int iAddLove = Singleton<DataManager>.Instance.iLoveMaxAll - Singleton<UserManager>.Instance.getPower ();
			if(iAddLove <= 0)
				iAddLove = Singleton<DataManager>.Instance.iLoveMaxAll;
			if (Singleton<UserManager>.Instance.getGold () < iGold) {
				// With too little gold, the gold shop is opened, this panel's type is included in
				// the request, and the panel closes without charging.
				Singleton<UIManager>.Instance.OpenUI(new EnumUIType[2]{EnumUIType.BuyGoldUI, EnumUIType.BuyLivesChinaUI});
				CloseUI (false);
				
				yield break;
			}
			// Recording today's purchase before buyPower means the 30-gold price is offered at
			// most once per day.
			Singleton<DataManager>.Instance.SaveDBKey ("DB_FirstBuyPower"+Util.GetNowTime_Day(), 1);
			Singleton<UserManager>.Instance.buyPower(iGold, iAddLove);
			LoveCount.text = "30/30";
			FullTime.gameObject.SetActive (false);
			Umeng.Analytics.Event ("FullLove");
			LevelSceneUI.action.RefreshUI ();
			CloseUI (false);
		}
	}
	
	
	public void	buyPower()
	{
		if (DataManager.bClick == false) {
			return;
		}
		BaseUIAnimation.action.ClickButton (Add_Power_Btn.gameObject);
		if (InitGame.isChina) {
			if (Singleton<UserManager>.Instance.getPower () >= Singleton<DataManager>.Instance.iLoveMaxAll || Singleton<UserManager>.Instance.getLoveInfinite() > 0) {
				CloseUI (false);
			} else {
			StartCoroutine (Call_buyPower (DataManager.btnAnimationTime));
			}
		} else {
			// Outside InitGame.isChina the full check happens only inside Call_buyPower, where a
			// full state simply does nothing.
			StartCoroutine (Call_buyPower (DataManager.btnAnimationTime));
		}
	}
}
