/*
 * Shared DOTween effects for buttons, popups, skill backgrounds, flying pieces and board tops,
 * reached through the static action field set on wake. Methods start a tween and, where the object
 * must vanish, hide it in OnComplete or Destroy it after the tween's length. ClosePlayUI charges
 * lives, shrinks the panel, and switches to the game scene once the shrink is done.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BaseUIAnimation : MonoBehaviour
{
    /// <summary>
    /// Holds the last instance to wake; BtnAnimationBase and others call through it, so one must
    /// exist before any button is clicked.
    /// </summary>
    public static BaseUIAnimation action;

    private void Awake()
    {
        action = this;
    }

    public void CreateButton(GameObject btn, bool isLoop = false)
    {
        Sequence seq = DOTween.Sequence();
        // Pulses to 1.08 and back over 1 s in total; SetLoops(-1) repeats the pulse forever when
        // isLoop is true.
        seq.Append(btn.transform.DOScale(1.08f, 0.5f)).Append(btn.transform.DOScale(1f, 0.5f));
        if (isLoop)
        {
            seq.SetLoops(-1);
        }
    }

    public void ClickButton(GameObject btn)
    {
        // Killing running tweens and resetting the scale first keeps a quick second click from
        // starting at a half-shrunk size.
        btn.transform.DOKill();
        btn.transform.localScale = Vector3.one;
        Sequence seq = DOTween.Sequence();
        // Each half takes btnAnimationTime / 2, so the whole press lasts btnAnimationTime (0.2 s
        // by default), the same delay BtnAnimationBase waits before its action.
        seq.Append(btn.transform.DOScale(0.85f, DataManager.btnAnimationTime / 2))
            .Append(btn.transform.DOScale(1f, DataManager.btnAnimationTime / 2));
    }

    public void ShowProp(List<int> ids, List<int> counts, GameObject parent)
    {
        GameObject prop = new GameObject("ShowProp");
        // With no parent given, the popup hangs under UIManager.Root().
        prop.transform.SetParent(parent ? parent.transform : UIManager.Root(), false);
        // counts is read at the same index as ids, so it must have at least as many entries.
        for (int i = 0; i < ids.Count; i++)
        {
            GameObject item = new GameObject("Prop" + ids[i]);
            item.transform.SetParent(prop.transform, false);
            // Items are centred on x = 0 and spaced 150 apart: with 3 ids, i - 1 gives x = -150, 0
            // and 150.
            item.transform.localPosition = new Vector3((i - (ids.Count - 1) / 2f) * 150, 0, 0);
            item.AddComponent<Image>().sprite = Util.GetResourcesSprite("Img/ShowIcon/boosters_icon_" + ids[i], 284, 200);
            GameObject count = new GameObject("Count");
            count.transform.SetParent(item.transform, false);
            count.AddComponent<Text>().text = "x" + counts[i];
        }
        prop.transform.localScale = Vector3.zero;
        prop.transform.DOScale(1f, 0.3f);
        // The popup is destroyed 1.5 s after creation, whether or not anything else has happened.
        Destroy(prop, 1.5f);
    }

    public void ClosePlayUI(GameObject playUI)
    {
        // 开始关卡扣体力 (none while lives are unlimited)
        if (Singleton<UserManager>.Instance.getLoveInfinite() <= 0)
        {
            Singleton<UserManager>.Instance.delPower(Singleton<UserManager>.Instance.iCutLove);
        }
        playUI.transform.DOScale(0f, 0.3f);
        // The coroutine waits the same 0.3 s as the shrink, so the scene changes once the panel
        // has vanished.
        StartCoroutine(IEClosePlayUI(0.3f));
    }

    private IEnumerator IEClosePlayUI(float time)
    {
        yield return new WaitForSeconds(time);
        Singleton<SceneManager>.Instance.ChangeScene(EnumSceneType.GameScene);
    }

    public void OpenSkillblackBackgroundCenter(GameObject bg)
    {
        OpenBg(bg);
    }

    public void CloseSkillblackBackgroundCenter(GameObject bg)
    {
        CloseBg(bg);
    }

    public void OpenSkillblackBackgroundTop(GameObject bg)
    {
        OpenBg(bg);
    }

    public void CloseSkillblackBackgroundbgTop(GameObject bg)
    {
        CloseBg(bg);
    }

    private void OpenBg(GameObject bg)
    {
        bg.SetActive(true);
        Image image = bg.GetComponent<Image>();
        if (image)
        {
            image.DOFade(0.6f, 0.2f);
        }
    }

    private void CloseBg(GameObject bg)
    {
        Image image = bg.GetComponent<Image>();
        if (image)
        {
            // With an Image, the background fades to 0 and is hidden in OnComplete; without one,
            // it is hidden at once.
            image.DOFade(0f, 0.2f).OnComplete(() => bg.SetActive(false));
        }
        else
        {
            bg.SetActive(false);
        }
    }

    public void OpenSkillIcon(GameObject icon)
    {
        icon.SetActive(true);
        icon.transform.localScale = Vector3.zero;
        icon.transform.DOScale(1f, 0.2f);
    }

    public void CloseSkillIcon(GameObject icon)
    {
        icon.transform.DOScale(0f, 0.2f).OnComplete(() => icon.SetActive(false));
    }

    public void BoxCreateAnimation(GameObject box)
    {
        box.SetActive(true);
        box.transform.localScale = Vector3.zero;
        box.transform.DOScale(1f, 0.3f);
    }

    public void effectsBox(GameObject fx)
    {
        Destroy(fx, 1f);
    }

    public void BubbleAnimation(GameObject bubble)
    {
        Sequence seq = DOTween.Sequence();
        seq.Append(bubble.transform.DOScale(1.3f, 0.1f)).Append(bubble.transform.DOScale(1f, 0.1f));
    }

    public void FlyAnimation(GameObject obj, Vector3[] waypoints, float speed, Sprite_cow cow, bool flagOut, bool isCandy)
    {
        // The path duration is 0.4 + speed / 15, so speed 3 takes 0.6 s. On arrival, the cow
        // refreshes its display with its own iNumber and the flying object is destroyed.
        obj.transform.DOLocalPath(waypoints, 0.4f + speed / 15f, PathType.CatmullRom).OnComplete(() =>
        {
            if (cow)
            {
                cow.SetNumber(cow.iNumber);
            }
            Destroy(obj);
        });
    }

    public void DestroyTopAnimation(GameObject top, int row, int col)
    {
        // The grid cell is cleared immediately, so the board reads it as empty during the 0.2 s
        // shrink; calling DestroyTopAnimation2 directly leaves the grid untouched.
        TopSpawner.spawn.TopObjArray[row, col] = null;
        DestroyTopAnimation2(top, row, col);
    }

    public void DestroyTopAnimation2(GameObject top, int row, int col)
    {
        top.transform.DOScale(0f, 0.2f);
        Destroy(top, 0.2f);
    }
}
