/*
 * Controls one backpack slot. SetIcon fills it either as a counted item or, for ids of 100 and up,
 * as a timed booster with a minute countdown. Res spends one counted item and grants power, and
 * ClickRemark opens the description panel. IconID 0 marks an empty slot, and iCount_ holds the
 * remaining stock.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class beibaoScript : MonoBehaviour {
	public Image Icon;
    public Text sTimeText;
    public Text Count;
    public GameObject NullObj;
    public int IconID;
    int iCount_;

    public void ClickRemark()
    {
        
        if (IconID == 0)
        {
            return;
        }
        
        // Text keys are built from the id: id 3 reads BeibaiName3 and BeibaiRemark3 in the current
        // language.
        string Name = Singleton<DataManager>.Instance.dDataLanguage["BeibaiName" + IconID][DataManager.Language];
        string Remark = Singleton<DataManager>.Instance.dDataLanguage["BeibaiRemark" + IconID][DataManager.Language];
        BeiBaoPanel.panel.ShowRemark(this, Name, Remark, IconID);
    }
    
    public void Res(int int_Count)
    {
        if (iCount_ > 0)
        {
            Singleton<UserManager>.Instance.addPower(int_Count, true);

            iCount_ -= 1;
            Count.text = "x" + iCount_;
            
            // A 5-power item removes a Love5 entry; any other amount removes a Love1 entry.
            if (int_Count == 5)
            {
                Singleton<UserManager>.Instance.DelLove5();
            }else{
                Singleton<UserManager>.Instance.DelLove1();
            }
        }

        // Also reached when called with an empty stock, which resets the slot and refreshes the
        // panel.
        if (iCount_ == 0)
        {
            NullObj.SetActive(true);
            IconID = 0;
            iCount_ = 0;
            BeiBaoPanel.panel.Res();
        }
    }
    
    public void SetIcon(int iCon ,int iCount)
    {
        // Timed ids are offset by 100, so 103 shows sprite 3, and iCount holds the remaining
        // seconds. IconID and iCount_ are left unchanged in this branch.
        if (iCon >= 100) 
        {
            iCon = iCon - 100;
            sTimeText.gameObject.SetActive(true); 
            Count.gameObject.SetActive(false); 

            
            ShowTextTime(iCount);
            StartCoroutine(UpdateSkillTime(iCount));

            Icon.sprite = Util.GetResourcesSprite("Img/ShowIcon/boosters_icon_" + iCon, 284, 200);

        }else{
            iCount_ = iCount;
            IconID = iCon;
            if (iCon == 0)
            {
                NullObj.SetActive(true);
            }

            Count.text = "x" + iCount_;
            
            Icon.sprite = Util.GetResourcesSprite("Img/ShowIcon/boosters_icon_" + IconID, 284, 200);

        }
    }

    IEnumerator UpdateSkillTime(int itime)
    {

        yield return new WaitForSeconds(60);

        while(true)
        {
            // Subtracts a minute on each pass and never exits. Once the value reaches zero or
            // below, ShowTextTime keeps the last text.
            itime = itime - 60;
            ShowTextTime(itime);
            yield return new WaitForSeconds(60);
        }
    }

    public void ShowTextTime(int iTime)
    {
        if (iTime <= 0)
        {
            return;
        }

        // Splits the seconds into parts: 3725 shows as 01:02. Only hours and minutes are
        // displayed, and Hours leaves out whole days.
        System.TimeSpan ts = new System.TimeSpan(0, 0, iTime);
        int m = ts.Minutes;
        int h = ts.Hours;
        int s = ts.Seconds;
        string mm = m + string.Empty;
        string hh = h + string.Empty;
        string ss = s + string.Empty;

        if (m < 10)
        {
            mm = "0" + mm;
        }

        if (h < 10)
        {
            hh = "0" + hh;
        }

        if (s < 10)
        {
            ss = "0" + ss;
        }
        
        sTimeText.text = hh + ":" + mm;

    }
	
	void Start () {
	}
	
	void Update () {
	}
}
