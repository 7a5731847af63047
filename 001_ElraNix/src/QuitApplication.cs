/*
 * Button handler that unloads unused assets and then quits the application.
 */
using UnityEngine;

public class QuitApplication : MonoBehaviour
{
    public void QuitApp()
    {
        Resources.UnloadUnusedAssets();
        Application.Quit();
    }
}
