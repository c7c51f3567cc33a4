public enum UIPanelType
{
    None = 0,
    ADNotification,
    BuyChina,
    BuyGold,
    CdKey,
    Lives,
    Lose,
    Play,
    SaleChina,
}
