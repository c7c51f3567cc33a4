using Facebook.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lists social-network friends as selectable rows and sends them an app request.
/// </summary>
public class InvitePanel : InvitePanelBase
{
	public static InvitePanel panel;

	public GameObject LiveParent;

	public GameObject LLive;

	private int iNowCount;

	public GameObject SelectImg;

	private List<GameObject> LiveListObj;

	private bool bSelect = true;

	public override void InitUI()
	{
		InvitePanel.panel = this;
		Debug.Log("InviteUI  Start  ");
		this.LoadFriends();
	}

	private void LoadFriends()
	{
		this.LiveListObj = new List<GameObject>();
		// An empty friend list means the list has not loaded yet; the coroutine waits for it and
		// then calls this method again.
		int count = FaceBookApi.Action.LFacebookFriend.Count;
		if (count <= 0)
		{
			base.StartCoroutine(this.IELoadFirends());
			return;
		}
		int num = 0;
		while (num < count)
		{
			this.LoadFriend(FaceBookApi.Action.dFacebookName[FaceBookApi.Action.LFacebookFriend[num]], FaceBookApi.Action.LFacebookFriend[num]);
			num++;
		}
		// The content box grows by 140 per friend beyond three and moves down by half that so its
		// top edge stays put; for 6 friends it grows 420 and moves down 210.
		if (count > 3)
		{
			int num2 = 140;
			int num3 = count - 3;
			RectTransform component = this.LiveParent.transform.GetComponent<RectTransform>();
			component.localPosition = new Vector3(component.localPosition.x, component.localPosition.y - (float)(num2 * num3 / 2), component.localPosition.z);
			component.sizeDelta = new Vector2(component.sizeDelta.x, component.sizeDelta.y + (float)(num2 * num3));
		}
		this.iNowCount = count;
	}

	private IEnumerator IELoadFirends()
	{
		yield return new WaitForSeconds(0.1f);
		// Polls every second with no limit, so it never ends if no friends ever arrive.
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
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.LLive);
		gameObject.transform.SetParent(this.LiveParent.transform, false);
		gameObject.SetActive(true);
		this.LiveListObj.Add(gameObject);
		LLives component = gameObject.GetComponent<LLives>();
		component.SetPeopleImage(id);
	}

	public override void OnContinue_Button()
	{
		base.StartCoroutine(this.Call_ClickInviteUI(DataManager.btnAnimationTime));
	}

	/// <summary>
	/// Waits for the button animation to finish before collecting the selection.
	/// </summary>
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
			GameObject gameObject = this.LiveListObj[i];
			LLives component = gameObject.GetComponent<LLives>();
			if (component.getSelect())
			{
				if (iCount == 0)
				{
					requestTo += component.getFriendID();
					LSendFriendList.Add(component.getFriendID());
				}
				else
				{
					LSendFriendList.Add(component.getFriendID());
					requestTo = requestTo + "," + component.getFriendID();
				}
				iCount++;
			}
		}
		if (iCount <= 0)
		{
			yield break;
		}
		// The panel closes whatever the request returns, including a cancel or an error.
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

	/// <summary>
	/// Flips every row together; bSelect starts true, so the first press clears all rows.
	/// </summary>
	public override void OnSelectAllBtn()
	{
		for (int i = 0; i < this.LiveListObj.Count; i++)
		{
			GameObject gameObject = this.LiveListObj[i];
			LLives component = gameObject.GetComponent<LLives>();
			if (this.bSelect)
			{
				component.OffSelect();
			}
			else
			{
				component.OnSelect();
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
