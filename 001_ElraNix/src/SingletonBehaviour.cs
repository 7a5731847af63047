/*
 * Gives MonoBehaviour type T a static Instance that finds an active object of type T on first read
 * and caches it. It returns null without logging when none exists.
 */
using UnityEngine;

public class SingletonBehaviour<T> : MonoBehaviour
       where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(T)) as T;
            }
            return instance;
        }
    }
}
