/*
 * Shows friends who asked for lives and sends lives back to the selected ones. Setup reads the
 * player's pending Facebook app requests and keeps one row per sender whose message matches
 * DataManager.FacebookAskString; repeat requests from the same sender are deleted. Sending waits
 * for the button animation and skips friends already sent to today. When the callback names
 * recipients, each one's request is deleted, today's date is stored under "SEND_" plus the friend
 * ID, the day's send is marked and the panel closes. Select-all toggles every row and the check
 * image.
 */
using DG.Tweening;
using Facebook.Unity;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LivesPanel : LivesPanelBase
{
	public static LivesPanel panel;

	public Text LivesTitle;

	public Text LivesTitleS;

	public Text LivesSelect;

	public Text LivesBtn;

	public GameObject Sendbtn;

	public GameObject Closebtn;

	public GameObject LLive;

	public GameObject LiveParent;

	private List<GameObject> LiveListObj;

	public GameObject SelectImg;

	private List<FaceBookMessage> FaceBookAskList;

	private int iNowCount;

	/// <summary>
	/// Toggle state for select-all; true means the next press deselects every row.
	/// </summary>
	private bool bSelect = true;

	public void InitLanguageFont()
	{
		Singleton<DataManager>.Instance.SetLanguageFont(this.LivesSelect, Singleton<DataManager>.Instance.LanguageColor[3], Singleton<DataManager>.Instance.LanguageColor[3], 0f, "LivesSelect", "Public");
		Singleton<DataManager>.Instance.SetLanguageFont(this.LivesBtn, Singleton<DataManager>.Instance.LanguageColor[3], Singleton<DataManager>.Instance.LanguageColor[3], 0f, "LivesSendBtn", "Public");
	}

	public override void InitUI()
	{
		LivesPanel.panel = this;
		Singleton<DataManager>.Instance.bFacebookSend = true;
		this.InitLanguageFont();
		this.InitFaceBookSent();
	}

	public void InitFaceBookSent()
	{
		Debug.Log("InitFaceBookSent>2");
		this.LiveListObj = new List<GameObject>();
		int iCount = 0;
		List<string> lFaceListID = new List<string>();
		this.FaceBookAskList = new List<FaceBookMessage>();
		// The Graph call is asynchronous. Rows and the container size are filled in inside the
		// callback, so LiveListObj is empty until the callback returns and stays empty on an
		// error.
		FB.API("/me/apprequests", HttpMethod.GET, delegate(IGraphResult result)
		{
			if (result.Error != null)
			{
				return;
			}
			JsonData jsonData = JsonMapper.ToObject(result.RawResult);
			Debug.Log("InitFaceBookSent> dJsonData 3" + jsonData);
			for (int i = 0; i < jsonData["data"].Count; i++)
			{
				FaceBookMessage item = new FaceBookMessage
				{
					id = jsonData["data"][i]["id"].ToString(),
					from_id = jsonData["data"][i]["from"]["id"].ToString(),
					from_name = jsonData["data"][i]["from"]["name"].ToString(),
					message = jsonData["data"][i]["message"].ToString(),
					created_time = jsonData["data"][i]["created_time"].ToString()
				};
				Debug.Log("Live FaceBookMessage.message=" + item.message);
				// Requests with any other message are ignored and left in place.
				if (item.message == DataManager.FacebookAskString)
				{
					Debug.Log("Live1 FaceBookMessage.message=" + item.message);
					// lFaceListID keeps the first request from each sender, and later ones from
					// the same sender get a DELETE call, so each friend shows once. For example,
					// two asks from one friend give one row and one deletion.
					if (!lFaceListID.Contains(item.from_id))
					{
						Debug.Log("Live 2FaceBookMessage.message=" + item.message);
						lFaceListID.Add(item.from_id);
						this.FaceBookAskList.Add(item);
						iCount++;
						GameObject rowObj = UnityEngine.Object.Instantiate<GameObject>(this.LLive);
						rowObj.transform.SetParent(this.LiveParent.transform, false);
						LLives row = rowObj.GetComponent<LLives>();
						row.SetFaceBookID(item.from_id);
						this.LiveListObj.Add(rowObj);
					}
					else
					{
						FB.API(item.id, HttpMethod.DELETE, delegate(IGraphResult _result)
						{
							Debug.Log("DELETE Result:" + _result.RawResult);
						}, null);
					}
				}
			}
			// Each row past the first four adds 140 to the container's height and moves it down by
			// half of that. For 6 requests, yCnt is 2, the height grows by 280 and y drops by 140.
			if (iCount > 4)
			{
				int ySpace = 140;
				int yCnt = iCount - 4;
				RectTransform rect = this.LiveParent.transform.GetComponent<RectTransform>();
				rect.localPosition = new Vector3(rect.localPosition.x, rect.localPosition.y - ySpace * yCnt / 2, rect.localPosition.z);
				rect.sizeDelta = new Vector2(rect.sizeDelta.x, rect.sizeDelta.y + ySpace * yCnt);
			}
			this.iNowCount = iCount;
		}, null);
	}

	public override void OnLive_Button()
	{
		if (!DataManager.bClick)
		{
			return;
		}
		BaseUIAnimation.action.ClickButton(this.Sendbtn.gameObject);
		base.StartCoroutine(this.Call_SentLife(DataManager.btnAnimationTime));
	}

	private IEnumerator Call_SentLife(float time)
	{
		yield return new WaitForSeconds(time);
		// The date is read once, after the delay, and reused inside the send callback, so the
		// check and the stored stamp use the same day.
		string NowTime = DateTime.Now.ToString("yyyy-MM-dd");
		if (this.LiveListObj == null)
		{
			yield break;
		}
		if (this.LiveListObj.Count <= 0)
		{
			yield break;
		}
		List<string> LSendFriendList = new List<string>();
		int iCount = 0;
		for (int j = 0; j < this.LiveListObj.Count; j++)
		{
			LLives row = this.LiveListObj[j].GetComponent<LLives>();
			if (row.getSelect())
			{
				string friendID = row.getFriendID();
				string sentDate = Singleton<DataManager>.Instance.GetDBKey("SEND_" + friendID, string.Empty);
				// A friend whose stored date equals today's is dropped, which limits sends to one
				// per friend per day; a friend with no stored date passes.
				if (!(NowTime == sentDate))
				{
					LSendFriendList.Add(friendID);
					iCount++;
				}
			}
		}
		if (iCount <= 0)
		{
			yield break;
		}
		FB.AppRequest(FaceBookApi.FacebookSendLiftString, LSendFriendList, null, null, null, null, "Send Loves Title", delegate(IAppRequestResult result)
		{
			// RawResult is parsed as JSON, and its "to" entry carries the recipients.
			JsonData jsonData = JsonMapper.ToObject(result.RawResult.ToString());
			// A cancelled or failed send names no recipients: nothing is saved and the panel stays open.
			if (!jsonData.ContainsKey("to"))
			{
				return;
			}
			string recipientIds = string.Empty;
			// A 15-character "to" value is handled as a single ID; otherwise the array is joined
			// with commas between the IDs.
			if (jsonData["to"].ToString().Length == 15)
			{
				recipientIds = jsonData["to"].ToString();
			}
			else
			{
				for (int j = 0; j < jsonData["to"].Count; j++)
				{
					recipientIds = recipientIds + (j == 0 ? string.Empty : ",") + jsonData["to"][j].ToString();
				}
			}
			// ToString leaves quotes around JSON strings, so they are stripped before the IDs are
			// split.
			recipientIds = recipientIds.Replace("\"", string.Empty);
			// A result shorter than three characters counts as no recipients: nothing is saved and
			// the panel stays open.
			if (recipientIds.Length >= 3)
			{
				if (recipientIds.LastIndexOf(",") >= 0)
				{
					// Each comma-separated ID gets its request deleted and today's date saved, so
					// Call_SentLife skips that friend for the rest of the day. For example, "a,b"
					// deletes and stamps both a and b.
					for (int k = 0; k < recipientIds.Split(new char[]
					{
						','
					}).Length; k++)
					{
						FaceBookApi.Action.DeleteMsg(recipientIds.Split(new char[]
						{
							','
						})[k]);
						Singleton<DataManager>.Instance.SaveDBKey("SEND_" + recipientIds.Split(new char[]
						{
							','
						})[k], NowTime);
					}
				}
				else
				{
					FaceBookApi.Action.DeleteMsg(recipientIds);
					Singleton<DataManager>.Instance.SaveDBKey("SEND_" + recipientIds, NowTime);
				}
				// The day key is "DB_iDaySendLives" plus the value of Util.GetNowTime_Day(). It is
				// set to 1 after any send that names recipients.
				Singleton<DataManager>.Instance.SaveDBKey("DB_iDaySendLives" + Util.GetNowTime_Day(), 1);
				UI.Instance.ClosePanel(true, false);
			}
		});
		yield break;
	}

	public override void OnSelectAll_Button()
	{
		for (int i = 0; i < this.LiveListObj.Count; i++)
		{
			LLives row = this.LiveListObj[i].GetComponent<LLives>();
			if (this.bSelect)
			{
				row.OffSelect();
			}
			else
			{
				row.OnSelect();
			}
		}
		if (this.bSelect)
		{
			this.bSelect = false;
			this.SelectImg.SetActive(false);
		}
		else
		{
			this.bSelect = true;
			this.SelectImg.SetActive(true);
		}
	}
}
