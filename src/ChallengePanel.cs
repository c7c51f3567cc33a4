/*
 * Builds a list of up to three challenge entries from saved ids. For each id above zero it clones
 * the ChallengeObj template under ChallengeFather and initialises the clone with its slot number.
 * When fewer than three are shown, a clone of NullObj is added as a placeholder, and bnull records
 * whether AddNull may still add one later. The second slot is locked for 24 hours from a saved
 * start time, and a one-second countdown updates its timer text until the lock is lifted. Resbtn2
 * forwards to whichever entries exist.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;
using UnityEngine.UI;

public class ChallengePanel : ChallengePanelBase
{
    public static ChallengePanel panel;

    public GameObject ChallengeFather;
    public GameObject ChallengeObj;
    public GameObject NullObj;

    /// <summary>
    /// Clones indexed by slot; a slot with no saved id stays null.
    /// </summary>
    private GameObject[] challengeObjs;

    private ChallengeObj ChallengeObjScript1;
    private ChallengeObj ChallengeObjScript2;
    private ChallengeObj ChallengeObjScript3;

    private int ChallengeID1;
    private int ChallengeID2;
    private int ChallengeID3;

    /// <summary>
    /// Remaining lock seconds for slot 2, counted down by SetLbTime.
    /// </summary>
    private int _xTime;
    /// <summary>
    /// True while no placeholder has been added, so AddNull may still add one.
    /// </summary>
    private bool bnull = true;

    private string sTime = string.Empty;

    public override void InitUI()
    {
        panel = this;

        challengeObjs = new GameObject[3];

        setChallengeID();



        // Hides the template so only the clones are visible.
        ChallengeObj.SetActive(false);

        int n = 0;

        if (ChallengeID1 > 0)
        {
            n = n + 1;

            challengeObjs[0] = Instantiate(ChallengeObj);
            challengeObjs[0].transform.SetParent(ChallengeFather.transform, false);
            ChallengeObjScript1 = challengeObjs[0].GetComponent<ChallengeObj>();
            ChallengeObjScript1.InitObj(ChallengeID1, 1);
            challengeObjs[0].SetActive(true);
        }     
     
        if (ChallengeID2 > 0)
        {
            n = n + 1;
            challengeObjs[1] = Instantiate(ChallengeObj);
            challengeObjs[1].transform.SetParent(ChallengeFather.transform, false);
            ChallengeObjScript2 = challengeObjs[1].GetComponent<ChallengeObj>();
            ChallengeObjScript2.InitObj(ChallengeID2, 2);
            challengeObjs[1].SetActive(true);
            CheckLBTime();
        }

        if (ChallengeID3 > 0)
        {
            n = n + 1;

            challengeObjs[2] = Instantiate(ChallengeObj);
            challengeObjs[2].transform.SetParent(ChallengeFather.transform, false);
            ChallengeObjScript3 = challengeObjs[2].GetComponent<ChallengeObj>();
            ChallengeObjScript3.InitObj(ChallengeID3, 3);
            challengeObjs[2].SetActive(true);
        }

        NullObj.SetActive(false);

        // With all three slots filled no placeholder is needed. Otherwise one is added and bnull
        // turns false, so AddNull will not add a second.
        if (n>=3)
        {
            NullObj.SetActive(false);
            bnull = true;
        }
        else
        {
            GameObject tmp = Instantiate(NullObj);
            tmp.transform.SetParent(ChallengeFather.transform, false);
            tmp.SetActive(true);

            bnull = false;
        }
    }

    public void setChallengeID()
    {
        // Unless DB_ChallengeOpen is non-zero all ids stay 0, and InitUI shows only the
        // placeholder.
        int ChallengeOpen = DataManager.Instance.GetDBKey("DB_ChallengeOpen", 0);
        if (ChallengeOpen == 0)
        {
            return;
        }


        int idfind = DataManager.Instance.GetDBKey("DB_ChallengeID1", 0);
        if (idfind > 0)
        {
            ChallengeID1 = idfind;
        }

        idfind = DataManager.Instance.GetDBKey("DB_ChallengeID2", 0);

        if (idfind > 0)
        {
            ChallengeID2 = idfind;
        }

        idfind = DataManager.Instance.GetDBKey("DB_ChallengeID3", 0);

        if (idfind > 0)
        {
            ChallengeID3 = idfind;
        }
    }

    private void CheckLBTime()
    {
        // The start time is stored on the first call, so the 24-hour window begins the first time
        // slot 2 is shown.
        int iStartTime = DataManager.Instance.GetDBKey("DB_sGoogleTime", 0);
        if (iStartTime == 0)
        {
            DataManager.Instance.SaveDBKey("DB_sGoogleTime", Util.GetNowTime());
            iStartTime = Util.GetNowTime();
        }

        int iNow = Util.GetNowTime();
        int iSurTime = iNow - iStartTime;

        int iAddTime = 24*60*60;

        // Example: 3600 seconds since the start leaves 86400 - 3600 = 82800 seconds, shown as
        // 23:00:00.
        if (iSurTime < iAddTime)
        {
            ChallengeObjScript2.jiesuo.SetActive(true);
            _xTime = iAddTime - iSurTime;
            // Runs on the CoroutineController singleton instead of on this panel.
            DDOLSingleton<CoroutineController>.Instance.StartCoroutine(SetLbTime());
        }
    }

    public IEnumerator SetLbTime()
    {
        while (_xTime >= 0)
        {
            // TimeSpan.Hours stays below 24 for any window under one day, and each part is padded
            // to two digits. The loop also runs at zero, so the last tick shows 00:00:00 before
            // the lock is hidden.
            TimeSpan ts = new TimeSpan(0, 0, _xTime);
            int iF_ = ts.Minutes;//你如果要，间隔多少分钟
            int iH_ = ts.Hours;//间隔多少小时
            int iM_ = ts.Seconds;//间隔多少秒

            string sF = iF_ + string.Empty;
            string sH = iH_ + string.Empty;
            string sM = iM_ + string.Empty;


            if (iF_ < 10)
            {
                sF = ("0" + sF);
            }
            if (iH_ < 10)
            {
                sH = ("0" + sH);
            }
            if (iM_ < 10)
            {
                sM = ("0" + sM);
            }

            // Skips the update if the text object has been destroyed while the countdown runs.
            if (ChallengeObjScript2.H24Text)
            {
                ChallengeObjScript2.H24Text.text = sH + ":" + sF + ":" + sM;
            }


            _xTime = _xTime - 1;

            yield return new WaitForSeconds(1.0f);
        }

        if (ChallengeObjScript2.jiesuo)
        {
            ChallengeObjScript2.jiesuo.SetActive(false);
        }
    }

    public void AddNull()
    {
        // Adds a placeholder only once, and only while at least one of the three saved ids is
        // still 0.
        if (bnull)
        {
            bnull = false;

            int idfind1 = DataManager.Instance.GetDBKey("DB_ChallengeID1", 0);
            int idfind2 = DataManager.Instance.GetDBKey("DB_ChallengeID2", 0);
            int idfind3 = DataManager.Instance.GetDBKey("DB_ChallengeID3", 0);

            if (idfind1 == 0 || idfind2 == 0 || idfind3 == 0)
            {
                GameObject tmp = Instantiate(NullObj);
                tmp.transform.SetParent(ChallengeFather.transform, false);
                tmp.SetActive(true);
            }   
        }
    }

    /// <summary>
    /// Forwards to every created entry; empty slots are skipped.
    /// </summary>
    public void Resbtn2()
    {
        if (ChallengeObjScript1 != null) { ChallengeObjScript1.Resbtn2(); }
        if (ChallengeObjScript2 != null) { ChallengeObjScript2.Resbtn2(); }
        if (ChallengeObjScript3 != null) { ChallengeObjScript3.Resbtn2(); }
    }
}
