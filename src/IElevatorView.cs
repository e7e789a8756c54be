/// <summary>
/// Elevator display contract whose flags are write-only, so the caller keeps the state and the view
/// only shows it. Movement and gold animations take float durations, and SetGoldAmount receives the
/// current and maximum gold together.
/// </summary>
public interface IElevatorView
{
    LevelButtonView LevelButtonView { get; }

    bool HasManagerAssigned { set; }

    bool TutorialUnlocked { set; }

    bool EmptyManagerVisible { set; }

    bool UpgradeButtonVisible { set; }

    bool TutorialArrowVisible { set; }

    void MoveToPosition(float positionY, float time);

    void MoveToTop(float time);

    void UnloadGoldAnimation(float time);

    void LoadGoldAnimation(float time);

    void SetGoldAmount(long goldAmount, long maxGold);

    void UpdateGoldAnimationLength(float newTime);

    void SetPositionToTop();

    void SetPosition(float posY);
}
