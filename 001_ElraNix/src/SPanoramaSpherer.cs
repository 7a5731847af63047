using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds a camera assigned in the Inspector, and its Start is empty.
/// </summary>
public class SPanoramaSpherer : MonoBehaviour
{
    [SerializeField]
    private Camera m_pCamera;

    void Start()
    {
    }
}
