/*
 * Provides a hidden host object that other system components attach to, created on first access if
 * none exists, and applies the inspector debug switch to the console on wake.
 */
using UnityEngine;

namespace FrameWork.Sys
{
    public class Sys : MonoBehaviour
    {
        private static Sys s_instance;

        [SerializeField]
        [Header("Log日志开关")]
        private bool m_bOpenDebug = false;

        public static Sys instance
        {
            get
            {
                if (s_instance)
                    return s_instance;
                else
                {
                    GameObject obj = new GameObject("Sys");
                    obj.hideFlags = HideFlags.HideAndDontSave;
                    // AddComponent runs Awake at once on this new active object, so Awake has
                    // already set s_instance to the same component.
                    return s_instance = obj.AddComponent<Sys>();
                }
            }
        }
        void Awake()
        {
            s_instance = this;

            Debug.developerConsoleVisible =  m_bOpenDebug;
        }


    }
}
