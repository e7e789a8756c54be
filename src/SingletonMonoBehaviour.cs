/*
 * Registers the first awakened component of type T as Instance, which stays null until then.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T> {
    private static T instance;
    public static T Instance => instance;

    protected virtual void Awake() {
        // A later duplicate destroys its own component and throws, so the first one stays
        // registered.
        if ( instance != null && instance != this ) {
            Destroy( this );
            throw new System.Exception( "An instance of this singleton already exists." );
        } else {
            instance = (T)this;
        }
    }
}
