using UnityEngine;

public class BeiBaoPanel : BeiBaoPanelBase
{
    public static BeiBaoPanel panel;
    private beibaoScript selected;
    private int selectedId;

    public override void InitUI()
    {
        panel = this;
    }

    public void ShowRemark(beibaoScript slot, string name, string remark, int iconId)
    {
        selected = slot;
        selectedId = iconId;
        detail.Name_Text.text = name;
        detail.Remark_Text.text = remark;
    }

    public void Res()
    {
        selected = null;
        selectedId = 0;
        detail.Name_Text.text = string.Empty;
        detail.Remark_Text.text = string.Empty;
    }

    public override void OnUseBtn()
    {
        if (selected == null)
        {
            return;
        }
        selected.Res(selectedId == 7 ? 5 : 1);
    }
}
