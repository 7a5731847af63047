// Stand-in for the Mojing VR SDK (the headset's stereo camera rig): plain, its object only stands in the scene; not Mojing's code.
using UnityEngine;

public class Mojing : MonoBehaviour
{
    static Mojing s_sdk;
    /// <summary>The rig; asked for once it is destroyed, the SDK makes a new one, kept across scenes.</summary>
    public static Mojing SDK
    {
        get
        {
            if (!s_sdk) DontDestroyOnLoad(new GameObject("MojingSDK", typeof(Mojing), typeof(Camera)));
            return s_sdk;
        }
    }

    void Awake() { s_sdk = this; }

    /// <summary>The rig's camera: a camera under this object, else the main camera.</summary>
    public Camera getMainCamera() { return GetComponentInChildren<Camera>() ?? Camera.main; }
}
