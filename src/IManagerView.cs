/*
 * Manager display contract covering visibility, an action animation, reparenting, and an effect
 * shown by EffectState with its remaining active or cooldown time and its factors.
 */
using UnityEngine;
public interface IManagerView
{
    bool Visible { set; }

    void PlayActionAnimation();

    void SetParent(Transform parent);

    void SetEffectState(EffectState state);

    void SetEffectActiveTime(long timeLeft);

    void SetEffectCooldownTime(long timeLeft);

    void SetEffectType(float gainPerSecondFactor, float upgradeCostFactor, float walkingSpeedFactor, float capacityFactor);
}
public enum EffectState {
	Ready,
	Active,
	Cooldown
}
