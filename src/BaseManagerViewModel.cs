/*
 * Defines the integer values written to the manager's Animator parameter and turns a manager's
 * image id into a base pose pair and a level offset. getManagerStatus stores these in protected
 * fields that a subclass reads afterwards. Adding step to curOriginalStand gives the levelled
 * stand pose, so the call has to come before that sum is sent to the Animator. The value 1 is kept
 * for the empty post.
 */
using BFF;
using UnityEngine;
using UnityEngine.UI;

public abstract class BaseManagerViewModel: AbstractViewModel {
    public const int MANAGER_NO = 0;

    public const int MANAGER_DISCOUNT_NORMAL = 1;
    public const int MANAGER_ACCELERATE_NORMAL = 2;

    public const int MANAGER_DISCOUNT_ACTIVE = 3;
    public const int MANAGER_ACCELERATE_ACTIVE = 4;

    public const int MANAGER_DISCOUNT_COOLING = 5;
    public const int MANAGER_ACCELERATE_COOLING = 6;

    public const string MANAGER_ANIMATOR_SIGN = "Manager";
    public const int STATUS_EMPLY = 1;

    public const int FEMALE_STAND = 2;
    public const int FEMALE_WAVE = 3;

    public const int FEMALE_SENIOR_STAND = 4;
    public const int FEMALE_SENIOR_WAVE = 5;

    public const int FEMALE_MIDDLE_STAND = 6;
    public const int FEMALE_MIDDLE_WAVE = 7;

    public const int FEMALE_PRIMARY_STAND = 8;
    public const int FEMALE_PRIMARY_WAVE = 9;

    public const int MALE_STAND = 10;
    public const int MALE__WAVE = 11;

    public const int MALE_SENIOR_STAND = 12;
    public const int MALE_SENIOR_WAVE = 13;

    public const int MALE_MIDDLE_STAND = 14;
    public const int MALE_MIDDLE_WAVE = 15;

    public const int MALE_PRIMARY_STAND = 16;
    public const int MALE_PRIMARY_WAVE = 17;

    public const int MAN_STAND = 18;
    public const int MAN_WAVE = 19;

    public const int MAN_SENIOR_STAND = 20;
    public const int MAN_SENIOR_WAVE = 21;

    public const int MAN_MIDDLE_STAND = 22;
    public const int MAN_MIDDLE_WAVE = 23;

    public const int MAN_PRIMARY_STAND = 24;
    public const int MAN_PRIMARY_WAVE = 25;

    /// <summary>
    /// Level offsets added to a base stand value, so that each base plus its offset lands on the
    /// matching levelled constant. For example, MAN_STAND 18 + PRIMARY_LEVEL 6 = 24, which is
    /// MAN_PRIMARY_STAND.
    /// </summary>
    public const int PRIMARY_LEVEL = 6;
    public const int MIDDLE_LEVEL = 4;
    public const int SENIOR_LEVEL = 2;

    /// <summary>
    /// Set by getManagerStatus and kept until the next call; subclasses read them when choosing the
    /// Animator value.
    /// </summary>
    protected int curOriginalStand;
    protected int curOriginalWave;
    protected int step;

    /// <summary>
    /// Ids 1-3, 4-6 and 7-9 select the MAN, FEMALE and MALE base poses, and within each group step
    /// goes primary, middle, senior. For id 5, FEMALE_STAND 2 plus MIDDLE_LEVEL 4 gives 6, which is
    /// FEMALE_MIDDLE_STAND. Any other id matches no case and leaves all three fields unchanged.
    /// </summary>
    public void getManagerStatus(int imageId) {
        switch (imageId) {
            case 1:
                curOriginalStand = MAN_STAND;
                curOriginalWave = MAN_WAVE;
                step = PRIMARY_LEVEL;
                break;
            case 2:
                curOriginalStand = MAN_STAND;
                curOriginalWave = MAN_WAVE;
                step = MIDDLE_LEVEL;
                break;
            case 3:
                curOriginalStand = MAN_STAND;
                curOriginalWave = MAN_WAVE;
                step = SENIOR_LEVEL;
                break;
            case 4:
                curOriginalStand = FEMALE_STAND;
                curOriginalWave = FEMALE_WAVE;
                step = PRIMARY_LEVEL;
                break;
            case 5:
                curOriginalStand = FEMALE_STAND;
                curOriginalWave = FEMALE_WAVE;
                step = MIDDLE_LEVEL;
                break;
            case 6:
                curOriginalStand = FEMALE_STAND;
                curOriginalWave = FEMALE_WAVE;
                step = SENIOR_LEVEL;
                break;
            case 7:
                curOriginalStand = MALE_STAND;
                curOriginalWave = MALE__WAVE;
                step = PRIMARY_LEVEL;
                break;
            case 8:
                curOriginalStand = MALE_STAND;
                curOriginalWave = MALE__WAVE;
                step = MIDDLE_LEVEL;
                break;
            case 9:
                curOriginalStand = MALE_STAND;
                curOriginalWave = MALE__WAVE;
                step = SENIOR_LEVEL;
                break;
        }
    }
}
