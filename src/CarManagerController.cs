/*
 * Attaches a ManagerViewModel set to the car manager type on Awake.
 */
using UnityEngine;

public class CarManagerController : MonoBehaviour
{
    void Awake()
    {
        gameObject.AddComponent<ManagerViewModel>().SetType((int)ManagerType.CAR_TYPE);
    }
}
