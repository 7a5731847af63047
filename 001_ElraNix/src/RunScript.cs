/*
 * Keeps the AR object alive across scene changes and, on Awake, loads a scene from an asset bundle
 * in the app's assets. InitData does the loading: download or cache read, one-scene check, held
 * activation and a frame counter before the switch. LoadMainGameObject and LoadAllGameObject load
 * objects from a bundle into objList or only unload the bundle, and PrintTest logs text after a
 * delay; Awake calls none of these three.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using PelteVio;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RunScript : MonoBehaviour
{
    /// <summary>
    /// Same value as PathConst.ScenePathURL; bundle file names are appended to it.
    /// </summary>
    public static readonly string PathURL = "jar:file://" + UnityEngine.Application.dataPath + "!/assets/";
    private GameObject objRoot;
    List<GameObject> objList = new List<GameObject>();
    AsyncOperation async;
    public void LoadAssetBundle()
    {
        string url = PathURL + "JXRD_D_p.assetBundle";
        StartCoroutine(InitData(url));
    }
    IEnumerator PrintTest(string text)
    {
        yield return new WaitForSeconds(0.9f);
        Debug.LogError("### text" + text);
    }
    IEnumerator LoadMainGameObject(string path)
    {

        Debug.LogError("### path=" + path);
        WWW www = WWW.LoadFromCacheOrDownload(path, 1);
        GameObject obj = www.assetBundle.LoadAsset(www.url, typeof(GameObject)) as GameObject;
        objList.Add(obj);
        for (int i = 0; i < objList.Count; i++)
        {
            Debug.LogError(objList[i].name + "===name");
        }
        yield return www;
        yield return objList;
        www.assetBundle.Unload(false);
    }
    IEnumerator LoadAllGameObject(string path)
    {
        WWW www = new WWW(path);
        yield return www;
        www.assetBundle.Unload(false);
    }
    void Awake()
    {
        // GameObject.Find only sees active objects named AR. DontDestroyOnLoad keeps the found
        // object when InitData replaces the scene.
        objRoot = GameObject.Find(PathConst.arCamera);
        DontDestroyOnLoad(objRoot);

        // Starts loading only after objRoot is protected, so the AR object survives the scene
        // switch this triggers.
        LoadAssetBundle();
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator InitData(string sceneUrl)
    {
        // Same steps as GalbevelUIManager.LoadArScene. One scene is expected in the bundle, and
        // activation is held until the count reaches 100.
        WWW www = WWW.LoadFromCacheOrDownload(sceneUrl, 0);
        yield return www;
        if (www.error != null)
        {
            Debug.Log("### 导入场景错误www-> " + www.error);
            Debug.Log("### 导入场景错误www-> " + sceneUrl);

        }
        else
        {
            AssetBundle assetBundle = www.assetBundle;

            string[] sceneName = assetBundle.GetAllScenePaths();

            if (sceneName == null || sceneName.Length != 1)
            {
                Debug.LogError("### 没有场景，或场景过多");
            }
            async = SceneManager.LoadSceneAsync(Path.GetFileNameWithoutExtension(sceneName[0]));
            int displayProgress = 0;
            int toProgress = 0;
            async.allowSceneActivation = false;
            // Progress stops at 0.9 while activation is held, so this waits until everything but
            // activation has loaded.
            while (async.progress < 0.9f)
            {
                toProgress = (int)async.progress * 100;
                yield return new WaitForEndOfFrame();
            }
            toProgress = 100;
            // About 100 frames pass here before activation is allowed at a count of 100.
            while (displayProgress < toProgress)
            {
                ++displayProgress;
                if (displayProgress == 100)
                {
                    async.allowSceneActivation = true;
                    yield return null;
                }
                yield return new WaitForEndOfFrame();
            }
            // The scene's objects stay once it is in; the bundle is unloaded so that a later load
            // of the same bundle can load it again.
            yield return async;
            assetBundle.Unload(false);
        }
        // Runs after both the error path and the success path.
        www.Dispose();

    }
}
