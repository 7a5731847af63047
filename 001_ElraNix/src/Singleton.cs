/*
 * Gives type T a static Instance that finds a loaded object of type T on first use and caches it.
 * While none exists it logs an error, returns null and searches again on the next read.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class Singleton<T> :Object  where T : Object
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));

                if (instance == null)
                    Debug.LogError("### An instance of " + typeof(T) +
                                      " is needed in the scene, but there is none.");
            }

            return instance;
        }

    }
}
