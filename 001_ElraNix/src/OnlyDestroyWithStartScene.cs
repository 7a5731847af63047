/*
 * Keeps its object alive across scene loads until the active scene becomes the start scene, then
 * unsubscribes and destroys it. Any other scene change only logs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 不销毁，直到start场景时即销毁
/// </summary>
public class OnlyDestroyWithStartScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
        DontDestroyOnLoad(gameObject);
        SceneManager.activeSceneChanged += DestroyOnStartScene;
	}

    void DestroyOnStartScene(Scene oldScene, Scene newScene)
    {
        Debug.Log("new Scene: " + newScene.name);
        if (newScene.name.Equals(ConstSceneName.StartScene))
        {
            // Unsubscribing first stops the destroyed component from receiving later scene-change
            // events.
            SceneManager.activeSceneChanged -= DestroyOnStartScene;
            Debug.Log("Destroy: " + this.gameObject.name);
            Destroy(this.gameObject);
        }
        else
        {
            Debug.Log("Not Destroy: " + this.gameObject.name);
        }
    }

}
