/*
 * Tutorial overlay that shows guide text, a Next button and an animated hand pointing between two
 * board cells. Guide drives it step by step. After a step is shown, the button is armed through
 * bClickBtn, and the next mouse press in Update calls ClickNext. After the button animation, a
 * coroutine starts Guide.action.NextGuide. Inithide resets the buttons, text, mask and hand
 * between steps.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class GuideUI : MonoBehaviour {

    public GameObject BtnObj;
    public GameObject BtnObjF;
    public GameObject GuideObj;
    public Text GuideText;
    public static GuideUI action;
    public Sprite[] lguide_img;
    public GameObject guide_icon_hand;
    GameObject _guide_icon_hand;
    public GameObject bgMask;
    public bool bClickBtn = false;
    // Use this for initialization
    void Start() {
        action = this;
        Canvas canvas = transform.GetComponent<Canvas>();
        // Makes the canvas render through GameLogic's main camera.
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        canvas.worldCamera = GameLogic.action.mainCameraS.GetComponent<Camera>();
        BaseUIAnimation.action.CreateButton(BtnObj.gameObject, true);
    }

    public void HideBgMask() {
        if (bgMask) {
            bgMask.gameObject.SetActive(false);
        }
    }

    public void ShowBgMask() {
        if (bgMask) {
            bgMask.gameObject.SetActive(true);
        }
    }

    public void moveCandyLoop() {

        List<Vector3> listPos = new List<Vector3>();
        // Scans rows from the highest index down and columns left to right. Cells whose guide
        // value parses to 2 record their candy's local position and show its tips, and every other
        // existing candy hides its tips.
        for (int i = Singleton<LevelManager>.Instance.GribVisibleSize.height - 1; i >= 0; i--) {
            for (int j = 0; j < Singleton<LevelManager>.Instance.GribVisibleSize.width; j++) {
                if (int.Parse(Guide.action.GuideObj[i, j]) == 2) {
                    listPos.Add(CandySpawner.spawn.CandyObjArray[i, j].transform.localPosition);
                    CandySpawner.spawn.CandyObjArray[i, j].ShowTips(0);
                } else {
                    if (CandySpawner.spawn.CandyObjArray[i, j] != null) {
                        CandySpawner.spawn.CandyObjArray[i, j].HideTips();
                    }
                }
            }
        }

        // The hand appears only when exactly two cells matched. It starts on the first one found,
        // which is in the higher row, and moves to the second in an endlessly repeating 1.5-second
        // tween.
        if (listPos.Count == 2) {
            Vector3 start = listPos[0];
            _guide_icon_hand = Instantiate(guide_icon_hand);
            _guide_icon_hand.transform.localScale = new Vector3(0.01f, 0.01f, 0.07f);
            _guide_icon_hand.transform.SetParent(CandySpawner.spawn.GuideParent.transform);
            // SetParent keeps world scale by default, so the local scale is set again after
            // parenting to get 0.01 under the new parent.
            _guide_icon_hand.transform.localScale = new Vector3(0.01f, 0.01f, 0.07f);
            _guide_icon_hand.transform.localPosition = start;
            _guide_icon_hand.transform.DOLocalMove(listPos[1], 1.5f, false).SetLoops(-1).SetEase(Ease.OutSine);
        }

    }

    public void Inithide() {
        BtnObj.SetActive(false);
        bClickBtn = false;
        BtnObjF.SetActive(false);
        Destroy(_guide_icon_hand);
        GuideObj.SetActive(false);
        HideBgMask();
    }

    public void ShowBtn() {
    }

    public void SetGuideTextLocalPost(Vector3 pos) {
        GuideObj.transform.localPosition = pos;
    }
    public void ShowGuideObjText(string str, bool OneEnter = false, bool bBtn = true) {
        GuideObj.SetActive(true);
        Singleton<DataManager>.Instance.SetLanguageFont(GuideText,Singleton<DataManager>.Instance.LanguageColor[8], Singleton<DataManager>.Instance.LanguageColor[8],0, str, "Public");
        if (bBtn) {
            GuideObj.GetComponent<Image>().sprite =  lguide_img[0];
        } else {
            GuideObj.GetComponent<Image>().sprite = lguide_img[1];
        }
    }
    public void ShowGuideBtnText(string str, bool OneEnter = false) {
        BtnObj.SetActive(false);
        BtnObjF.SetActive(false);
        // Deactivating first and then activating makes both buttons go through a disable and
        // enable even if they were already shown.
        bClickBtn = true;
        BtnObj.SetActive(true);
        BtnObjF.SetActive(true);
    }
    public IEnumerator IEShowBtn() {
        yield return new WaitForSeconds(0.5f);
        BtnObj.SetActive(true);
        BtnObjF.SetActive(true);
        bClickBtn = true;
    }
    // Update is called once per frame
    void Update() {
        if (Input.GetMouseButtonDown(0)) {
            // Any mouse press counts, not only one on the button. The flag is cleared first, so
            // one arming yields one ClickNext.
            if (bClickBtn) {
                bClickBtn = false;
                ClickNext();
            }
        }
    }
    public void ClickNext() {
        // When DataManager.bClick is false the press is dropped, and because Update already
        // cleared bClickBtn it is not retried.
        if (!DataManager.bClick) {
            return;
        }
        BaseUIAnimation.action.ClickButton(BtnObj.gameObject);
        StartCoroutine(Call_ClickNext(DataManager.btnAnimationTime));
    }

    IEnumerator Call_ClickNext(float time) {
        yield return new WaitForSeconds(time);
        StartCoroutine(Guide.action.NextGuide());
    }
}
