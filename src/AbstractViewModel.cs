/*
 * Base view-model. Awake fetches the GameObject's context and Messenger before calling Setup, so
 * Setup can use both. Start then calls OnStart.
 */
using BFF;
using UnityEngine;

public abstract class AbstractViewModel : MonoBehaviour
{
    protected Context context;
    protected Messenger messenger;
    protected abstract void Setup();
    protected abstract void OnStart();

    private void Awake()
    {
        context = gameObject.GetContext();
        messenger = context.Get<Messenger>();

        Setup();
    }

    private void Start()
    {
        OnStart();
    }
}
