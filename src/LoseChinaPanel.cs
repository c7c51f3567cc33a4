/// <summary>
/// Panel whose setup only registers itself as the static panel.
/// </summary>
public class LoseChinaPanel : LoseChinaPanelBase
{
	public static LoseChinaPanel panel;

	public override void InitUI()
	{
		LoseChinaPanel.panel = this;
	}
}
