using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 广告提示: the China reward-video notice (ADNotificationNumber 1 = not ready, 2 = none left today).
/// </summary>
public class ADNotificationPanel : BasePanel
{
    public Text NoticeText;

    private void Start()
    {
        NoticeText.text = Singleton<DataManager>.Instance.dDataLanguage[
            "ADNotification" + Singleton<DataManager>.Instance.ADNotificationNumber][DataManager.Language];
    }

    public void OnS_CloseButton()
    {
        UI.Instance.ClosePanel(true);
    }
}
