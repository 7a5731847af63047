/*
 * Keeps only one instance alive: the first to wake is kept across scene loads, and any later copy
 * destroys its own object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DontDestroyEventSystem : MonoBehaviour
{
    
    public static DontDestroyEventSystem Instance;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
           Destroy(this.gameObject);
        }
    }

    void Start()
    {

    }
}
