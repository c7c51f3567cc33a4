/// <summary>
/// Skill kinds, with NONE as the default value 0.
/// </summary>
public enum SkillType
{
    NONE,
    H_SKILL,
    V_SKILL,
    BOMB_SKILL,
    C_5_SKILL
}
