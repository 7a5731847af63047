/*
 * Base classes for UI canvases, with dialogs loaded from prefabs under Resources. Each concrete
 * dialog keeps a static instance that it fills through Create on first access. Its Destroy method
 * deletes the object and clears that instance, so the next access loads a fresh copy.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FrameWork.UI
{
    /// <summary>
    /// 视图基类UI
    /// </summary>
    public abstract class VCanvas : MonoBehaviour
    {
    }

    /// <summary>
    /// 视图UI 预制体加载
    /// </summary>
    public abstract class VCanvasDialog : VCanvas
    {
        /// <summary>
        /// 释放资源
        /// </summary>
        public abstract void Destroy();

        /// <summary>
        /// 加载预制体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="path"></param>
        /// <returns></returns>
        protected static T Create<T>(string path) where T : VCanvasDialog
        {
            // The path is relative to a Resources folder. The result is null if nothing is found
            // there or if the root has no T component, and then an error is logged and null is
            // returned.
            T prefab = Resources.Load(path, typeof(T)) as T;
            if (!prefab)
            {
                Debug.LogError("No Find Prefab of " + typeof(T).Name + " ->>in Path:" + path);
                return null;
            }
            else
            {
                // Works on an instantiated copy rather than the asset and deactivates it, so the
                // dialog stays hidden until Show is called. The component returned belongs to that
                // copy.
                GameObject go = Instantiate(prefab.gameObject);
                go.SetActive(false);
                prefab = go.GetComponent<T>();
                if (!prefab)
                {
                    Debug.LogError("No Find Component of " + typeof(T));
                }
                return prefab;
            }
        }

        /// <summary>
        /// 显示
        /// </summary>
        public virtual void Show()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 是否显示
        /// </summary>
        /// <returns></returns>
        public virtual bool IsShow()
        {
            // activeInHierarchy is false whenever a parent is inactive, even after Show has run.
            return gameObject.activeInHierarchy;
        }

    }

    public abstract class VCanvasScene : VCanvas
    {
    }
}
