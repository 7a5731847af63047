/*
 * A generic base that gives each subclass one lazily created instance, added as a component to a
 * shared "DDOLGameObject" that is kept across scene loads. CoroutineController adds no members of
 * its own and only inherits this access.
 */
using FrameWork.Sys;
using UnityEngine;
using UnityEngine.UI;

namespace PelteVio {
    public class CoroutineController : DDOLSingleton<CoroutineController> {


    }

    public abstract class DDOLSingleton<T> : MonoBehaviour where T : DDOLSingleton<T> {
        protected static T _Instance = null;
        public static T Instance {
            get {
                if (null == _Instance) {
                    // Every DDOLSingleton type adds its component to this same named object.
                    var go = GameObject.Find("DDOLGameObject");
                    if (null == go) {
                        go = new GameObject("DDOLGameObject");
                        DontDestroyOnLoad(go);
                    }

                    _Instance = go.AddComponent<T>();
                }

                return _Instance;
            }
        }

        private void OnApplicationQuit() {
            _Instance = null;
        }
    }

}
