/*
 * Ties a Resources sprite's lifetime to this component: enabling loads it into the Image by path,
 * and disabling clears the Image and unloads that sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageResourcesLoad : MonoBehaviour
{
    [SerializeField]
    private string m_ResourcesName;

    [SerializeField]
    private Image m_Image;

    private Texture m_Texture2D;

    public void OnDisable()
    {
        // Keep the reference so the sprite can be unloaded after the Image lets go of it.
        Sprite t_sprite = m_Image.sprite;
        m_Image.sprite = null;
        Resources.UnloadAsset(t_sprite);
    }

    public void OnEnable()
    {
        Debug.Log("OnEnable!!!");
        Debug.Log("Load Sprite: " + m_ResourcesName);
        m_Image.sprite = Resources.Load<Sprite>(m_ResourcesName);
        Debug.Log("m_ResourcesName: " + m_ResourcesName);
    }
}
