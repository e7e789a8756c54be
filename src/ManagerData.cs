/*
 * Serializable record for one manager: identity, portrait, level text and skill numbers, plus the
 * runtime flags and timestamps the pools and ManagerModel update.
 */
using System;


[Serializable]
public class ManagerData
{
    /// <summary>
    /// skillType holds one of these two values: acceleration uses multiplySpeed, discount uses
    /// reduceCostPercent.
    /// </summary>
    public const int SKILL_ACCELERATE = 1;
    public const int SKILL_DISCOUNT = 2;

    public const int SKILL_DURTION = 60;
    public const int COOL_DURTION = 10;
    
    public const float MULTIPLY_SPEED_DEFAULT = 1f;
    public const float MULTIPLY_SPEED_THREE = 3f;
    public const float MULTIPLY_SPEED_FIVE = 5f;
    public const float MULTIPLY_SPEED_SEVEN = 7f;

    /// <summary>
    /// Fractions of the upgrade cost removed: 0.3f means 30%.
    /// </summary>
    public const float REDUCE_COST_30 = 0.3f;
    public const float REDUCE_COST_50 = 0.5f;
    public const float REDUCE_COST_70 = 0.7f;

    public int managerId;
    public int imageId;
    public string name = "haha";
    public string level = "初级";
    public string description = "hahahahaha";
    public int skillType;
    /// <summary>
    /// Set by ManagerModel.ChangeSkillTime: when the skill ends, and when cooling ends after that.
    /// </summary>
    public DateTime accelerateEndTime;
    public DateTime coolingEndTime;
    public float multiplySpeed;
    public float reduceCostPercent;
    /// <summary>
    /// True for the manager currently assigned. The pools keep every idle record in their idle
    /// lists as well.
    /// </summary>
    public bool isUsing;
    public int floor;

    /// <summary>
    /// Skill and cooldown lengths in seconds, added to DateTime.Now when the skill fires.
    /// </summary>
    public int skillDurtion;
    public int coolDurtion;

    /// <summary>
    /// Maps each of the three level strings to its own hex colour. Any other text gets the initial
    /// value, which is also the top tier's colour.
    /// </summary>
    public string getLevelColor() {
        string color = "#7ef85c";
        switch (level) {
            case "初级":
                color = "#54e9ff";
                break;
            case "中级":
                color = "#fff160";
                break;
            case "高级":
                color = "#7ef85c";
                break;
        }
        return color;
    }
}
