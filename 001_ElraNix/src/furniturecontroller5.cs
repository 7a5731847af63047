/*
 * Scene singleton that passes furniture display requests to ModelManager5.instance and does
 * nothing when that instance is missing. The download path sends products without a real view to
 * virtual display, and all others to an AssetBundle load, with sizes scaled by 10. It also holds
 * the current ModelInfo5 so an animation can be run on it.
 */
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using System.Collections.Generic;
using UnityEngine;

public class FurnitureController5 : MonoBehaviour
{
    public static FurnitureController5 instance;
    GameObject currentEnableObject;
    private ModelManager5 mModelManager5;
    public ModelInfo5 mModelInfo5;
    public GameObject actionBtn;
    public bool isShowDirect = true;
    public bool isRemoveCache = false;
    public bool isProcessBarVisbile = false;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        if (isRemoveCache)
        {
            // Clears Unity's AssetBundle cache once at start, so later bundle loads download
            // again.
            Caching.ClearCache();
        }

        // The display methods below read ModelManager5.instance directly, not this field.
        if (ModelManager5.instance == null)
            mModelManager5 = new ModelManager5();
        else
            mModelManager5 = ModelManager5.instance;
    }

    public void displayFurnitures(List<ProductPara> _para_list)
    {
        if(ModelManager5.instance != null)
        {
            Debug.Log("display furnitures!!!");
            ModelManager5.instance.createModelInfos(_para_list);
        }
    }

    public void displayFurniture(ProductPara _para)
    {
        if (ModelManager5.instance != null)
        {
            ModelManager5.instance.createModelInfo(_para, false);
        }
    }

    public void displayFurniture(ProductPara _para,List<Vector3> _pos_rot_list)
    {
        if(ModelManager5.instance != null)
        {
            ModelManager5.instance.createModelInfo(_para, _pos_rot_list);
        }
    }


    public void downloadAssetBundleAndDisplayModel(ProductPara _para)
    {
        if (ModelManager5.instance != null)
        {
            if (_para == null)
                return;
            // Products without a real view skip the AssetBundle download and are shown as virtual
            // furniture.
            if (!_para.hasRealView)
            {
                Debug.Log("create virtual Furniture!!!!");
                ModelManager5.instance.displayVirtualFurniture(_para);
                return;
            }

            string furniture_url = StaticFunctionList.getAbURLForAssetBundle(_para.unique_model_name);

            // Width and length are multiplied by 10 before passing, so a width of 1.2 becomes 12;
            // a false result is only logged.
            if (!ModelManager5.instance.displayGameObjectFromAssetBundle(furniture_url, _para.unique_model_name, 0,
                _para.product_width * 10, _para.product_length * 10, false, true))
            {
                Debug.Log("error when ModelManager5.instance.displayGameObjectFromAssetBundle!!");
            }
            else
            {
                Debug.Log("downloadAssetBundleAndDisplayModel controller5");
            }
        }
    }

    public void setModelInfo5(ModelInfo5 _info)
    {
        mModelInfo5 = _info;
    }

    public void setActionBtnVisble()
    {
    }

    public void runAnimation()
    {
        // mModelInfo5 must be set by setModelInfo5 or in the Inspector first; if it is null this
        // call throws.
        mModelInfo5.runAnimation();
    }
}
