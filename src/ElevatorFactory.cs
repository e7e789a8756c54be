/*
 * Attaches ElevatorViewModels to this object in Awake, which then wires the elevator view to
 * messages; the remaining lifecycle methods are empty.
 */
using BFF;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 电梯工厂
/// </summary>
public class ElevatorFactory : MonoBehaviour
{
    public ElevatorModel ElevatorModel { get; private set; }

    private void Awake()
    {
        var context = gameObject.GetContext();
        gameObject.AddComponent<ElevatorViewModels>();
    }

    private void Start()
    {
    }

    private void OnDestroy()
    {
    }
}
