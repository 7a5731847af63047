using System;
using UnityEngine;

/// <summary>
/// 3D场景中单品模型上的信息
/// </summary>
public class ProductModel : MonoBehaviour
{
    public ProductModelInfo modelInfo;

    /// <summary>
    /// Serializable so Unity saves this info with the component in scenes and prefabs.
    /// </summary>
    [Serializable]
    public class ProductModelInfo
    {
        public string modelGlobalID;
        public string productname;
        public string key;
        public Vector3 modelParentLocalPostion;
        public Quaternion modelParentLocalRotation;
        public Vector3 modelParentLocalScale;
    }
}
