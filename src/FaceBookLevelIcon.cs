/*
 * Drives one leaderboard row. The caller shows or hides the row, then sets its rank, avatar, name
 * and score. Each setter fills in random local content when it gets its default argument. Avatars
 * come from the player's own picture, from the shared FaceBookApi.Action image cache, or from a
 * later SetImage load.
 */
using UnityEngine;
using UnityEngine.UI;

public class FaceBookLevelIcon : MonoBehaviour {
    public Text LevelRankNumberText;
    public Text FaceBookName;
    public Text FaceBookScore;

    public GameObject HeadIcon;
    public GameObject LevelRankNumberBg;

    public Sprite RandNoOne;
    public Sprite[] LPeopleIcon;

    // Use this for initialization
    void Start () {
    
    }

    public void SetRankID()
    {
    }

    public void HideLine()
    {

    }

    // Update is called once per frame
    void Update () {
    
    }


    public void SetNoOne()
    {
        LevelRankNumberBg.GetComponent<Image>().sprite = RandNoOne;
    }

    public void SetRankNb(int index)
    {
        LevelRankNumberText.text = index.ToString();
    }

    public void SetHide()
    {
        this.gameObject.SetActive(false);
    }

    public void SetShow()
    {
        this.gameObject.SetActive(true);
    }

    public void SetHaedIcon(string Fid = "")
    {
        if (Fid == string.Empty)
        {
            // An empty id picks Random.Range(0, 6), an index from 0 to 5, so LPeopleIcon needs at
            // least six sprites.
            int iIndex = UnityEngine.Random.Range(0, 6);
            HeadIcon.GetComponent<Image>().sprite = LPeopleIcon[iIndex];
        }
        else if (Fid == FaceBookApi.Action.UserId)
        {
            // Unity object truthiness: when the player's picture isn't loaded yet, the row keeps
            // its current sprite.
            if (FaceBookApi.Action.MyFacebookImage)
            {
                HeadIcon.GetComponent<Image>().sprite = FaceBookApi.Action.MyFacebookImage;
            }
        }
        else
        {
            // Any exception from the cache lookup, such as a missing key, passes the Image to
            // SetImage to fill instead.
            try
            {
                HeadIcon.GetComponent<Image>().sprite = FaceBookApi.Action.dFacebookImage[Fid];
            }
            catch (System.Exception)
            {
                FaceBookApi.Action.SetImage(Fid, HeadIcon.GetComponent<Image>());
            }
        }
    }

    public void SetScore(int iScore = 0)
    {
        // Zero counts as no score, so a real score of 0 shows a random value from 10000 to 49999.
        if (iScore == 0)
        {
            int iRand = UnityEngine.Random.Range(10000, 50000);
            FaceBookScore.text = iRand.ToString();
        }
        else
        {
            FaceBookScore.text = iScore.ToString();
        }
    }

    public void SetName(string Name = "")
    {
        if (Name == string.Empty)
        {
            // All three entries are the same, so the random pick always gives "You".
            string[] tempNameArray = { "You", "You", "You" };
            int iNameIndex = UnityEngine.Random.Range(0, tempNameArray.Length);
            string tempName = tempNameArray[iNameIndex];
            FaceBookName.text = tempName;
        }
        else
        {
            FaceBookName.text = Name;
        }
    }


}
