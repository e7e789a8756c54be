/// <summary>
/// A manager's skill type; any other value is the discount skill.
/// </summary>
public enum ManagerSkillType
{
    ACCELERATE = 1
}
