/*
 * Inventory panel whose Res rebuilds every slot from a hidden template, creating a slot only for
 * counts above zero, and whose ShowRemark fills the detail area for the picked slot. Life counts
 * come from saved keys and booster counts and timers from UserManager. The Use button shows only
 * for the two life items, and OnUseBtn passes the chosen slot an amount.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 背包: one slot per item owned (life items 6 and 7, boosters, timed boosters as 100 + id).
/// </summary>
public class BeiBaoPanel : BeiBaoPanelBase
{
    public static BeiBaoPanel panel;
    /// <summary>
    /// The slot last shown in the detail area; Res resets it to null, so Use does nothing until a
    /// slot is picked again.
    /// </summary>
    private beibaoScript selected;
    private List<GameObject> slots = new List<GameObject>();

    public override void InitUI()
    {
        panel = this;
        Res();
    }

    public void ShowRemark(beibaoScript slot, string name, string remark, int iconId)
    {
        selected = slot;
        detail.Name_Text.text = name;
        detail.Remark_Text.text = remark;
        detail.Image_Image.sprite = Util.GetResourcesSprite("Img/ShowIcon/boosters_icon_" + iconId, 284, 200);
        // Only items 6 and 7 can be used from the inventory.
        detail.UseBtn_Button.gameObject.SetActive(iconId == 6 || iconId == 7);
    }

    //刷新背包
    public void Res()
    {
        selected = null;
        detail.Name_Text.text = string.Empty;
        detail.Remark_Text.text = string.Empty;
        detail.UseBtn_Button.gameObject.SetActive(false);
        foreach (GameObject slot in slots)
        {
            // Old slots are destroyed before rebuilding, so calling Res again never duplicates
            // them.
            Destroy(slot);
        }
        slots.Clear();
        // The template is the node that holds Count_Text; it stays hidden and only its copies are
        // shown.
        GameObject template = detail.Count_Text.transform.parent.gameObject;
        template.SetActive(false);
        AddSlot(template, 6, Singleton<DataManager>.Instance.GetDBKey("DB_Love1", 0));
        AddSlot(template, 7, Singleton<DataManager>.Instance.GetDBKey("DB_Love5", 0));
        foreach (int id in new int[] { 1, 2, 3, 4, 5, 9, 10, 11 })
        {
            AddSlot(template, id, Singleton<UserManager>.Instance.getSkill(PayManager.SkillOfId(id)));
            int time = Singleton<UserManager>.Instance.getSkillTime(PayManager.SkillOfId(id));
            // A timed booster gets its own slot with id 100 + id, and its count is the remaining
            // time; for example, booster 3 with time 40 gives slot Item103.
            AddSlot(template, 100 + id, time);
        }
    }

    private void AddSlot(GameObject template, int id, int count)
    {
        // Counts of zero or less get no slot.
        if (count <= 0)
        {
            return;
        }
        GameObject slot = Instantiate(template);
        slot.name = "Item" + id;
        slot.transform.SetParent(template.transform.parent, false);
        slot.SetActive(true);
        beibaoScript item = slot.GetComponent<beibaoScript>();
        item.NullObj.SetActive(false);
        item.SetIcon(id, count);
        slots.Add(slot);
    }

    public override void OnUseBtn()
    {
        if (selected == null)
        {
            return;
        }
        // Item 7 passes 5 to Res, and every other item passes 1.
        selected.Res(selected.IconID == 7 ? 5 : 1);
    }
}
