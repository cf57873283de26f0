/*
 * Lazily provides one shared component of type T, cached in a static field per closed generic
 * type. Instance reuses the cached object, else finds one in the scene, else creates a GameObject
 * named after the type.
 */
using System;
using UnityEngine;

public abstract class SAC_Singleton<T> : EventDispatcher where T : MonoBehaviour
{
    private static T _instance;
    protected SAC_Singleton()
    {
    }

    static SAC_Singleton()
    {
    }
    public static bool IsInstanceMissing
    {
        // Checks only the cache and never searches, so it reports true until Instance is first
        // read.
        get
        {
            if (SAC_Singleton<T>._instance == null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
    public static T Instance
    {
        get
        {
            if (SAC_Singleton<T>._instance == null)
            {
                SAC_Singleton<T>._instance = (UnityEngine.Object.FindObjectOfType(typeof(T)) as T);
                if (SAC_Singleton<T>._instance == null)
                {
                    SAC_Singleton<T>._instance = new GameObject().AddComponent<T>();
                    (SAC_Singleton<T>._instance.gameObject).name = SAC_Singleton<T>._instance.GetType().Name;
                }
            }
            return SAC_Singleton<T>._instance;
        }
    }
}
