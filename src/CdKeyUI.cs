/*
 * Redeem-code panel that also runs text commands. A submitted code is ignored if it repeats the
 * last non-empty one. Otherwise, on Android with b_isGoolge set, it is passed to the activity's
 * CheckCdKey method, and it is then always parsed by GMRun. GMRun can wipe PlayerPrefs, add gold,
 * change power or unlock levels.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CdKeyUI : BaseUI {
	public GameObject Close_Btn ;
	public static CdKeyUI	action;
	public Text	CdKeyText;

	private	string oldstr = "";

	public override EnumUIType GetUIType()
	{
		return EnumUIType.CdKeyUI;
	}
	
	public override void OnStart()
	{
		action	= this;
		
		
	}
	
	protected override void OnAwake()
	{
		base.OnAwake();
	}
	protected override void OnRelease()
	{
	}
	
	IEnumerator 	Call_Quit (float time)
	{		
		yield return new WaitForSeconds (time);
		SoundController.Sound.playNow("button");
		CloseUI(false);
	}
	
	public void Quit()
	{
		if (DataManager.bClick == false) {
			return;
		}
		BaseUIAnimation.action.ClickButton (Close_Btn.gameObject);
		StartCoroutine (Call_Quit (DataManager.btnAnimationTime));
	}
	
	public void ClickCdKeyBtn()
	{
		// Blocks submitting the same text twice in a row; an empty first entry is still processed.
		if (oldstr != "" && oldstr == CdKeyText.text.ToString ()) {
			return;
		}
		oldstr = CdKeyText.text.ToString ();
		TestFunc(oldstr);

		SoundController.Sound.playNow("button");
	}
	
		private void TestFunc(string code)
		{
			if(Application.platform == RuntimePlatform.Android && Singleton<DataManager>.Instance.b_isGoolge)
			{
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");  
				jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				jo.Call("CheckCdKey",code);  
			}
			GM(code);
		}
		
		
		public	void GM(string code)		//GM命令
	{			
		GMRun(code);			
	}
	
	IEnumerator IEGMDebug(string code){
		WWW www = new WWW("http://cdkey.example/cdeky.html");	
		yield return www;	
		GMRun(code);
	}
	
	public	void GMRun(string code){
		Debug.Log ("code= "+code);
		if (code == "clear") {
			PlayerPrefs.DeleteAll();
		}
		// Matches are substring tests and are not exclusive, so one code can trigger several
		// branches. The number is the second space-separated word, e.g. "pay 500" adds 500 gold. A
		// missing or non-numeric second word makes the index or int.Parse throw.
		if (code.LastIndexOf ("pay") >= 0) {
			string[] tem1arr = code.Split (' ');
			int tem1Gold = int.Parse (tem1arr[1]);
			Singleton<UserManager>.Instance.addGold(tem1Gold);
			LevelSceneUI.action.RefreshUI();
		}
		if (code.LastIndexOf ("love") >= 0) {
			string[] tem2arr = code.Split (' ');
			int tem2love = int.Parse (tem2arr[1]);
			// 99 grants infinite lives through AddLoveInfinite(2f) and returns, skipping the open
			// check; any other n removes one power n times and then reloads MainScene.
			if(tem2love == 99){
				Singleton<UserManager>.Instance.AddLoveInfinite(2f);
				return;
			}
			for(int i = 0; i < tem2love; i++)
				Singleton<UserManager>.Instance.delPower(1);
			Singleton<SceneManager>.Instance.ChangeScene(EnumSceneType.MainScene);
		}
		if (code.LastIndexOf ("open") >= 0) {
			string[] tem3arr = code.Split (' ');
			int temLvOpen = int.Parse (tem3arr[1]);
			// For "open 5", levels 1 to 5 get 3 stars and a score of 88888, and the pass level is
			// raised to 5 only if it is lower.
			for(int i = 1; i <= temLvOpen; i++)
			{	
				Singleton<DataManager>.Instance.SaveDBKey ("DB_LevelStar_"+i, int.Parse("3"));
				Singleton<DataManager>.Instance.SaveDBKey ("DB_LevelScore_"+i, int.Parse("88888"));
				int NowOpenLevel  = Singleton<DataManager>.Instance.GetDBKey ("DB_iNowPassLevelID", 0);
				if(temLvOpen > NowOpenLevel ){
					Singleton<DataManager>.Instance.SaveDBKey ("DB_iNowPassLevelID",temLvOpen);
					Singleton<UserManager>.Instance.iNowPassLevelID = temLvOpen;
				}
			}
			Singleton<SceneManager>.Instance.ChangeScene(EnumSceneType.MainScene);
		}
	}
	
}
