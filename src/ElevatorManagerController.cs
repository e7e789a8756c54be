/*
 * On Awake, adds a ManagerViewModel to this object and gives it the elevator manager type.
 */
using UnityEngine;

public class ElevatorManagerController : MonoBehaviour
{
    void Awake() {
        ManagerViewModel viewModel = gameObject.AddComponent<ManagerViewModel>();
        viewModel.SetType(ManagerModel.MANAGER_TYPE_ELEVATOR);
    }
}
