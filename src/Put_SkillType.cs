/// <summary>
/// Items that PayManager.SkillOfId maps shop ids to and that UserManager counts.
/// </summary>
public enum Put_SkillType
{
    skill_spoon,
    skill_brush,
    skill_dropper,
    skill_xipai,
    skill_cream,
    play1,
    play2,
    play3
}
