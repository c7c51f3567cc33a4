using UnityEngine;
using System.Collections;

/// <summary>
/// The level's tutorial. Step 0: GuideObj marks with "2" the two cells of the hinted swap, and
/// only that swap is allowed; the swap ends the step. Step 1: the targets are shown with the next
/// button, whose tap ends the tutorial.
/// </summary>
public class Guide : MonoBehaviour
{
    public static Guide action;
    public string[,] GuideObj;
    public bool isGuide;
    public int iStep;

    void Awake()
    {
        action = this;
    }

    public void StartGuide()
    {
        GuideObj = Singleton<LevelManager>.Instance.guide;
        isGuide = true;
        iStep = 0;
        GuideUI.action.Inithide();
        GuideUI.action.ShowBgMask();
        GuideUI.action.ShowGuideObjText("Guide_1", false, false);
        GuideUI.action.moveCandyLoop();
    }

    public bool CanSwap(int row, int col)
    {
        return !isGuide || (iStep == 0 && int.Parse(GuideObj[row, col]) == 2);
    }

    public void SwapDone()
    {
        if (isGuide && iStep == 0)
        {
            StartCoroutine(NextGuide());
        }
    }

    public IEnumerator NextGuide()
    {
        GuideUI.action.Inithide();
        for (int i = 0; i < Singleton<LevelManager>.Instance.GribVisibleSize.height; i++)
        {
            for (int j = 0; j < Singleton<LevelManager>.Instance.GribVisibleSize.width; j++)
            {
                if (CandySpawner.spawn.CandyObjArray[i, j])
                    CandySpawner.spawn.CandyObjArray[i, j].HideTips();
            }
        }
        iStep++;
        if (iStep == 1)
        {
            yield return new WaitForSeconds(1f);
            GuideUI.action.ShowBgMask();
            GuideUI.action.ShowGuideObjText("Guide_3", false, true);
            foreach (Sprite_cow cow in GamePanelUI.action.lCow)
                cow.bubble.GuideEnhanceSprite();
            GuideUI.action.ShowGuideBtnText("Guide_3");
        }
        else
        {
            foreach (Sprite_cow cow in GamePanelUI.action.lCow)
                cow.bubble.GuideRestoreSprite();
            isGuide = false;
        }
    }

    /// <summary>
    /// The tutorials here have no panda step.
    /// </summary>
    public bool GET_PANDASKILL()
    {
        return false;
    }

    public void SET_PANDASKILL()
    {
    }
}
