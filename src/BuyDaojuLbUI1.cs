/*
 * Shows a single pack offer with a pay button and a close button. Both buttons are ignored while
 * DataManager.bClick is false. Otherwise the button animation plays and the action runs after
 * DataManager.btnAnimationTime seconds. IECloseUI closes the panel after a fixed three seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BuyDaojuLbUI1 : BaseUI {
	public	GameObject CloseBtn;
	public	GameObject PayBtn;
	public	static BuyDaojuLbUI1	action;

	public override EnumUIType GetUIType()
	{
		return EnumUIType.BuyDaojuLbUI1;
	}

	public override void OnStart()
	{
		action = this;
		// Registers the pay button with the shared animation helper when the panel opens.
		BaseUIAnimation.action.CreateButton (PayBtn.gameObject, true);
	}
	
	public void initUI()
	{
	}

	void Awake()
	{

	}
	
	public void IECloseUI()
	{
		StartCoroutine(IECloseUI_());
	}
	
	IEnumerator IECloseUI_()
	{
		yield return new WaitForSeconds(3.0f);
		CloseUI(false);

	}

	public void InitLanguageFont(){
		
	}
	
	public void CloseSaleUI()
	{
		if (DataManager.bClick == false) {
			return;
		}
		BaseUIAnimation.action.ClickButton (CloseBtn.gameObject);
		StartCoroutine (Call_CloseSaleUI (DataManager.btnAnimationTime));

	}

	/// <summary>
	/// 按钮点击 购买
	/// </summary>
	public void Pay()
	{
		if (DataManager.bClick == false) {
			return;
		}
		BaseUIAnimation.action.ClickButton (PayBtn.gameObject);
		StartCoroutine (Call_Pay (DataManager.btnAnimationTime));
	}
	/// <summary>
	/// 付费
	/// </summary>
	/// <param name="time">Time.</param>
	IEnumerator 	Call_Pay (float time)
	{
		yield return new WaitForSeconds (time);
		// The purchase request is sent only while this pack's stored pay record is 0, so once the
		// record is set, further taps do nothing.
		int tLb2 = Singleton<DataManager>.Instance.GetDBKey ("PayKeyLogCandyGoogleLB1", 0);
		if (tLb2 == 0) {
			PayManager.pay.Pay ("CandyGoogleLB1");
		}
	}
	/// <summary>
	/// 关闭ui
	/// </summary>
	/// <param name="time">Time.</param>
	IEnumerator Call_CloseSaleUI (float time)
	{
		yield return new WaitForSeconds (time);
		CloseUI (false);
	}

}
