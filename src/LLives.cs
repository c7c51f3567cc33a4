using UnityEngine;
using UnityEngine.UI;

public class LLives : MonoBehaviour
{
    public Text Name;
    public Image Icon;
    public GameObject SelectImg;
    private string friendId;
    private bool bSelect = true;

    public void SetPeopleImage(string id)
    {
        friendId = id;
    }

    public void SetFaceBookID(string id)
    {
        friendId = id;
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
