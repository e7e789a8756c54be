/// <summary>
/// Indexes into a manager view's sprites array.
/// </summary>
public enum SpriteSign
{
    ACCELERATE_SKILL = 0,
    CAR_ACCELERATE = 1,
    ACCELERATE_SKILLED = 2,
    DISCONT_SKILL = 3,
    CAR_DISCONUT = 4,
    DISCONT_SKILLED = 5
}
