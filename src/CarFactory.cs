/*
 * Sets up the car on this object by caching its context and attaching CarViewModels in Awake; the
 * other lifecycle methods are empty.
 */
using BFF;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 小车预制体工厂
/// </summary>
public class CarFactory : MonoBehaviour
{
    private int duration = 5; //时间
    private Context context;
    private CarModel carModel;

    private void Awake()
    {
        context = gameObject.GetContext();
        gameObject.AddComponent<CarViewModels>();
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnDestroy()
    {
    }
}
