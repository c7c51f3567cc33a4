/*
 * Click handler attached by the panel bases. When clicks are enabled, it plays the button sound,
 * squashes NONE-type buttons, and calls the stored action after btnAnimationTime so the press
 * animation finishes first.
 */
using System;
using System.Collections;
using UnityEngine;

public class BtnAnimationBase : MonoBehaviour
{
    private BtnType btnType;
    private Action action;

    public void SetType(BtnType type)
    {
        btnType = type;
    }

    public void SetAction(Action callback)
    {
        action = callback;
    }

    public void OnClick()
    {
        if (DataManager.bClick == false)
            return;
        SoundController.Sound.playNow("button");
        if (btnType == BtnType.NONE)
        {
            BaseUIAnimation.action.ClickButton(gameObject);
        }
        StartCoroutine(CallAction(DataManager.btnAnimationTime));
    }

    private IEnumerator CallAction(float time)
    {
        yield return new WaitForSeconds(time);
        action();
    }
}
