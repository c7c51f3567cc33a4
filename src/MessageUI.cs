/*
 * Message panel that shows the lives friends have sent as Facebook app requests, one LMsg row per
 * sender, with a count label. On Start it shows a count of zero, then, if the player is logged in,
 * fetches pending requests and keeps those whose message equals
 * DataManager.FacebookSendLiftString. The first request from each sender gets a row, and later
 * ones from the same sender are deleted on the server. When logged out, the count is set to 1000,
 * which hides the label. The container grows for each row past five, and UpdatePosition undoes one
 * row of that growth each time a row is removed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;
using Facebook.Unity;
using System;




public class MessageUI : BaseUI
{

    public GameObject lMsg;
    public GameObject MsgParent;
    public Text MessageTitle;
    public Text MessageTitle_S;
    public Text MessAgeText;
    public Text ConnectRemark;
    public Text Setting_Connect;

    /// <summary>
    /// Static reference set in Start to the most recently started instance.
    /// </summary>
    public static MessageUI action;
    public GameObject NoFaceBookLogin;

    public GameObject ConFace_book_btn;

    public GameObject Close_btn;


    /// <summary>
    /// Rows currently shown. The fetch callback sets it and UpdatePosition lowers it.
    /// </summary>
    int iNowCount;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.MessageUI;
    }


    public void InitLanguageFont()
    {
        DataManager.Instance.SetLanguageFont(Setting_Connect, DataManager.Instance.LanguageColor[0], DataManager.Instance.LanguageColor[1], 0, "Setting_Connect");
        DataManager.Instance.SetLanguageFont(MessAgeText, DataManager.Instance.LanguageColor[3], DataManager.Instance.LanguageColor[3], 0, "MessageText");
        DataManager.Instance.SetLanguageFont(MessAgeText, DataManager.Instance.LanguageColor[3], DataManager.Instance.LanguageColor[3], 0, "MessageText");
        DataManager.Instance.SetLanguageFont(ConnectRemark, DataManager.Instance.LanguageColor[0], 
                        DataManager.Instance.LanguageColor[3], 0,"ConnectRemark");
    }
    // Use this for initialization
    void Start()
    {

        action = this;
        // Shows "0 / " plus the label text until the request list arrives.
        UpdateMesCount(0);

        InitLanguageFont();

        LoadFacebookMessage();


        BaseUIAnimation.action.CreateButton(ConFace_book_btn.gameObject);


    }

    // Update is called once per frame
    void Update()
    {

        // On a left click, the panel closes unless the object under the pointer has "MessageUI" in
        // its name.
        if (Input.GetMouseButtonDown(0))
        {
            GameObject touched = GameControllerStart.Instance.TouchChecker(Input.mousePosition);
            if (touched == null)
            {
                CloseUI();
                return;
            }
            if (touched.name.LastIndexOf("MessageUI") < 0)
            {
                CloseUI();
            }
        }

    }




    /// <summary>
    /// After the button animation, a logged-in player only has NoFaceBookLogin hidden. Otherwise,
    /// login starts through FaceBookApi, and messages are not reloaded here.
    /// </summary>
    IEnumerator Call_FacebookLogin(float time)
    {
        yield return new WaitForSeconds(time);

        if (FB.IsLoggedIn)
        {
            NoFaceBookLogin.SetActive(false);
        }
        else
            FaceBookApi.Action.FackBookLogin();
    }

    public void FacebookLogin()
    {
        if (DataManager.bClick == false)
            return;

        BaseUIAnimation.action.ClickButton(ConFace_book_btn.gameObject);
        StartCoroutine(Call_FacebookLogin(DataManager.btnAnimationTime));
    }

    public void LoadFacebookMessage()
    {



        if (FB.IsLoggedIn == false)
        {
            // 1000 is above 999, so UpdateMesCount hides the label instead of showing a count.
            UpdateMesCount(1000);
            return;
        }
        else
            NoFaceBookLogin.SetActive(false);

        int iCount = 0;
        List<string> LMessageID = new List<string>();
        FB.API("/me/apprequests", HttpMethod.GET, (IGraphResult result) =>
           {
               if (result.Error != null)
                   return;

               // Parsed inside the callback, so rows and the count appear only after the Graph API
               // answers. On an error nothing changes.
               JsonData dJsonData = LitJson.JsonMapper.ToObject(result.RawResult);

               for (int i = 0; i < dJsonData["data"].Count; i++)
               {
                   FaceBookMessage tmpFaceBookSent;
                   tmpFaceBookSent.id = dJsonData["data"][i]["id"].ToString();
                   tmpFaceBookSent.from_id = dJsonData["data"][i]["from"]["id"].ToString();
                   tmpFaceBookSent.from_name = dJsonData["data"][i]["from"]["name"].ToString();
                   tmpFaceBookSent.message = (dJsonData["data"][i]["message"]).ToString();
                   tmpFaceBookSent.created_time = dJsonData["data"][i]["created_time"].ToString();


                   if (tmpFaceBookSent.message == DataManager.FacebookSendLiftString)
                   {
                       if (!LMessageID.Contains(tmpFaceBookSent.from_id))
                       {
                           LMessageID.Add(tmpFaceBookSent.from_id);
                           GameObject rowObj = Instantiate(lMsg);
                           rowObj.transform.SetParent(MsgParent.transform, false);

                           LMsg row = rowObj.GetComponent<LMsg>();
                           row.SetMsg(tmpFaceBookSent);
                           iCount++;
                       }
                       else
                       {

                           FB.API(tmpFaceBookSent.id, HttpMethod.DELETE, delegate (IGraphResult _result) {
                               Debug.Log("DELETE Result:" + _result.RawResult.ToString());
                           });

                       }


                   }


               }

               // Five rows fit as laid out. Example: 7 rows give yCnt 2, so the height grows by
               // 280 and y drops by 140.
               int ySpace = 140;
               int yCnt = iCount - 5;
               if (iCount > 5)
               {

                   RectTransform rect = MsgParent.transform.GetComponent<RectTransform>();
                   rect.localPosition = new Vector3(rect.localPosition.x,
                           rect.localPosition.y - (ySpace * yCnt) / 2, rect.localPosition.z);
                   rect.sizeDelta = new Vector2(rect.sizeDelta.x, rect.sizeDelta.y + (ySpace * yCnt));

               }

               iNowCount = iCount;
               UpdateMesCount(iCount);

           });
    }



    /// <summary>
    /// Call after one row is removed. It lowers the count, and while the container is grown past five
    /// rows it shrinks it by one row and moves it back up by half a row.
    /// </summary>
    public void UpdatePosition()
    {
        int ySpace = 140;
        iNowCount--;

        UpdateMesCount(iNowCount);

        // Checked after the decrement, so going from 6 rows to 5 still shrinks the container by
        // 140 and moves it up by 70.
        if (iNowCount >= 5)
        {
            RectTransform rect = MsgParent.transform.GetComponent<RectTransform>();
            rect.localPosition = new Vector3(rect.localPosition.x, rect.localPosition.y + ySpace / 2, rect.localPosition.z);
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, rect.sizeDelta.y - ySpace);
        }
    }


    public void UpdateMesCount(int iCount)
    {

        // Counts above 999 hide the label and stand for the logged-out state. Otherwise, the text
        // is the count, " / ", then the localized "MessageText" for DataManager.Language. Example:
        // 3 gives "3 / " followed by that text.
        if (iCount > 999)
        {
            MessAgeText.enabled = false;
            return;
        }
        else
            MessAgeText.enabled = true;

        string tmpMessText =   Singleton<DataManager>.Instance.dDataLanguage["MessageText"][DataManager.Language];
        MessAgeText.text = iCount + " / " + tmpMessText;
    }


    /// <summary>
    /// Close button handler. It is ignored while DataManager.bClick is false, and otherwise closes
    /// after the press animation.
    /// </summary>
    public void CloseUIForMsg()
    {
        if (DataManager.bClick == false)
            return;

        BaseUIAnimation.action.ClickButton(Close_btn.gameObject);
        StartCoroutine(Call_CloseUIForMsg(DataManager.btnAnimationTime));
    }


    IEnumerator Call_CloseUIForMsg(float time)
    {
        yield return new WaitForSeconds(time);
        CloseUI();
    }

}
