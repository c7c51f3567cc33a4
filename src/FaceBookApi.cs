/*
 * Holds the Facebook session for the game. Awake initialises the SDK, and FackBookLogin signs in,
 * records the user id and fills the friend list and the name and picture maps. LoadPicture fetches
 * pictures by id; it caches each one, and for the player it also refreshes peopleScript's picture.
 * DeleteMsg clears the help requests that one friend sent. A failed request is dropped and not
 * retried.
 */
using System.Collections.Generic;
using Facebook.Unity;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class FaceBookApi : MonoBehaviour
{
    public static FaceBookApi Action;
    public static string FacebookSendLiftString = DataManager.FacebookSendLiftString;
    public string UserId;
    public Sprite MyFacebookImage;
    /// <summary>
    /// Keyed by Facebook user id and filled only by LoadPicture, so an entry appears only after its
    /// request succeeds.
    /// </summary>
    public Dictionary<string, Sprite> dFacebookImage = new Dictionary<string, Sprite>();
    public Dictionary<string, string> dFacebookName = new Dictionary<string, string>();
    public List<string> LFacebookFriend = new List<string>();

    private void Awake()
    {
        Action = this;
        FB.Init();
    }

    public bool bLoginState()
    {
        return FB.IsLoggedIn;
    }

    //登录, then the player's picture and the friends with their names and pictures
    public void FackBookLogin()
    {
        // Asks for the profile and friends permissions. If login fails it only logs, and UserId
        // and the friend data stay as they were.
        FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends" }, result =>
        {
            if (result.Error != null)
            {
                Debug.Log("FackBookLogin error: " + result.Error);
                return;
            }
            UserId = result.AccessToken.UserId;
            LoadPicture(UserId, null);
            FB.API("/me/friends", HttpMethod.GET, friends =>
            {
                JsonData data = JsonMapper.ToObject(friends.RawResult)["data"];
                // Read before the loop: ShowFriends runs only when the list was empty before this
                // login, so a repeat login refreshes names and pictures without reopening the
                // friend view.
                bool first = LFacebookFriend.Count == 0;
                for (int i = 0; i < data.Count; i++)
                {
                    string id = data[i]["id"].ToString();
                    dFacebookName[id] = data[i]["name"].ToString();
                    LoadPicture(id, null);
                    // A repeated id overwrites its name, but the list never holds the same id
                    // twice.
                    if (!LFacebookFriend.Contains(id))
                    {
                        LFacebookFriend.Add(id);
                    }
                }
                if (first && LevelSceneUI.action)
                {
                    LevelSceneUI.action.ShowFriends();
                }
            });
        });
    }

    public void SetImage(string fid, Image image)
    {
        LoadPicture(fid, image);
    }

    private void LoadPicture(string fid, Image image)
    {
        // The response body is not used. On success the sprite comes from Resources at
        // Facebook/<id>; a failed request leaves both the cache and the image unchanged.
        FB.API("/" + fid + "/picture", HttpMethod.GET, result =>
        {
            if (result.Error != null)
            {
                return;
            }
            Sprite sprite = Resources.Load<Sprite>("Facebook/" + fid);
            dFacebookImage[fid] = sprite;
            if (fid == UserId)
            {
                MyFacebookImage = sprite;
                // Uses Unity's null check, so the player's picture is pushed only while a
                // peopleScript instance exists.
                if (peopleScript.action)
                {
                    peopleScript.action.ShowImage();
                }
            }
            if (image)
            {
                image.sprite = sprite;
            }
        });
    }

    //删除好友发来的求助: the request this friend sent to the player
    public void DeleteMsg(string fid)
    {
        FB.API("/me/apprequests", HttpMethod.GET, result =>
        {
            if (result.Error != null)
            {
                return;
            }
            JsonData data = JsonMapper.ToObject(result.RawResult)["data"];
            for (int i = 0; i < data.Count; i++)
            {
                // Deletes only the requests from this friend whose message equals
                // FacebookAskString, each by its own request id.
                if (data[i]["from"]["id"].ToString() == fid && data[i]["message"].ToString() == DataManager.FacebookAskString)
                {
                    FB.API(data[i]["id"].ToString(), HttpMethod.DELETE);
                }
            }
        });
    }
}
