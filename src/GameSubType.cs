/// <summary>
/// Columns of Resources/Data/GameSub.txt in order.
/// </summary>
public enum GameSubType
{
    key,
    ismovedown,
    isgrid,
    remark,
}
