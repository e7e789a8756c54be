/*
 * Provides one lazily created shared instance of any type that has a parameterless constructor.
 */
using UnityEngine;

public class Singleton<T> where T : new()
{
    protected static readonly object syslock = new object();
    public static T GetInstance()
    {
        // Double-checked locking: the lock is taken only while the instance is still null.
        if (_instance == null)
        {
            lock (syslock)
            {
                if (_instance == null)
                {
                    _instance = new T();
                }
            }
        }
        return _instance;
    }
    private static T _instance;
}
