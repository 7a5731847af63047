// Stand-in for the Mojing VR SDK (the headset's stereo camera rig): plain, its object only stands in the scene; not Mojing's code.
using UnityEngine;

public class Mojing : MonoBehaviour
{
    public static Mojing SDK;

    void Awake() { SDK = this; }

    /// <summary>The rig's camera: a camera under this object, else the main camera.</summary>
    public Camera getMainCamera() { return GetComponentInChildren<Camera>() ?? Camera.main; }
}
