using UnityEngine;
using System.Collections;

/// <summary>
/// The level's tutorial: GuideObj marks with "2" the two cells of the hinted swap; the hinted
/// swap (or the next button) ends the step.
/// </summary>
public class Guide : MonoBehaviour
{
    public static Guide action;
    public string[,] GuideObj;
    public bool isGuide;
    bool isPandaSkill;

    void Awake()
    {
        action = this;
    }

    public void StartGuide()
    {
        GuideObj = Singleton<LevelManager>.Instance.guide;
        isGuide = true;
        GuideUI.action.ShowBgMask();
        GuideUI.action.ShowGuideObjText("Guide_" + Singleton<LevelManager>.Instance.iLevelIndex, false, false);
        GuideUI.action.moveCandyLoop();
    }

    /// <summary>
    /// During the step only the hinted cells may be swapped.
    /// </summary>
    public bool CanSwap(int row, int col)
    {
        return !isGuide || int.Parse(GuideObj[row, col]) == 2;
    }

    public void SwapDone()
    {
        if (isGuide)
        {
            StartCoroutine(NextGuide());
        }
    }

    public IEnumerator NextGuide()
    {
        isGuide = false;
        GuideUI.action.Inithide();
        for (int i = 0; i < Singleton<LevelManager>.Instance.GribVisibleSize.height; i++)
        {
            for (int j = 0; j < Singleton<LevelManager>.Instance.GribVisibleSize.width; j++)
            {
                if (CandySpawner.spawn.CandyObjArray[i, j])
                    CandySpawner.spawn.CandyObjArray[i, j].HideTips();
            }
        }
        yield return null;
    }

    public bool GET_PANDASKILL()
    {
        return isPandaSkill;
    }

    public void SET_PANDASKILL()
    {
        isPandaSkill = false;
    }
}
