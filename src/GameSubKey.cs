/// <summary>
/// Rows of Resources/Data/GameSub.txt in order (row value + 2 is the line).
/// </summary>
public enum GameSubKey
{
    X,
    N,
}
