/*
 * Moves its object down one local unit per frame, ignoring speed, and puts it back at local y 210
 * once it reaches y -70 or lower.
 */
using UnityEngine;

public class MoveItem : MonoBehaviour
{
    public float speed = 100f;

    void Start()
    {

    }

    void Update()
    {
        transform.Translate(Vector3.down);
        if (transform.localPosition.y <= -70)
        {
            transform.localPosition = new Vector3(0, 210, 0);
        }
    }
}
