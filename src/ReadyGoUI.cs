/*
 * Runs the "ready" overlay shown at level start: it displays the level's goal text and closes
 * either on a tap or by itself after iCloseTime seconds. Taps count only after the CountTime
 * coroutine has run iCountTime down to 0. Whichever way closes first sets bClose, marks
 * PassLevel.isLevelStart, closes the panel and, if the level has a guide, starts it. The other way
 * then does nothing.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ReadyGoUI : BaseUI
{
    /// <summary>
    /// Static, so OnStart resets it to 2 each time; CountTime lowers it once per second, so taps
    /// are ignored for about two seconds.
    /// </summary>
    private static int iCountTime = 2;

    public Text TextRemark;

    private bool bClose;

    private float iCloseTime = 3;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.ReadyGoUI;
    }

    public void InitLanguageFont()
    {
        // The level's "type" picks the goal text; only types up to 4 and type 7 get "iNumber"
        // substituted for "%s" here.
        int type = int.Parse(
            Singleton<DataManager>
                .Instance
                .dDataLevelSelect[string.Empty + Singleton<LevelManager>.Instance.iLevelIndex][
                    "type"
                ]
                .ToString()
        );
        Singleton<DataManager>.Instance.SetLanguageFont(
            TextRemark,
            Singleton<DataManager>.Instance.LanguageColor[3],
            Singleton<DataManager>.Instance.LanguageColor[3],
            0,
            "Level_Type_" + type,
            "Public"
        );
        string Remarkstr = Singleton<DataManager>.Instance.dDataLanguage[
            "Level_Type_" + type.ToString()
        ][DataManager.Language];
        if (type <= 4 || type == 7)
        {
            int iNumber = int.Parse(
                Singleton<DataManager>
                    .Instance
                    .dDataLevelSelect[string.Empty + Singleton<LevelManager>.Instance.iLevelIndex][
                        "iNumber"
                    ]
                    .ToString()
            );
            Remarkstr = Remarkstr.Replace("%s", iNumber + string.Empty);
        }
        Remarkstr = Remarkstr.Replace("BR", "\n");
        TextRemark.text = Remarkstr;
    }

    public override void OnStart()
    {
        InitLanguageFont();
        // Moves the panel's local x to half the screen height and keeps y and z.
        transform.localPosition = new Vector3(
            Screen.height / 2f,
            transform.localPosition.y,
            transform.localPosition.z
        );
        iCountTime = 2;
        StartCoroutine(IEClose());
        StartCoroutine(CountTime());
    }

    public IEnumerator CountTime()
    {
        while (iCountTime > 0)
        {
            yield return new WaitForSeconds(1);
            iCountTime--;
        }
    }

    public IEnumerator IEClose()
    {
        yield return new WaitForSeconds(iCloseTime);
        // bClose makes the timed close a no-op when a tap has already closed the panel.
        if (!bClose)
        {
            bClose = true;
            PassLevel.isLevelStart = true;
            CloseUI();
            if (Singleton<LevelManager>.Instance.isOpenGuide)
            {
                Guide.action.StartGuide();
            }
        }
    }

    public void Update()
    {
        if (!bClose)
        {
            CloseOnTap();
        }
    }

    private void CloseOnTap()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // A tap while the countdown is still above 0 is ignored rather than stored, so the
            // player must tap again once it ends.
            if (iCountTime > 0)
            {
                return;
            }
            bClose = true;
            PassLevel.isLevelStart = true;
            CloseUI();
            if (Singleton<LevelManager>.Instance.isOpenGuide)
            {
                Guide.action.StartGuide();
            }
        }
    }

    protected override void OnAwake()
    {
        base.OnAwake();
    }

    protected override void OnRelease()
    {
        base.OnRelease();
    }
}
