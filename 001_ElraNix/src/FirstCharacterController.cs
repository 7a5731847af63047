/*
 * Moves a CharacterController each frame from the left joystick axes, relative to the way the
 * controller faces. While the static s_bDown flag is set it adds a one-unit downward step, and
 * OnDisable clears that flag.
 */
using UnityEngine;

public class FirstCharacterController : MonoBehaviour
{
    public static bool s_bDown = false;
    public CharacterController m_pCharacterController = null;
    float m_fMoveSpeed = 20.0f;

    void Start() {
        if (!m_pCharacterController) {
            Debug.LogError("Error: no CharacterController");
        }
    }
    void Update() {
        Vector3 vecPos = Vector3.zero;
        if (s_bDown) {
            vecPos = Vector3.down;
        }

        // Speed works out to 20 × 0.3 = 6 units per second per unit of axis speed, scaled by
        // deltaTime so it does not depend on frame rate.
        vecPos += m_pCharacterController.transform.TransformDirection(Vector3.right) * m_fMoveSpeed * Time.deltaTime * ETCInput.GetAxisSpeed("HorizontalLeft") * 0.3f;
        vecPos += m_pCharacterController.transform.TransformDirection(Vector3.forward) * m_fMoveSpeed * Time.deltaTime * ETCInput.GetAxisSpeed("VerticalLeft") * 0.3f;

        m_pCharacterController.Move(vecPos);
    }

    void OnDisable() {
        s_bDown = false;
    }

}
