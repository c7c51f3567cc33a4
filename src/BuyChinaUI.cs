/*
 * Builds a tabbed purchase screen. On start it clones nine item entries into a container and opens
 * the tab given by DataManager.iSelectBuyChinaType. It then resets that value to 2, so later
 * openings default to the third tab. That tab switches between two panels depending on a stored
 * first-buy flag. Buy spends in-game gold on a keyed offer, while Pay hands the key straight to
 * PayManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyChinaUI : BaseUI {
	public	GameObject	Close_Btn ;
	public	static BuyChinaUI	action;
	public	GameObject[]	BtnList;
	public	GameObject[]	PanelList;
	public	Sprite[]		btnSprite;
	public	GameObject	DaojuSon;
	public	GameObject	DaojuSonF;
	public override EnumUIType GetUIType()
	{
		return EnumUIType.BuyChinaUI;
	}

	public void InitBuyUI()
	{
		// Each clone gets its type as a string, "1" to "9"; calling this again adds nine more
		// entries rather than replacing them.
		for (int i = 1; i <= 9; i++) {
			GameObject go = Object.Instantiate (DaojuSon);
			
			go.transform.SetParent (DaojuSonF.transform, false);
			
			go.SetActive(true);
			
			BuyChinaDaoju sp = go.GetComponent<BuyChinaDaoju>();
			
			sp.SetType( i+"");
		}
	}

	bool bFirstBuy()
	{
		// Any nonzero stored value counts as bought; the key reads as 0 when it was never saved.
		int iFirstBuy = Singleton<DataManager>.Instance.GetDBKey ("DBbFirstBuy", 0);
		if (iFirstBuy == 0) {
			return false;
		} else {
			return true;
		}
	}

	/// <summary>
	/// 这个面板索引关系不大，直接看btn顺序
	/// </summary>
	/// <param name="index">Index.</param>
	public void ClickBtnSelect(int index)
	{
		for (int i = 0; i <= 2; i++) {
			if (index == i) {
				PanelList [i].gameObject.SetActive (true);
				BtnList [i].GetComponent<Image> ().sprite = btnSprite [1];
			} else {
				PanelList [i].gameObject.SetActive (false);
				BtnList [i].GetComponent<Image> ().sprite = btnSprite [0];
			}
		}
		// Panels 2 and 3 are alternatives for tab 2, so both are hidden first and at most one is
		// reopened below; e.g. with the flag set, index 2 shows panel 3.
		PanelList [2].gameObject.SetActive (false);
		PanelList [3].gameObject.SetActive (false);
		if (index == 2) {
			if (bFirstBuy ()) {
				PanelList [2].gameObject.SetActive (false);
				PanelList [3].gameObject.SetActive (true);	
			} else {
				PanelList [2].gameObject.SetActive (true);
				PanelList [3].gameObject.SetActive (false);
			}
		}
	}
	
	public override void OnStart()
	{
		action = this;
		InitBuyUI ();
		ClickBtnSelect (Singleton<DataManager>.Instance.iSelectBuyChinaType);
		Singleton<DataManager>.Instance.iSelectBuyChinaType = 2;
	}

	protected override void OnAwake()
	{
		base.OnAwake();
	}
	
	protected override void OnRelease()
	{
		base.OnRelease();
	}
	
	public void Pay(string key)
	{
		PayManager.pay.PayChina(key);
	}

	public void Buy(string key)
	{
		Debug.Log ("key=" + key);
		if (InitGame.isChina == true) {
			// Outside InitGame.isChina nothing happens; with too little gold it returns silently,
			// otherwise gold is deducted before PayGive grants the offer.
			int iMoney = int.Parse (Singleton<DataManager>.Instance.dDataPayGoldChina [key] ["money"]);
			if (Singleton<UserManager>.Instance.getGold () < iMoney) {
				return;
			}
			Singleton<UserManager>.Instance.delGold (iMoney);
			PayManager.pay.PayGive (key);
			LevelSceneUI.action.RefreshUI ();
		
		}
	}
}
