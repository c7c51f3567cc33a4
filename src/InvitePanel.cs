/*
 * Lists the player's Facebook friends as selectable rows and sends an app request to the chosen
 * ones. While the friend list held by FaceBookApi is still empty, loading retries from a coroutine
 * until friends arrive. Each friend becomes a copy of the LLive template under LiveParent and is
 * tracked in LiveListObj. Sending waits for the button animation, gathers the IDs of the selected
 * rows and closes the panel when the request callback returns. The select-all toggle flips every
 * row and the check image together.
 */
using Facebook.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InvitePanel : InvitePanelBase
{
	public static InvitePanel panel;

	public GameObject LiveParent;

	public GameObject LLive;

	private int iNowCount;

	public GameObject SelectImg;

	private List<GameObject> LiveListObj;

	/// <summary>
	/// Toggle state for the select-all button; true means the next press deselects every row.
	/// </summary>
	private bool bSelect = true;

	public override void InitUI()
	{
		InvitePanel.panel = this;
		Debug.Log("InviteUI  Start  ");
		this.LoadFriends();
	}

	private void LoadFriends()
	{
		// The list is rebuilt on every call, so a retry from IELoadFirends starts with an empty
		// list.
		this.LiveListObj = new List<GameObject>();
		int iCount = FaceBookApi.Action.LFacebookFriend.Count;
		if (iCount <= 0)
		{
			base.StartCoroutine(this.IELoadFirends());
			return;
		}
		int i = 0;
		while (i < iCount)
		{
			this.LoadFriend(FaceBookApi.Action.dFacebookName[FaceBookApi.Action.LFacebookFriend[i]], FaceBookApi.Action.LFacebookFriend[i]);
			i++;
		}
		// Each row past the first three adds 140 to the container's height and moves it down by
		// half of that. For 5 friends, Count is 2, the height grows by 280 and y drops by 140.
		if (iCount > 3)
		{
			int iHigth = 140;
			int Count = iCount - 3;
			RectTransform iRectTransform = this.LiveParent.transform.GetComponent<RectTransform>();
			iRectTransform.localPosition = new Vector3(iRectTransform.localPosition.x, iRectTransform.localPosition.y - iHigth * Count / 2, iRectTransform.localPosition.z);
			iRectTransform.sizeDelta = new Vector2(iRectTransform.sizeDelta.x, iRectTransform.sizeDelta.y + iHigth * Count);
		}
		this.iNowCount = iCount;
	}

	private IEnumerator IELoadFirends()
	{
		// Polls once a second after a short first wait. The loop has no time limit, so it runs
		// until the list fills or the panel's GameObject is disabled or destroyed.
		yield return new WaitForSeconds(0.1f);
		while (true)
		{
			int iCount = FaceBookApi.Action.LFacebookFriend.Count;
			if (iCount > 0)
			{
				this.LoadFriends();
				break;
			}
			yield return new WaitForSeconds(1f);
		}
		yield break;
	}

	public void LoadFriend(string name, string id)
	{
		// The clone is parented with worldPositionStays false, so the row takes the container's
		// layout instead of keeping the template's world position.
		GameObject newObj = UnityEngine.Object.Instantiate<GameObject>(this.LLive);
		newObj.transform.SetParent(this.LiveParent.transform, false);
		newObj.SetActive(true);
		this.LiveListObj.Add(newObj);
		LLives iLive = newObj.GetComponent<LLives>();
		iLive.SetPeopleImage(id);
	}

	public override void OnContinue_Button()
	{
		base.StartCoroutine(this.Call_ClickInviteUI(DataManager.btnAnimationTime));
	}

	private IEnumerator Call_ClickInviteUI(float time)
	{
		yield return new WaitForSeconds(time);
		if (this.LiveListObj == null)
		{
			yield break;
		}
		if (this.LiveListObj.Count <= 0)
		{
			yield break;
		}
		string requestTo = string.Empty;
		List<string> LSendFriendList = new List<string>();
		int iCount = 0;
		for (int i = 0; i < this.LiveListObj.Count; i++)
		{
			GameObject obj = this.LiveListObj[i];
			LLives iLive = obj.GetComponent<LLives>();
			if (iLive.getSelect())
			{
				if (iCount == 0)
				{
					requestTo += iLive.getFriendID();
					LSendFriendList.Add(iLive.getFriendID());
				}
				else
				{
					LSendFriendList.Add(iLive.getFriendID());
					requestTo = requestTo + "," + iLive.getFriendID();
				}
				iCount++;
			}
		}
		// Nothing is sent when no row is selected, and the panel stays open.
		if (iCount <= 0)
		{
			yield break;
		}
		// This callback closes the panel whatever the result, unlike AppRequestCallBack, which
		// closes only when there is no error.
		FB.AppRequest(FaceBookApi.FacebookSendLiftString, LSendFriendList, null, null, null, null, FaceBookApi.FacebookSendLiftString, delegate(IAppRequestResult result)
		{
			UI.Instance.ClosePanel(true, false);
		});
		yield break;
	}

	public void AppRequestCallBack(IAppRequestResult result)
	{
		if (result.Error == null)
		{
			UI.Instance.ClosePanel(true, false);
		}
		Debug.Log(result.RawResult);
	}

	public override void OnSelectAllBtn()
	{
		for (int i = 0; i < this.LiveListObj.Count; i++)
		{
			GameObject obj = this.LiveListObj[i];
			LLives iLive = obj.GetComponent<LLives>();
			if (this.bSelect)
			{
				iLive.OffSelect();
			}
			else
			{
				iLive.OnSelect();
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
