/*
 * Loads AR content according to a static mode: either one product from
 * SelectedCellManager.singleViewPara, or every selected product (or every selected picture when no
 * products are selected). Each loader follows the same sequence. If the image target is not
 * initialised, it clears the screen to black. It then resets FurnitureIconList, sends each
 * ProductPara to FurnitureController5.displayFurniture, and finally calls clearPreModels and
 * removeModels. Nothing is loaded unless both FurnitureController5 and FurnitureIconList instances
 * exist. A separate coroutine downloads an image from a URL, with a polling timeout, and puts it
 * on a plane's material.
 */
using DG.Tweening;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ARContent : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it holds the most recently awakened component.
    /// </summary>
    public static ARContent intance;

    /// <summary>
    /// Static, so the mode is shared across all instances; with the default Null, loadARContent
    /// only waits one frame.
    /// </summary>
    public static ARContentEnum currentARContentEnum = ARContentEnum.Null;
    

    public ARContent()
    {

    }

    private void Awake()
    {
        intance = this;
    }

    /// <summary>
    /// Must be called before loadARContent, which reads the mode once at its start.
    /// </summary>
    public void setARContentEnum(ARContentEnum _enum)
    {
        currentARContentEnum = _enum;
    }


    /// <summary>
    /// 按内容模式载入：单个产品（详情页）或多个选中的产品与壁画（收藏夹）
    /// </summary>
    public  IEnumerator loadARContent()
    {
        // Only SingleRealView and MultipleRealView load anything; any other value just yields one
        // frame.
        if (currentARContentEnum == ARContentEnum.SingleRealView)
        {
            yield return StartCoroutine(singleRealViewLoader(SelectedCellManager.singleViewPara));
        }
        else if (currentARContentEnum == ARContentEnum.MultipleRealView)
        {
            // Runs synchronously rather than as a coroutine, so everything is displayed within
            // this frame.
            multipleRealViewLoader();
        }
        yield return null;
    }

    public  IEnumerator singleRealViewLoader( ProductPara _product_para)
    {
        // Before the image target has initialised, the colour buffer is cleared to
        // black and one frame is waited, so no stale camera frame shows.
        if (ARInterface.init_image_target_already == false)
        {
            GL.Clear(false, true, Color.black);
            yield return new WaitForEndOfFrame();
        }
        // If either singleton is missing, this returns after the optional clear with nothing reset
        // or displayed.
        if (FurnitureController5.instance != null)
        {
            if (FurnitureIconList.instance != null)
            {
                FurnitureIconList.instance.resetFurnitureIconList();
                Debug.Log("singleRealViewLoader!!!!");
                // A null parameter skips the display but still resets the icon list and runs the
                // two clean-up calls.
                if (_product_para != null)
                {
                    FurnitureController5.instance.displayFurniture(_product_para);
                }

                FurnitureIconList.instance.clearPreModels();
                ModelManager5.instance.removeModels();
            }
        }
        yield return null;
    }

    /// <summary>
    /// Same sequence as singleRealViewLoader, but for a list: an empty list displays nothing, and
    /// each entry is displayed in list order.
    /// </summary>
    public IEnumerator realViewLoader( List<ProductPara> _product_para_list)
    {
        if (ARInterface.init_image_target_already == false)
        {
            GL.Clear(false, true, Color.black);
            yield return new WaitForEndOfFrame();
        }
        if (FurnitureController5.instance != null)
        {
            if (FurnitureIconList.instance != null)
            {
                Debug.Log("realViewLoader!May Load Mutiple Furnitures");
                FurnitureIconList.instance.resetFurnitureIconList();

                int _list_length = _product_para_list.Count;
                for(int i =0; i< _list_length; i++)
                {
                    FurnitureController5.instance.displayFurniture(_product_para_list[i]);
                }

                FurnitureIconList.instance.clearPreModels();
                ModelManager5.instance.removeModels();
            }
        }
        yield return null;
    }

    /// <summary>
    /// 多种模式，多产品显示
    /// </summary>
    void multipleRealViewLoader()
    {
        bool use_picture_module = false;

        // Pictures are used only when the product list is empty; for example, 0 products and 3
        // pictures gives 3 displayed pictures, and two empty lists display nothing.
        if (SelectedCellManager.selected_product_data_list.Count == 0)
        {
            use_picture_module = true;
        }

        Debug.Log("MutipleRealView : SelectedCellManager.selected_product_data_list.Count: " + SelectedCellManager.selected_product_data_list.Count);


        // There is no end-of-frame wait here, because this method is not a coroutine.
        if (ARInterface.init_image_target_already == false)
        {
            GL.Clear(false, true, Color.black);
        }
        if (FurnitureController5.instance != null)
        {
            if (FurnitureIconList.instance != null)
            {
                FurnitureIconList.instance.resetFurnitureIconList();

                Debug.Log("SelectedCellManager.selected_product_data_list.Count: " + SelectedCellManager.selected_product_data_list.Count);

                if (!use_picture_module)
                {
                    for (int i = 0, _listLength = SelectedCellManager.selected_product_data_list.Count; i < _listLength; i++)
                    {
                        // Each element must be a ProductData; otherwise the as-cast yields null
                        // and reading .para throws.
                        FurnitureController5.instance.displayFurniture((SelectedCellManager.selected_product_data_list[i] as ProductData).para);

                        if (ProductInfoParse.instance != null)
                        {
                            // Click counts are added once per displayed item, and only when
                            // ProductInfoParse exists.
                            ProductInfoParse.instance.addClickNum((SelectedCellManager.selected_product_data_list[i] as ProductData).para);
                        }



                    }
                }
                else
                {
                    Debug.Log("LoadARContent, Multiple Pictures!");
                    for (int i = 0, _listLength = SelectedCellManager.selected_picture_data_list.Count; i < _listLength; i++)
                    {
                        // Each picture is wrapped in a new ProductPara through importPictureData,
                        // so it goes down the same displayFurniture path as products.
                        ProductPara _product_para = new ProductPara();
                        _product_para.importPictureData((SelectedCellManager.selected_picture_data_list[i] as PictureData).para);
                        FurnitureController5.instance.displayFurniture(_product_para);

                        if (ProductInfoParse.instance != null)
                        {
                            ProductInfoParse.instance.addClickNum(_product_para);
                        }

                    }
                }


                FurnitureIconList.instance.clearPreModels();
                ModelManager5.instance.removeModels();
            }
        }
    }

    void measureContentLoader()
    {
        if(ARInterface.instance != null)
        {
            // Enables size setting on ARInterface only when its instance exists.
            ARInterface.instance.enableSetSize(true);
        }
    }

    public void loadPictureThread(string _url, GameObject _plane, CreatMural _creatMural)
    {
       
        // The coroutine runs on this component, so it lives only while this object stays active.
        StartCoroutine(loadProductImage(_url, _plane));

    }

    /// <summary>
    /// Polls the request every spanTime seconds until it finishes or the time runs out. For
    /// example, with overTime 10 and spanTime 0.5, currentTime reaches 10 after 20 waits. The check
    /// 10 &gt; 10 fails, so one more wait follows. Then 10.5 &gt; 10 disposes the request and
    /// breaks, after about 10.5 seconds.
    /// </summary>
    public IEnumerator loadProductImage(string iconUrl, GameObject go)
    {
        Debug.Log("creatmural loadProductImage!!!99999999999999999999999999999");
        bool isDownloadError = false;
        float currentTime = 0;

        WWW www = new WWW(iconUrl);
        Debug.Log("icon url is :" + iconUrl);

        // This check runs right after the request is created; it clears the plane's texture, shows
        // the notice and marks the error so it is not shown twice.
        if (www.error != null)
        {
            ARInterface.DisplayNoticesForSeconds("加载出现错误！",1.0f);
            www.Dispose();
            go.GetComponent<MeshRenderer>().material.mainTexture = null;
            isDownloadError = true;
            Debug.Log("creatmural loadProductImage!!! www.error: " + www.error);
        }

        while (!www.isDone)
        {
            Debug.Log("currentTime is " + currentTime + ", overTime is " + StaticFunctionList.overTime + " , 9999999999999999");

            if (currentTime > StaticFunctionList.overTime)
            {
                www.Dispose();
                break;
            }

            Debug.Log("9999999999 spanTime: " + StaticFunctionList.spanTime);

            currentTime += StaticFunctionList.spanTime;
            yield return new WaitForSeconds(StaticFunctionList.spanTime);
        }

        Debug.Log("creatmural loadProductImage!!!99999 currentTime is " + currentTime);

        if (www.error != null && !isDownloadError)
        {
            ARInterface.DisplayNoticesForSeconds("加载出现错误！",1.0f);
            isDownloadError = true;
            Debug.Log("99999999999creatmural loadProductImage!!! #########  www.error:" + www.error);
        }

        Debug.Log("creatmural loadProductImage!!!99999 isDownloadError is " + isDownloadError);

        // A failure that arrives later, after the early check, shows the same notice and leaves
        // the texture unset.
        if (!isDownloadError && www.isDone)
        {
            Texture2D texture = www.texture;
            Debug.Log("9999999999creatmural loadProductImage!!! load success #########################");
            // Reading renderer.material gives this renderer its own material instance, so other
            // objects that share the material are not changed.
            go.GetComponent<MeshRenderer>().material.mainTexture = texture;
        }
        else
        {
            Debug.Log("9999999999, not set texture!!!");
        }
        yield return null;
    }
}
