/*
 * Plain struct of the inventory panel's widget references, each named as node name plus component
 * type; BeiBaoPanel reads its Name, Remark, Image, Count and UseBtn entries through detail.
 */
using UnityEngine;
using UnityEngine.UI;

public struct BeiBaoPanelDetail
{
    public Text SaleTitle1_Text;
    public Shadow SaleTitle1_Shadow;
    public Image TitleBg_Image;
    public Image Image_Image;
    public Text Count_Text;
    public Shadow Count_Shadow;
    public Text Count2_Text;
    public Shadow Count2_Shadow;
    public Text Time_Text;
    public Shadow Time_Shadow;
    public GridLayoutGroup group_GridLayoutGroup;
    public Image bg1_Image;
    public ScrollRect bg1_ScrollRect;
    public Mask bg1_Mask;
    public Image bg_Image;
    public Text Name_Text;
    public Shadow Name_Shadow;
    public ContentSizeFitter Name_ContentSizeFitter;
    public Text Remark_Text;
    public Shadow Remark_Shadow;
    public ContentSizeFitter Remark_ContentSizeFitter;
    public Text Name1_Text;
    public Shadow Name1_Shadow;
    public ContentSizeFitter Name1_ContentSizeFitter;
    public Image UseBtn_Image;
    public Button UseBtn_Button;
    public Image S_CloseButton_Image;
    public Button S_CloseButton_Button;
    public Image Panel_Image;
}
