/*
 * Drives one level button on the map: it shows the level number as digit sprites, shows or
 * animates up to three earned stars, and turns a tap into either a sale panel or the start of that
 * level. The level number is read from the GameObject's name. SetStarLv sets the star state when
 * the button is built. StarAni plays the earning animation in a coroutine, which spawns an effect
 * from MapController on each star once its move tween ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using BrameVo;
using DG.Tweening;

public class SelcetLevel : MonoBehaviour
{
    /// <summary>
    /// Star images in reverse order: 2, 1 and 0 are the first, second and third star, and 3 to 5
    /// are enabled before any star, so at least six entries are needed.
    /// </summary>
    public Image[] starLv;

    public Image iNo1;

    public Image iNo2;

    public Image iNo3;

    /// <summary>
    /// Indexed by digit value, so entry 0 is the sprite for zero.
    /// </summary>
    public Sprite[] iNo;

    public GameObject thisobj;

    // Use this for initialization
    void Start()
    {

        thisobj = gameObject;

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void DesMe()
    {
        gameObject.SetActive(false);
        // Only this component is removed; the GameObject stays in the scene, hidden.
        Destroy(this);
    }


    public void SetMaxMap()
    {

    }


    //星星動畫
    public void StarAni(int Lv)
    {
        StartCoroutine(IEStarAni(Lv));


    }
    /// <summary>
    /// Each earned star pops from scale 0 to 1.8, dips to 0.8 and settles at 1 over 0.7 seconds
    /// while sliding into place. Stars start 0.2 seconds apart. An Lv of 0 or less only enables
    /// slots 3 to 5.
    /// </summary>
    IEnumerator IEStarAni(int Lv)
    {

        starLv[3].enabled = true;
        starLv[4].enabled = true;
        starLv[5].enabled = true;

        yield return new WaitForSeconds(0.1f);

        if (Lv >= 1)
        {
            starLv[2].enabled = true;
            starLv[2].transform.localPosition = new Vector3(-19, -17, 0);
            starLv[2].transform.localScale = new Vector2(0f, 0f);

            Vector3 pos = new Vector3(-17, -17.8f, 0);

            Sequence seq2 = DOTween.Sequence();
            seq2.Append(starLv[2].transform.DOScale(new Vector2(1.8f, 1.8f), 0.35f))
                .Append(starLv[2].transform.DOScale(new Vector2(0.8f, 0.8f), 0.2f))
                .Append(starLv[2].transform.DOScale(new Vector2(1f, 1f), 0.15f));

            // The effect follows the 0.3 second move, not the 0.7 second scale sequence, so it
            // appears before the star settles.
            starLv[2].transform.DOLocalMove(pos, 0.3f).OnComplete(() =>
                OpenFx_StarAni(starLv[2].gameObject));


            yield return new WaitForSeconds(0.2f);

        }

        if (Lv >= 2)
        {
            starLv[1].enabled = true;
            starLv[1].transform.localPosition = new Vector3(-1.399994f, -24.00003f, 0);
            starLv[1].transform.localScale = new Vector2(0f, 0f);

            Vector3 pos = new Vector3(0.6f, -24.8f, 0);


            Sequence seq2 = DOTween.Sequence();
            seq2.Append(starLv[1].transform.DOScale(new Vector2(1.8f, 1.8f), 0.35f))
                .Append(starLv[1].transform.DOScale(new Vector2(0.8f, 0.8f), 0.2f))
                .Append(starLv[1].transform.DOScale(new Vector2(1f, 1f), 0.15f));

            starLv[1].transform.DOLocalMove(pos, 0.55f).OnComplete(() =>
                OpenFx_StarAni(starLv[1].gameObject));


            yield return new WaitForSeconds(0.2f);
        }
        if (Lv >= 3)
        {
            starLv[0].enabled = true;
            starLv[0].transform.localPosition = new Vector3(16.29999f, -15.79999f, 0);
            starLv[0].transform.localScale = new Vector2(0f, 0f);

            Vector3 pos = new Vector3(18.3f, -16.6f, 0);


            Sequence seq2 = DOTween.Sequence();
            seq2.Append(starLv[0].transform.DOScale(new Vector2(1.8f, 1.8f), 0.35f))
                .Append(starLv[0].transform.DOScale(new Vector2(0.8f, 0.8f), 0.2f))
                .Append(starLv[0].transform.DOScale(new Vector2(1f, 1f), 0.15f));

            starLv[0].transform.DOLocalMove(pos, 0.55f).OnComplete(() =>
               OpenFx_StarAni(starLv[0].gameObject));


        }

    }

    private void OpenFx_StarAni(GameObject starObj)
    {

        GameObject fx = GameObject.Instantiate(MapController.controller.LeveStarAniObj);
        // Passing false keeps the prefab's local placement relative to the star.
        fx.transform.SetParent(starObj.transform, false);
        Destroy(fx, 2f);
    }



    //設定關卡

    public void SetStarLv(int Lv , bool isFacebookLoad=false )
    {

        
        // The Lv branches below only disable images, so this is what turns the stars back on.
        if (isFacebookLoad)
        {
            for (int i = 0; i < starLv.Length; i++)
                starLv[i].enabled = true;
        }

        // Lv 1 keeps only starLv[2], Lv 2 also keeps starLv[1], Lv 0 hides all, and Lv 3 or more
        // leaves them as they are.
        if (Lv == 1)
        {
            starLv[1].enabled = false;
            starLv[0].enabled = false;
        }
        else if (Lv == 2)
        {
            starLv[0].enabled = false;
        }
        else if (Lv == 0)
        {
            for (int i = 0; i < starLv.Length; i++)
                starLv[i].enabled = false;
        }

        // A negative Lv hides no images but still gets the 30 unit shift.
        if (Lv <= 0)
            transform.localPosition -= new Vector3(0, 30, 0);

        if (Lv == 2)
            transform.localPosition -= new Vector3(0, 5, 0);

    }

    public void HideRewardIcon(int Lv)
    {

	}

    public void SetiNoImage(int iNoLv) 
    {

        // For example, 125 gives 1, 2 and 5, and 42 gives 4 and 2. The digit images that are not
        // used are destroyed, so this can run only once per button.
        if (iNoLv >= 100)
        {

            iNo1.sprite = iNo[iNoLv/100];
            iNo2.sprite = iNo[(iNoLv/10)%10];
            iNo3.sprite = iNo[iNoLv%10];

        }
        else if (iNoLv < 10)
        {
            iNo1.sprite = iNo[iNoLv];

            Destroy(iNo2.gameObject);
            Destroy(iNo3.gameObject);
        }
        else 
        {
            iNo1.sprite = iNo[iNoLv / 10];
            iNo2.sprite = iNo[iNoLv % 10];
            Destroy(iNo3.gameObject);
        }


    }

    public void SelectMap()
    {

        if (Singleton<DataManager>.Instance.bLevelMoveing)
        {
            return;
        }


        if (Singleton<DataManager>.Instance.OpenUILive_Money)
        {
            return;
        }

        SoundController.Sound.playNow("button");

        // When InitGame.isChina is set, power is below iCutLove and there are no infinite lives, a
        // tap opens the sale panel instead of the level. This happens at most twice per day,
        // counted under a key that includes today's date.
        if ((
            ( InitGame.isChina && Singleton<UserManager>.Instance.getPower() < Singleton<UserManager>.Instance.iCutLove)  &&  Singleton<UserManager>.Instance.getLoveInfinite() <= 0  )
            &&
            ( Singleton<DataManager>.Instance.GetDBKey("DB_OPenSaleKey4" + Util.GetNowTime_Day(),0) < 2)
            )
        {


            string sTime = Util.GetNowTime_Day();

            int iSaleKeyCount=Singleton<DataManager>.Instance.GetDBKey("DB_OPenSaleKey4" + sTime, 0);

            Singleton<DataManager>.Instance.SaveDBKey("DB_OPenSaleKey4" + sTime, iSaleKeyCount + 1);


            Singleton<DataManager>.Instance.iSaleKey = 4;
            UI.Instance.OpenPanel(UIPanelType.SaleChina, null);
            return;
        }






        // A name that is not a number makes int.Parse throw.
        int iNowSelectLv = int.Parse(transform.name);

        // With iNowPassLevelID 12, levels up to 13 can be opened.
        if (iNowSelectLv > Singleton<UserManager>.Instance.iNowPassLevelID+1)
        {
            return;
        }


        DataManager.iSelectNowLv = iNowSelectLv ;



        // Cleared before the Play panel opens, so the level counts as not yet loaded from the
        // network.
        LevelManager.isNetLoadOver = false;

		Singleton<LevelManager>.Instance.iLevelIndex = iNowSelectLv;
        UI.Instance.OpenPanel(UIPanelType.Play, null);
	}
	public void OpenSale(){

	}
}
