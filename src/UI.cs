/*
 * Keeps a stack of open panel objects. Opening pauses the current top, and closing calls OnExit on
 * the top and resumes the one below. Entries destroyed elsewhere are pruned before each use.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI : Singleton<UI>
{
    private List<GameObject> panels = new List<GameObject>();

    public void OpenPanel(UIPanelType panelType, object args)
    {
        // Destroyed panels compare equal to null in Unity, so pruning keeps the top lookup on a
        // live object.
        panels.RemoveAll(x => x == null);
        if (panels.Count > 0)
        {
            BasePanel top = panels[panels.Count - 1].GetComponent<BasePanel>();
            if (top != null)
            {
                top.OnPauseBase();
                top.OnPause();
            }
        }
        // The prefab is loaded from Resources/UI under the name ClassName gives and pushed as the
        // new top.
        panels.Add(UIManager.LoadUI(ClassName(panelType)));
    }

    public void ClosePanel(bool isDestroy, bool isImmediately = false)
    {
        panels.RemoveAll(x => x == null);
        if (panels.Count == 0)
        {
            return;
        }
        GameObject go = panels[panels.Count - 1];
        BasePanel panel = go.GetComponent<BasePanel>();
        if (panel != null)
        {
            panel.OnExit();
        }
        Remove(go);
        Object.Destroy(go);
    }

    public void Remove(GameObject go)
    {
        int index = panels.IndexOf(go);
        if (index < 0)
        {
            return;
        }
        // Only removing the top resumes anything; removing a lower entry leaves the top as it was.
        bool top = index == panels.Count - 1;
        panels.RemoveAt(index);
        panels.RemoveAll(x => x == null);
        if (top && panels.Count > 0)
        {
            BasePanel under = panels[panels.Count - 1].GetComponent<BasePanel>();
            if (under != null)
            {
                under.OnResumeBase();
                under.OnResume();
            }
        }
    }

    private static string ClassName(UIPanelType type)
    {
        switch (type)
        {
            case UIPanelType.Play: return "PlayUI";
            case UIPanelType.Lives: return "GoogleVideoPanel";
            case UIPanelType.Lose: return "LoseUI";
            case UIPanelType.BuyGold: return "BuyGoldUI";
            case UIPanelType.BuyChina: return "BuyChinaUI";
            case UIPanelType.SaleChina: return "SaleChinaUI";
            case UIPanelType.CdKey: return "CdKey2Panel";
            case UIPanelType.LivesFriends: return "LivesPanel";
        }
        // Unlisted types use their name plus "Panel", so Exit becomes "ExitPanel".
        return type + "Panel";
    }
}
