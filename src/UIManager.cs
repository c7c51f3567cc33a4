/*
 * Opens screen prefabs under a persistent UIRoot and can chain them: OpenUI shows the first type
 * given and remembers the rest, which CloseUI opens when that screen closes. CloseUI also opens
 * the exit or sale panel and refreshes PlayUI's boosters when DataManager flags ask for it.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIManager : Singleton<UIManager>
{
    private class UIInfo
    {
        public BaseUI ui;
        public EnumUIType[] next;
    }

    private List<UIInfo> openUIs = new List<UIInfo>();

    public void OpenUI(params EnumUIType[] uiTypes)
    {
        for (int i = 0; i < uiTypes.Length; i++)
        {
            if (uiTypes[i] == EnumUIType.None)
            {
                continue;
            }
            GameObject go = LoadUI(ClassName(uiTypes[i]));
            UIInfo info = new UIInfo();
            info.ui = go.GetComponent<BaseUI>();
            // For OpenUI(A, None, B), A opens with next {None, B}. Closing A calls OpenUI(None,
            // B), which skips None and opens B with an empty chain.
            info.next = new EnumUIType[uiTypes.Length - i - 1];
            System.Array.Copy(uiTypes, i + 1, info.next, 0, info.next.Length);
            openUIs.Add(info);
            return;
        }
    }

    public void CloseUI(BaseUI ui)
    {
        // The entry is looked up before the list is pruned, because pruning removes it.
        UIInfo info = openUIs.Find(x => x.ui == ui);
        openUIs.RemoveAll(x => x.ui == null || x.ui == ui);
        // Remove runs while the object still exists, so a panel under it on UI's stack is resumed.
        UI.Instance.Remove(ui.gameObject);
        Object.Destroy(ui.gameObject);
        // 暂停界面的退出/重玩: the exit panel follows the closed screen
        if (Singleton<DataManager>.Instance.bOpenExitUI)
        {
            Singleton<DataManager>.Instance.bOpenExitUI = false;
            UI.Instance.OpenPanel(UIPanelType.Exit, null);
        }
        // The daily sale that PlayUI.bDayPlayGame chose follows the closed Play panel.
        if (Singleton<DataManager>.Instance.OpenSaleChina)
        {
            Singleton<DataManager>.Instance.OpenSaleChina = false;
            UI.Instance.OpenPanel(UIPanelType.SaleChina, null);
        }
        // The Play panel shows its booster counts again when the shop opened from it closes.
        if (Singleton<DataManager>.Instance.bBuyPlaySkill && PlayUI.action)
        {
            PlayUI.action.gameObject.SendMessage("InitSkill", null);
        }
        if (info != null)
        {
            OpenUI(info.next);
        }
    }

    public void CloseAll()
    {
        // Entries on UI's stack are destroyed along with these children and are pruned there on
        // its next call.
        openUIs.Clear();
        foreach (Transform child in Root())
        {
            Object.Destroy(child.gameObject);
        }
    }

    public static string ClassName(EnumUIType type)
    {
        if (type == EnumUIType.BuyLivesUI)
        {
            // BuyLivesUI always loads the China lives screen, whatever isChina says.
            return "BuyLivesChinaUI";
        }
        //国内版的商店
        if (type == EnumUIType.BuyGoldUI && InitGame.isChina)
        {
            return "BuyChinaUI";
        }
        return type.ToString();
    }

    public static GameObject LoadUI(string name)
    {
        GameObject go = Object.Instantiate(Resources.Load<GameObject>("UI/" + name));
        go.name = name;
        go.transform.SetParent(Root(), false);
        return go;
    }

    public static Transform Root()
    {
        GameObject root = GameObject.Find("UIRoot");
        if (root == null)
        {
            root = new GameObject("UIRoot");
            root.AddComponent<Canvas>();
            // Created on first use with a Canvas and kept across scene loads, so ChangeScene can
            // rebuild UI into it.
            Object.DontDestroyOnLoad(root);
        }
        return root.transform;
    }
}
