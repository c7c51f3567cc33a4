/*
 * Panel that lists friends who asked for lives through Facebook app requests and lets the player
 * send lives back to the selected ones. On Start it fetches the player's pending requests, builds
 * one row per distinct sender, deletes later requests from a sender already listed, and grows the
 * container when there are more than four rows. FaceBookAskList links each sender id to its
 * request id, so DelAPPQuest can delete the right request. Sending skips friends already sent to
 * today, opens the Facebook request dialog, saves today's date per recipient and closes the panel.
 * A click that hits nothing, or hits an object whose name lacks "LivesUI", also closes it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Facebook.Unity;
using LitJson;
using System;




public class LivesUI : BaseUI
{

    public Text LivesTitle;
    public Text LivesTitleS;
    public Text LivesSelect;
    public Text LivesBtn;

    public GameObject Sendbtn;
    public GameObject Closebtn;


    public GameObject LLive;
    public GameObject LiveParent;

    /// <summary>
    /// Row objects built by InitFaceBookSent in request order. Call_SentLife and SelectAll read
    /// their LLives components, and UpdatePosition removes entries from this list.
    /// </summary>
    List<GameObject> LiveListObj;


    public GameObject SelectImg;


    /// <summary>
    /// Static reference set in Start to the most recently started instance.
    /// </summary>
    public static LivesUI action;

    /// <summary>
    /// One entry per distinct sender, holding the first matching request seen from that sender.
    /// DelAPPQuest searches it to turn a sender id into a request id.
    /// </summary>
    List<FaceBookMessage> FaceBookAskList;

    /// <summary>
    /// Number of rows currently listed. InitFaceBookSent sets it and UpdatePosition lowers it to
    /// decide whether the container must still shrink.
    /// </summary>
    int iNowCount;
    /// <summary>
    /// Select-all state. It starts true, and SelectAll flips it on each call.
    /// </summary>
    bool bSelect = true;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.LivesUI;
    }

    public void InitLanguageFont()
    {
        DataManager.Instance.SetLanguageFont(LivesSelect, DataManager.Instance.LanguageColor[3], DataManager.Instance.LanguageColor[3], 0, "LivesSelect");
        DataManager.Instance.SetLanguageFont(LivesBtn, DataManager.Instance.LanguageColor[3], DataManager.Instance.LanguageColor[3], 0, "LivesSendBtn");
    }





    /// <summary>
    /// Waits for the button animation time before closing, so the press animation can play first.
    /// </summary>
    IEnumerator Call_CloseLivesUI(float time)
    {
        yield return new WaitForSeconds(time);
        CloseUI();
    }

    public void CloseLivesUI()
    {
        // While DataManager.bClick is false, the button press does nothing.
        if (DataManager.bClick == false)
            return;

        BaseUIAnimation.action.ClickButton(Closebtn.gameObject);
        StartCoroutine(Call_CloseLivesUI(DataManager.btnAnimationTime));
    }


    void Start()
    {
        Debug.Log(" OnStart InitFaceBookSent>1");


        action = this;
        DataManager.Instance.bFacebookSend = true;
        InitLanguageFont();

        InitFaceBookSent();

    }


    public void InitFaceBookSent()
    {
        Debug.Log("InitFaceBookSent>2");
        // Both lists start empty on each call. The rows appear only once the Graph API callback
        // runs.
        LiveListObj = new List<GameObject>();
        int iCount = 0;
        List<string> lFaceListID = new List<string>();
        FaceBookAskList = new List<FaceBookMessage>();
        // Runs when the Graph API answers. On an error the callback returns early, so no rows are
        // built and iNowCount keeps its previous value.
        FB.API("/me/apprequests", HttpMethod.GET, (IGraphResult result) =>
        {
            if (result.Error != null)
                return;

            JsonData dJsonData = LitJson.JsonMapper.ToObject(result.RawResult);
            Debug.Log("InitFaceBookSent> dJsonData 3" + dJsonData);
            for (int i = 0; i < dJsonData["data"].Count; i++)
            {
                FaceBookMessage tmpFaceBookSent;
                tmpFaceBookSent.id = dJsonData["data"][i]["id"].ToString();
                tmpFaceBookSent.from_id = dJsonData["data"][i]["from"]["id"].ToString();
                tmpFaceBookSent.from_name = dJsonData["data"][i]["from"]["name"].ToString();
                tmpFaceBookSent.message = (dJsonData["data"][i]["message"]).ToString();
                tmpFaceBookSent.created_time = dJsonData["data"][i]["created_time"].ToString();


                Debug.Log("Live FaceBookMessage.message=" + tmpFaceBookSent.message);

                // Only requests whose message equals DataManager.FacebookAskString count as asks
                // for lives. Every other request is ignored and left on the server.
                if (tmpFaceBookSent.message == DataManager.FacebookAskString)
                {
                    Debug.Log("Live1 FaceBookMessage.message=" + tmpFaceBookSent.message);
                    // The first request from a sender gets a row. Any later request from the same
                    // sender is deleted on the server by its own request id.
                    if (!lFaceListID.Contains(tmpFaceBookSent.from_id))
                    {
                        Debug.Log("Live 2FaceBookMessage.message=" + tmpFaceBookSent.message);
                        lFaceListID.Add(tmpFaceBookSent.from_id);
                        FaceBookAskList.Add(tmpFaceBookSent);
                        iCount++;
                        GameObject rowObj = Instantiate(LLive);
                        rowObj.transform.SetParent(LiveParent.transform, false);
                        LLives row = rowObj.GetComponent<LLives>();
                        row.SetFaceBookID(tmpFaceBookSent.from_id);
                        LiveListObj.Add(rowObj);

                    }
                    else
                    {

                        FB.API(tmpFaceBookSent.id, HttpMethod.DELETE, delegate (IGraphResult _result)
                        {
                            Debug.Log("DELETE Result:" + _result.RawResult.ToString());
                        });

                    }

                }

            }

            // The container holds four rows as laid out. Each extra row adds 140 to its height and
            // moves it down by half of that. Example: 6 rows give yCnt 2, so the height grows by
            // 280 and y drops by 140.
            if (iCount > 4)
            {
                int ySpace = 140;
                int yCnt = iCount - 4;
                RectTransform rect = LiveParent.transform.GetComponent<RectTransform>();
                rect.localPosition = new Vector3(rect.localPosition.x,
                        rect.localPosition.y - (ySpace * yCnt) / 2, rect.localPosition.z);
                rect.sizeDelta = new Vector2(rect.sizeDelta.x, rect.sizeDelta.y + (ySpace * yCnt));
            }

            iNowCount = iCount;
        });

    }

    /// <summary>
    /// Deletes this friend's request, shrinks the container by one row and moves it back up by half
    /// a row while it is grown past four rows, and drops the first row matching FriendID from the list.
    /// </summary>
    public void UpdatePosition(string FriendID)
    {
        DelAPPQuest(FriendID);

        int ySpace = 140;
        // The check comes after the decrement, so going from 5 rows to 4 still shrinks the
        // container. Example: 6 rows grew it by 280; removing two rows (6 to 5, then 5 to 4)
        // shrinks it twice, by 140 each time, and moves it up 70 each time, undoing the growth
        // exactly.
        iNowCount--;
        if (iNowCount >= 4)
        {
            RectTransform rect = LiveParent.transform.GetComponent<RectTransform>();
            rect.localPosition = new Vector3(rect.localPosition.x, rect.localPosition.y + ySpace / 2, rect.localPosition.z);
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, rect.sizeDelta.y - ySpace);
        }

        // Only the list entry is removed here. The row's game object is not changed by this
        // method.
        for (int i = 0; i < LiveListObj.Count; i++)
        {
            LLives row = LiveListObj[i].GetComponent<LLives>();
            if (row.getFriendID() == FriendID)
            {
                LiveListObj.RemoveAt(i);
                break;
            }

        }


    }



    // Update is called once per frame
    void Update()
    {

        // On a left click, TouchChecker finds the object under the pointer, and the panel closes
        // unless that object's name contains "LivesUI".
        if (Input.GetMouseButtonDown(0))
        {
            GameObject touched = GameControllerStart.Instance.TouchChecker(Input.mousePosition);
            if (touched == null)
            {
                CloseUI();
                return;
            }
            if (touched.name.LastIndexOf("LivesUI") < 0)
            {

                CloseUI();

            }

        }

    }



    /// <summary>
    /// Runs after the button animation delay. It returns early when no rows exist.
    /// </summary>
    IEnumerator Call_SentLife(float time)
    {
        yield return new WaitForSeconds(time);

        // Today's date as yyyy-MM-dd. It is saved under "SEND_" plus the friend id after a send,
        // and compared here to skip friends already sent to today.
        string NowTime = System.DateTime.Now.ToString("yyyy-MM-dd");

        if (LiveListObj == null)
        {
            yield break;
        }
        if (LiveListObj.Count <= 0)
        {
            yield break;
        }

        List<string> LSendFriendList = new List<string>();
        int iCount = 0;
        for (int i = 0; i < LiveListObj.Count; i++)
        {
            LLives row = LiveListObj[i].GetComponent<LLives>();
            if (row.getSelect() == true)
            {
                string friendID = row.getFriendID();
                string sentDate = DataManager.Instance.GetDBKey("SEND_" + friendID, string.Empty);

                // A selected friend whose saved SEND_ date equals today is left out of this send.
                if (NowTime == sentDate)
                {
                    continue;
                }

                LSendFriendList.Add(friendID);
                iCount++;
             }

        }

        // If nothing is selected, or every selected friend was already sent to today, the dialog
        // never opens.
        if (iCount <= 0)
            yield break;


        // Opens the Facebook request dialog with FaceBookApi.FacebookSendLiftString as the
        // message, addressed to the collected friend ids. The callback parses the raw result as
        // JSON.
        FB.AppRequest(FaceBookApi.FacebookSendLiftString, LSendFriendList, null, null, null, null, "Send Loves Title", delegate (IAppRequestResult result)
         {
             JsonData dJsonData = LitJson.JsonMapper.ToObject(result.RawResult.ToString());
             // A cancelled or failed send names no recipients: nothing is saved and the panel stays open.
             if (!dJsonData.ContainsKey("to"))
                 return;
             string recipientIds = string.Empty;
             // A "to" value whose text is exactly 15 characters is taken as one id. Otherwise the
             // elements are joined with commas between them.
             if (dJsonData["to"].ToString().Length == 15)
             {

                 recipientIds = dJsonData["to"].ToString();
             }
             else
             {
                 for (int i = 0; i < dJsonData["to"].Count; i++)
                 {
                     recipientIds = recipientIds + (i == 0 ? string.Empty : ",") + dJsonData["to"][i].ToString();
                 }
             }
             // Strips the quote characters left by the JSON text, so each id can be used as a
             // plain key.
             recipientIds = recipientIds.Replace("\"", string.Empty);

             // A result shorter than three characters is treated as having no recipients. Nothing
             // is saved and the panel stays open.
             if (recipientIds.Length >= 3)
             {
                 // With a comma present, each id is handled on its own. Example: "a1,b2" deletes
                 // the request for a1 and saves today under SEND_a1, then does the same for b2.
                 if (recipientIds.LastIndexOf(",") >= 0)
                 {
                     for (int i = 0; i < recipientIds.Split(',').Length; i++)
                     {
                         FaceBookApi.Action.DeleteMsg(recipientIds.Split(',')[i]);

                         DataManager.Instance.SaveDBKey("SEND_" + recipientIds.Split(',')[i], NowTime);
                     }

                 }
                 else
                 {
                     FaceBookApi.Action.DeleteMsg(recipientIds);
                     DataManager.Instance.SaveDBKey("SEND_" + recipientIds, NowTime);

                 }

                 // Records a flag of 1 under a key that ends with the current day from
                 // Util.GetNowTime_Day.
                 DataManager.Instance.SaveDBKey("DB_iDaySendLives" + Util.GetNowTime_Day(), 1);
                 CloseUI();


             }
         });
    }


    /// <summary>
    /// Send button handler. It is ignored while DataManager.bClick is false, and otherwise plays
    /// the press animation before Call_SentLife runs.
    /// </summary>
    public void SentLife()
    {
        if (DataManager.bClick == false)
            return;

        BaseUIAnimation.action.ClickButton(Sendbtn.gameObject);
        StartCoroutine(Call_SentLife(DataManager.btnAnimationTime));
    }



    /// <summary>
    /// Handles a request dialog result. On success it saves today's date for each id in "to" and
    /// deletes their requests through DelAPPQuest. It then closes the panel. The "to" text is split
    /// on commas without removing quotes.
    /// </summary>
    public void AppRequestCallBack(IAppRequestResult result)
    {
        if (result.Error == null)
        {


            JsonData jsonData = LitJson.JsonMapper.ToObject(result.RawResult.ToString());
            if (!jsonData.ContainsKey("to"))
                return;
            string Getlife = jsonData["to"].ToString();
            if (Getlife.LastIndexOf(",") >= 0)
            {
                for (int i = 0; i < Getlife.Split(',').Length; i++)
                {
                    string tmpTime = System.DateTime.Now.ToString("yyyy-MM-dd");
                    DataManager.Instance.SaveDBKey("SEND_" + Getlife.Split(',')[i].ToString(), tmpTime);

                    DelAPPQuest(Getlife.Split(',')[i].ToString());
                }
            }
            else
            {
                DataManager.Instance.SaveDBKey("SEND_" + Getlife, System.DateTime.Now.ToString("yyyy-MM-dd"));
                DelAPPQuest(Getlife);
            }

            CloseUI();

        }

    }

    /// <summary>
    /// Ignores null ids and ids shorter than three characters. If ID matches a sender in
    /// FaceBookAskList, it is replaced by that sender's request id. If not, ID itself is sent as
    /// the object to delete. The delete result is not read.
    /// </summary>
    public void DelAPPQuest(string ID)
    {
        if ((ID == null) || (ID == string.Empty) || (ID.Length < 3))
            return;


        for (int i = 0; i < FaceBookAskList.Count; i++)
        {
            if (ID == FaceBookAskList[i].from_id)
            {
                ID = FaceBookAskList[i].id;
                break;
            }
        }

        FB.API(ID, HttpMethod.DELETE, delegate (IGraphResult result)
        {
        });
    }
    /// <summary>
    /// Toggles every row together. While bSelect is true, the call deselects all rows and hides
    /// SelectImg; the next call selects all rows and shows SelectImg.
    /// </summary>
    public void SelectAll()
    {
        for (int i = 0; i < LiveListObj.Count; i++)
        {

            LLives row = LiveListObj[i].GetComponent<LLives>();
            if (bSelect == true)
            {
                row.OffSelect();
            }
            else
            {
                row.OnSelect();
            }
        }

        if (bSelect == true)
        {
            bSelect = false;
            SelectImg.SetActive(false);
        }
        else
        {
            bSelect = true;
            SelectImg.SetActive(true);
        }


    }
}
