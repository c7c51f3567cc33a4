/// <summary>
/// Level kinds, stored as the JSON levelTpye integer 1 or 2.
/// </summary>
public enum LevelsType
{
    NORMAL = 1,
    TIGER = 2
}
