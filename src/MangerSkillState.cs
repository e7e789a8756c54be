/// <summary>
/// Status codes a manager slot goes through: absent, hired, skill ready, skill active, skill used.
/// </summary>
public enum MangerSkillState
{
    LEAVE = 0,
    FIXED = 1,
    SKILL_FIXED = 2,
    SKILL_ACCELERATE = 3,
    SKILL_DISCONT = 4,
    SKILLED_FIXED = 5,
    SKILLED_ACCELERATE = 6
}
