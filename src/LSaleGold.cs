/*
 * One row of the gold shop. InitGoldUI fills the icon, amount, dollar price and bonus badge from
 * the DataManager.dDataBuyGold row keyed by the index as a string. It also stores the row's pay
 * key in a hidden text. Pay waits for the button animation, then passes that hidden text to
 * PayManager.pay.Pay, so InitGoldUI must run first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LSaleGold : MonoBehaviour {
	public GameObject iconObj;
	public Text GoldNumberObj;
	public GameObject ActiveIconObj;
	public GameObject PayBtn;
	public Text ActiveRemarkText;
	public Text PayMoneyTextj;
	public Text PayKeyTextObj;
	public	Sprite[] Licon;
	public	Sprite[] LActiveIcon;
	// Use this for initialization
	void Start () {
			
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
		StartCoroutine (CallPay (DataManager.btnAnimationTime));
	}

	IEnumerator CallPay (float time)
{
		yield return new WaitForSeconds (time);
		PayManager.pay.Pay (PayKeyTextObj.text.ToString ());
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void InitGoldUI(int index)
	{
		string iconType = Singleton<DataManager>.Instance.dDataBuyGold [index+""] ["iconType"];
		iconObj.GetComponent<Image> ().sprite = Licon [int.Parse(iconType)];
		string iUnlimitedlives = Singleton<DataManager>.Instance.dDataBuyGold [index+""] ["unlimitedlives"];
		string idropper = Singleton<DataManager>.Instance.dDataBuyGold [index+""] ["dropper"];
		string ibrush = Singleton<DataManager>.Instance.dDataBuyGold [index+""] ["brush"];
		string PayKey = Singleton<DataManager>.Instance.dDataBuyGold [index+""] ["PayKey"];
		string iNum = Singleton<DataManager>.Instance.dDataBuyGold [index+""] ["iNum"];
		string iMoney = Singleton<DataManager>.Instance.dDataBuyGold [index+""] ["iMoney"];
		PayKeyTextObj.text = PayKey;
		// The key is kept in a hidden Text so CallPay can read it back later.
		PayKeyTextObj.transform.gameObject.SetActive (false);
		PayMoneyTextj.text = "$"+iMoney;
		
		GoldNumberObj.text = iNum;
		// The sign of unlimitedlives picks the badge. Positive shows icon 0 with "+n"; negative
		// shows icon 1 as minutes, e.g. "-30" becomes "+30min". Zero falls through to the prop
		// bonuses.
		if (int.Parse (iUnlimitedlives) > 0) {
			ActiveIconObj.GetComponent<Image> ().sprite = LActiveIcon [0];
			ActiveRemarkText.text = "+"+iUnlimitedlives;
		}  else if (int.Parse (iUnlimitedlives) < 0) {
			ActiveIconObj.GetComponent<Image> ().sprite = LActiveIcon [1];
			ActiveIconObj.transform.localPosition -= new Vector3(10, 0, 0);
			ActiveRemarkText.text = "+" +iUnlimitedlives.Replace ("-", "") + "min";
			ActiveRemarkText.fontSize = 22;
				}else {
			if (int.Parse (ibrush) > 0) {
				ActiveIconObj.GetComponent<Image> ().sprite = LActiveIcon [2];
				ActiveRemarkText.text = "+"+ibrush;
			}
			// When both are positive, the dropper overwrites the brush; when neither is, the badge
			// keeps its prefab icon and text.
			if (int.Parse (idropper) > 0) {
				ActiveIconObj.GetComponent<Image> ().sprite = LActiveIcon [3];
				ActiveRemarkText.text = "+"+idropper;
			}
		}
	}

}
