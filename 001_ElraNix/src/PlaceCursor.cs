/*
 * Each frame, holds this cursor in front of the Mojing SDK's main camera, at a distance that
 * depends on the parent's yaw.
 */
using UnityEngine;

public class PlaceCursor : MonoBehaviour {
    Transform vrHead;
    float distance= 1.5f;
    float distance_default = 1.5f;

    public PlaceCursor()
    {
    }
    // Use this for initialization
    void Start () {
        vrHead = transform.parent;

    }
    
    // Update is called once per frame
    void Update () {
        if (this == null)
            return;
        if (!this.gameObject.activeInHierarchy)
            return;
        Camera cam = Mojing.SDK.getMainCamera();
        if (cam != null)
        {
            float tmp_distance = distance;
            // Divides by |cos(yaw)| with yaw rounded to whole degrees. At yaw 60 the distance is
            // 1.5 / 0.5 = 3, and it grows sharply near 90 or 270.
            tmp_distance /= Mathf.Abs(Mathf.Cos(Mathf.RoundToInt(vrHead.rotation.eulerAngles.y) * Mathf.PI / 180));
            distance_default = tmp_distance;
            transform.position = cam.transform.position + cam.transform.forward * tmp_distance;
        }
    }
}
