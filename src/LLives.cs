/*
 * Holds one friend row: the id, the name and picture looked up through FaceBookApi, and a
 * selection flag that callers read with getSelect and getFriendID.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 好友一行: a friend's id, name and picture, selected at start.
/// </summary>
public class LLives : MonoBehaviour
{
    public Text Name;
    public Image Icon;
    public GameObject SelectImg;
    private string friendId;
    /// <summary>
    /// Starts true, but SelectImg only changes through OnSelect or OffSelect.
    /// </summary>
    private bool bSelect = true;

    public void SetPeopleImage(string id)
    {
        friendId = id;
        string name;
        // An unknown id leaves name null, and that null is what the label gets.
        FaceBookApi.Action.dFacebookName.TryGetValue(id, out name);
        Name.text = name;
        FaceBookApi.Action.SetImage(id, Icon);
    }

    public void SetFaceBookID(string id)
    {
        SetPeopleImage(id);
    }

    public bool getSelect()
    {
        return bSelect;
    }

    public string getFriendID()
    {
        return friendId;
    }

    public void OnSelect()
    {
        bSelect = true;
        SelectImg.SetActive(true);
    }

    public void OffSelect()
    {
        bSelect = false;
        SelectImg.SetActive(false);
    }
}
