using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FaceBookApi : MonoBehaviour
{
    public static FaceBookApi Action;
    public static string FacebookSendLiftString = DataManager.FacebookSendLiftString;
    public string UserId;
    public Sprite MyFacebookImage;
    public Dictionary<string, Sprite> dFacebookImage = new Dictionary<string, Sprite>();
    public Dictionary<string, string> dFacebookName = new Dictionary<string, string>();
    public List<string> LFacebookFriend = new List<string>();

    private void Awake()
    {
        Action = this;
    }

    public bool bLoginState()
    {
        return false;
    }

    public void FackBookLogin()
    {
    }

    public void SetImage(string fid, Image image)
    {
    }

    public void DeleteMsg(string fid)
    {
    }
}
