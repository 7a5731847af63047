using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EnhancedScrollerDemos.MultipleCellTypesDemo;

/// <summary>
/// AR场景（MergeApp2）载入后，创建m_pProductList中的家具模型
/// </summary>
public class VuforiaLoadThread : MonoBehaviour
{
    /// <summary>
    /// 要在AR中显示的家具，载入AR场景前设置
    /// </summary>
    public static List<ProductPara> m_pProductList;

    void Start()
    {
        // Set the list before the scene loads; Start reads it once, so assigning it later has no
        // effect.
        if (m_pProductList != null)
        {
            StartCoroutine(LoadFurnitureData(m_pProductList));
        }
    }

    //加载AR的物体
    IEnumerator LoadFurnitureData(List<ProductPara> list)
    {
        // 等待ModelManager5与场景中的UsefulFurnitureManager就绪
        while (ModelManager5.instance == null || ModelManager5.instance.m_pUsefulFunitureManager == null)
        {
            // Checks once per frame and never gives up if either stays null.
            yield return new WaitForEndOfFrame();
        }
        ModelManager5.instance.createModelInfos(list);
    }
}
