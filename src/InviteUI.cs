/*
 * Facebook invite list. It builds one selectable entry per friend known to FaceBookApi, lets the
 * player toggle the selection, and sends an app request to the selected friends. If no friends are
 * loaded when it starts, a coroutine polls until some arrive. Buttons run BaseUIAnimation's click
 * animation first and act after DataManager.btnAnimationTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Facebook.Unity;

public class InviteUI : BaseUI
{
    public GameObject CloseBtn;
    public GameObject SendBtn;
    public GameObject LLive;
    public GameObject LiveParent;
    public static InviteUI action;
    public GameObject SelectImg;
    private List<GameObject> LiveListObj;
    int iNowCount;
    bool bSelect = true;
    public override EnumUIType GetUIType()
    {
        return EnumUIType.InviteUI;
    }

    void Start()
    {
        Debug.Log("InviteUI  Start  ");
        action = this;
        BaseUIAnimation.action.CreateButton(SendBtn.gameObject, true);
        LoadFriends();
    }
    void LoadFriends()
    {
        LiveListObj = new List<GameObject>();
        int iCount = FaceBookApi.Action.LFacebookFriend.Count;
        if (iCount <= 0) {
            StartCoroutine(IELoadFirends());
            return;
        }
        for (int i = 0; i < iCount; i++) {
            LoadFriend(FaceBookApi.Action.dFacebookName[FaceBookApi.Action.LFacebookFriend[i]], FaceBookApi.Action.LFacebookFriend[i]);
        }

        // Each row is 140 high and the first three fit already; for 6 friends, Count is 3, so
        // height grows by 420 and the list moves down by 210 to keep its top edge still.
        if (iCount > 3) {
            int iHigth = 140;
            int Count = iCount - 3;
            RectTransform iRectTransform = LiveParent.transform.GetComponent<RectTransform>();
            iRectTransform.localPosition = new Vector3(iRectTransform.localPosition.x, iRectTransform.localPosition.y + (-iHigth*Count / 2), iRectTransform.localPosition.z);

            iRectTransform.sizeDelta = new Vector2(iRectTransform.sizeDelta.x, iRectTransform.sizeDelta.y + (iHigth*Count));
        }
        iNowCount = iCount;
    }
    /// <summary>
    /// Waits 0.1 seconds, then checks every second and loads the list once, as soon as the friend
    /// count is above zero. It keeps polling for as long as the count stays zero.
    /// </summary>
    IEnumerator IELoadFirends() {
        yield return new WaitForSeconds(0.1f);
        while (true) {
            int iCount = FaceBookApi.Action.LFacebookFriend.Count;
            if (iCount > 0) {
                LoadFriends();
                yield break;
            }
            yield return new WaitForSeconds(1);
        }
    }
    public void ClickInviteUI() {
        if (!DataManager.bClick) {
            return;
        }
        BaseUIAnimation.action.ClickButton(SendBtn.gameObject);
        StartCoroutine(Call_ClickInviteUI(DataManager.btnAnimationTime));
    }

    IEnumerator Call_ClickInviteUI(float time) {
        yield return new WaitForSeconds(time);
        // Nothing is sent when no entries exist or none are selected.
        if (LiveListObj == null) {
            yield break;
        }
        if (LiveListObj.Count <=0) {
            yield break;
        }
        string requestTo = string.Empty;
        List<string> LSendFriendList = new List<string>();
        int iCount = 0;
        for (int i = 0; i < LiveListObj.Count; i++) {
            GameObject obj = LiveListObj[i];
            LLives iLive = obj.GetComponent<LLives>();
            if (!iLive.getSelect()) {
                continue;
            }
            // Selected IDs are gathered both as a list for the request and as a comma-joined
            // string. For selected IDs a and b, the string becomes a,b.
            if (iCount == 0){
                requestTo += iLive.getFriendID();
                LSendFriendList.Add(iLive.getFriendID());
            } else {
                LSendFriendList.Add(iLive.getFriendID());
                requestTo = requestTo + "," + iLive.getFriendID();
            }
            iCount++;
        }
        if (iCount <=0) {
            yield break;
        }

        // FacebookSendLiftString serves as both message and title. The callback closes the popup
        // whatever the result, errors and cancels included.
        FB.AppRequest(
            FaceBookApi.FacebookSendLiftString,
            LSendFriendList, null,
            null,
            null, null,
            FaceBookApi.FacebookSendLiftString,
            result =>
            {
                CloseUI(false);
            }
        );
    }

    public void AppRequestCallBack(IAppRequestResult result) {
        // Unlike the inline callback, this one closes only when the result has no error, and it
        // logs the raw response in every case.
        if (result.Error == null) {
            CloseUI(false);
        }
        Debug.Log(result.RawResult);
    }

    /// <summary>
    /// bSelect starts true, so the first call deselects every entry and hides SelectImg, and the
    /// next call selects them all and shows it again.
    /// </summary>
    public void SelectAll() {
        for (int i = 0; i < LiveListObj.Count; i++) {
            GameObject obj = LiveListObj[i];
            LLives iLive = obj.GetComponent<LLives>();
            if (bSelect) {
                iLive.OffSelect();
            } else {
                iLive.OnSelect();
            }
        }

        if (bSelect) {
            bSelect = false;
            SelectImg.SetActive(false);
        } else {
            bSelect = true;
            SelectImg.SetActive(true);
        }
    }

    public void LoadFriend(string name, string id) {
        var newObj = Instantiate(LLive);
        // Parented without keeping world position so the copy takes LiveParent's layout, and
        // activated explicitly so it shows even when the template is inactive.
        newObj.transform.SetParent(LiveParent.transform, false);
        newObj.SetActive(true);
        LiveListObj.Add(newObj);
        LLives iLive = newObj.GetComponent<LLives>();
        iLive.SetPeopleImage(id);
    }

    public void CloseInviteUI() {
        // Uses the same guard and delay as ClickInviteUI, then closes the popup without animation.
        if (!DataManager.bClick) {
            return;
        }
        BaseUIAnimation.action.ClickButton(CloseBtn.gameObject);
        StartCoroutine(Call_InviteUI(DataManager.btnAnimationTime));
    }

    IEnumerator Call_InviteUI(float time) {
        yield return new WaitForSeconds(time);
        CloseUI(false);
    }

    // Update is called once per frame
    void Update() {

    }
}
