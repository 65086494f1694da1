/// <summary>
/// Six skill values numbered from zero; NoSkill is zero and thus the default.
/// </summary>
public enum PlayerSkill
{
	NoSkill,
	Skill7Color,
	SkillBoomColor,
	SkillThunder,
	SkillArrow,
	SkillArrowNavigale
}
