/*
 * Handles one incoming Facebook message row. After the click animation delay, its receive button
 * removes the row, deletes the request through the Graph API and grants one power if the delete
 * succeeds. SetMsg must run before the button is pressed.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity;
using LitJson;
public class LMsg : MonoBehaviour {

    public GameObject msgbtn;
    private FaceBookMessage _FaceBookMessage;
    // Use this for initialization
    void Start () {

    }
    public void SetMsg(FaceBookMessage faceBookMessage)
    {
        _FaceBookMessage = faceBookMessage;
    }

	// Update is called once per frame
	void Update () {

    }
    IEnumerator Call_ReceiveBtn(float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(this.gameObject);
        MessageUI.action.UpdatePosition();

        FB.API(_FaceBookMessage.id, HttpMethod.DELETE, result =>
        {
            JsonData dresult = LitJson.JsonMapper.ToObject(result.RawResult);
            string success = dresult["success"].ToString();
            // Power is granted only when the response's success field reads true, in either
            // capitalization.
            if (success == "True" || success == "true")
            {
                Singleton<UserManager>.Instance.addPower(1, false);
            }
        });
    }

    public void ReceiveBtn()
    {
        if (!DataManager.bClick)
        {
            return;
        }
        BaseUIAnimation.action.ClickButton(msgbtn.gameObject);
        StartCoroutine(Call_ReceiveBtn(DataManager.btnAnimationTime));
    }
}
