/*
 * Ties a Resources texture's lifetime to this component: enabling loads it by path into the
 * RawImage, and disabling detaches it, clears the cached field and unloads it.
 */
using UnityEngine;
using UnityEngine.UI;

public class RawImageResourcesLoad : MonoBehaviour
{
    [SerializeField]
    private string m_ResourcesName;

    [SerializeField]
    private RawImage m_RawImage;

    private Texture m_Texture2D;

    public void OnDisable()
    {
        Debug.Log("RawImageResourcesLoad OnDisable!");
        m_RawImage.texture = null;
        Texture img = m_Texture2D;
        m_Texture2D = null;
        Resources.UnloadAsset(img);
    }

    public void OnEnable()
    {
        Debug.Log("OnEnable!!!");
        // The as cast yields null if the loaded asset is not a Texture.
        m_Texture2D = Resources.Load(m_ResourcesName) as Texture;
        Debug.Log("m_ResourcesName: " + m_ResourcesName);
        m_RawImage.texture = m_Texture2D;
    }
}
