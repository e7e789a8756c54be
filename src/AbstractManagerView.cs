/*
 * Base component for a manager's on-screen view. Visibility maps straight to whether its
 * GameObject is active. Subclasses render the action animation, effect timers, effect state,
 * effect factors and parenting.
 */
using UnityEngine;

public abstract class AbstractManagerView : MonoBehaviour, IManagerView
{
    public bool Visible
    {
        get => gameObject.activeSelf;
        set => gameObject.SetActive(value);
    }

    public abstract void PlayActionAnimation();

    public abstract void SetEffectActiveTime(long timeLeft);

    public abstract void SetEffectCooldownTime(long timeLeft);

    public abstract void SetEffectState(EffectState state);

    public abstract void SetEffectType(float gainPerSecondFactor, float upgradeCostFactor, float walkingSpeedFactor, float capacityFactor);

    public abstract void SetParent(Transform parent);
}
