/*
 * Keeps a static selection of products and pictures and drives a small counter panel that shows
 * how many items are picked. Awake binds the singleton, recreates both static lists, wires the
 * view and favorite buttons, and subscribes handlers to SelectedCellNumberChanged so each count
 * change refreshes the label and shows or hides the panel through its DOTweenAnimation. Static
 * helpers raise the add and count events, reset a list by clearing is_select flags, and copy each
 * selected para into favorites. viewProductModel checks the selection (not empty, not mixed, at
 * most five, none out of stock or offline) before switching AR content to MultipleRealView.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using cn.sharesdk.unity3d;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo{
    public class SelectedCellManager : MonoBehaviour
    {
        /// <summary>
        /// Static handle to the manager that woke most recently; each Awake overwrites it.
        /// </summary>
        public static SelectedCellManager instance;

        /// <summary>
        /// Static, so it outlives any single manager; Awake replaces it with a fresh empty list,
        /// dropping whatever the earlier list held.
        /// </summary>
        public static List<Data> selected_product_data_list;
        public static ProductPara singleViewPara;
        public Text selectNum;
        public Button seeBtn;
        public Button addFavoriteBtn;
            
        /// <summary>
        /// Taken from the same GameObject in Awake; ShowComboBox plays it forward and HideComboBox
        /// plays it backward.
        /// </summary>
        DOTweenAnimation mDOTweenAnimation;
        /// <summary>
        /// When true, the next ShowComboBox call plays the tween forward.
        /// </summary>
        private bool isShow = true;

        /// <summary>
        /// Raised only through resetSelectedProductDataNumber; the handlers added in Awake answer
        /// it.
        /// </summary>
        public static event Action SelectedCellNumberChanged;

        /// <summary>
        /// Raised by OnDataAdded with an index and an item; no handler is attached to it in this
        /// class.
        /// </summary>
        public static event Action<int,Data> onDataAdded;

        /// <summary>
        /// This manager's handlers on SelectedCellNumberChanged, taken off again in OnDestroy.
        /// </summary>
        Action numberChangedHandlers;

        void Awake(){
            instance = this;
            mDOTweenAnimation = GetComponent<DOTweenAnimation>();
            Debug.Log("Awake in SelectedCellManager: Refresh selected_product_data_list!!!");
            // Both lists are recreated here, so each manager starts with an empty selection and
            // every Count read in the handlers has a list to read.
            selected_product_data_list = new List<Data>();
            selected_picture_data_list = new List<Data>();

            // The favorite button goes to the static addProductPara and the view button to
            // viewProductModel; both read the static lists.
            addFavoriteBtn.onClick.AddListener(delegate {
                addProductPara();
            });

            seeBtn.onClick.AddListener(delegate {
                viewProductModel();
            });

            // Subscribed inside Awake and removed in OnDestroy, so a destroyed manager's handlers
            // do not stay on this static event.
            numberChangedHandlers += ()=>{
                //选中商品数量改变时，需要做的工作:
                //1.选中的产品变化，在ComboBox上做出改变;
                Debug.Log("selected_product_data_list=="+selected_product_data_list.Count);
                selectNum.text = selected_product_data_list.Count.ToString();
                // The label shows the sum of both lists, e.g. 2 products and 1 picture give "3".
                selectNum.text = (selected_product_data_list.Count + selected_picture_data_list.Count).ToString();
                // With anything selected the panel is shown, except while MainUI's Forder_UI is
                // active, when only a log line is written.
                if(selected_product_data_list.Count> 0 || selected_picture_data_list.Count>0){
                    
                    if(MainUI.instance.Forder_UI.activeSelf){
                         Debug.Log("forderUI ......");
                    }else{
                        Debug.Log("ShowComboBox()");
                        ShowComboBox();
                    }
                }else{
                    // With no picks left, HideComboBox runs. It also clears both lists and writes
                    // "0".
                    HideComboBox();
                }
            };

            // A second handler with the same steps; with both attached, one event with items
            // selected calls ShowComboBox twice, where the first call plays the tween forward and
            // sets isShow false and the second only sets it back to true.
            numberChangedHandlers += ()=>{
                //选中商品数量改变时，需要做的工作:
                //1.选中的产品变化，在ComboBox上做出改变;
                Debug.Log("selected_product_data_list=="+selected_product_data_list.Count);
                selectNum.text = (selected_product_data_list.Count+selected_picture_data_list.Count) + "";
                if(selected_product_data_list.Count> 0 || selected_picture_data_list.Count>0){
                    if(MainUI.instance.Forder_UI.activeSelf){
                         Debug.Log("forderUI ......");
                    }else{
                        Debug.Log("ShowComboBox()");
                        ShowComboBox();
                    }
                }else{
                    HideComboBox();
                }
            };
            SelectedCellNumberChanged += numberChangedHandlers;

        }

        void OnDestroy(){
            SelectedCellNumberChanged -= numberChangedHandlers;
        }

        /// <summary>
        /// Raises onDataAdded only when a listener is attached, since invoking a null event would
        /// throw.
        /// </summary>
        public static void OnDataAdded(int _index,Data _data)
        {
            if(onDataAdded!=null){
                onDataAdded(_index,_data);
            }
        }

        //重置已选商品数量
        public static void resetSelectedProductDataNumber()
        {
            // Only raises SelectedCellNumberChanged; the handlers then recompute the label and
            // panel from both lists' current counts.
            if(SelectedCellNumberChanged!=null){
                SelectedCellNumberChanged();
            }
        }

        /// <summary>
        /// Sets is_select false on each ProductData in the product list, logs other types, clears
        /// the list and raises the count event; the picture list is left as is, so with 1 picture
        /// still selected the label reads "1" and the panel is not hidden.
        /// </summary>
        public static void resetSelectedProductData(){
             Debug.Log("resetSelectedProductData!!!");
             if (selected_product_data_list != null){
                for (int i = 0; i < selected_product_data_list.Count; i++){
                    if (selected_product_data_list[i].dataType == Data.DataType.ProductData){
                        Debug.Log("Product Name: " + (selected_product_data_list[i] as ProductData).is_select);
                        (selected_product_data_list[i] as ProductData).is_select = false;
                    }
                    else{
                        Debug.Log("selected data type is " + selected_product_data_list[i].dataType.ToString());
                    }
                }
                selected_product_data_list.Clear();//最终是 - 清空 data
                resetSelectedProductDataNumber();
            }
        }

        //壁画
        public static event Action SelectedcellPictureNnmChanged;
        public static event Action< int,Data> onDataAddedPic;
        /// <summary>
        /// Recreated in Awake next to the product list; its count is added to the product count on
        /// the label.
        /// </summary>
        public static List<Data> selected_picture_data_list;
        public static void OnDataAddedPic(int _index,Data _data)
        {
            if(onDataAddedPic!=null){
                onDataAddedPic(_index,_data);
            }
        }

        public static void resetSelectedPictureDataNumber()
        {
            // No handler is attached to this event in this class, so picture changes reach the
            // label only through the product-count event.
            if (SelectedcellPictureNnmChanged != null){
                SelectedcellPictureNnmChanged();
            }
        }

         /// <summary>
         /// Sets is_select false on each PictureData, clears the list, then raises both count
         /// events; the product event is the one whose handlers update the label and panel.
         /// </summary>
         public static void resetSelectedPictureData(){
             Debug.Log("SelectedCellManager resetSelectedPictureData!!!");
             if (selected_picture_data_list != null){
                for (int i = 0; i < selected_picture_data_list.Count; i++) {
                    if (selected_picture_data_list[i] is PictureData){
                        (selected_picture_data_list[i] as PictureData).is_select = false;
                    }
                }
                selected_picture_data_list.Clear();
                resetSelectedPictureDataNumber();
                resetSelectedProductDataNumber();            
            }
        }

        //将已选商家的ProductBasePara 传至 瞄一瞄界面使用
        public void viewProductModel(){
            // Both lists are null only before any manager has woken.
            if(selected_product_data_list==null && selected_picture_data_list == null)
            {
                string str = "请选择需要查看的商品！";
                StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, str, 1.0f));
                return;
            }else if(selected_product_data_list.Count==0 && selected_picture_data_list.Count==0)
            {
                string str = "请选择需要查看的商品！";
                StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, str, 1.0f));
                return;
            }else if(selected_product_data_list.Count!=0)
            {
                viewProducts();
            }else if(selected_picture_data_list.Count!=0)
            {
                viewPictures();
            }
        }

        /// <summary>
        /// Checks in order that no pictures are selected, that at most five products are, and that
        /// none is out of stock or has status "offline"; the first failing check shows a message
        /// through MainUI.SetObjFalse and returns.
        /// </summary>
        private void viewProducts()
        {
            if(selected_picture_data_list!=null && selected_picture_data_list.Count!=0)
            {
                string str = "请不要同时选择家具和壁画！";
                StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, str, 1.0f));
                return;
            }

            // Five items pass, six show the warning.
            if(selected_product_data_list.Count>5)
             {
                    string str = "请不要一次选择超过5件!";
                    StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, str, 1.0f));
                    return;
             }

             int count = selected_product_data_list.Count;
             if(count==0) return;

             for(int i=0; i<count; i++)
             {
                  // One out-of-stock or offline item blocks the whole selection.
                  if((selected_product_data_list[i] as ProductData).para.isOutOfStock || (selected_product_data_list[i] as ProductData).para.status.Equals("offline")){
                        Debug.Log("### here!");
                        string str = "下架商品不能瞄一瞄!";
                        StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, str, 1.0f));
                        return;
                    }
             }
             // Without an ARUI instance the method ends here with no message shown.
             if(ARUI.instance!=null)
             {
                    ARContent.currentARContentEnum = ARContentEnum.MultipleRealView;
                    Debug.Log("loadARContent : SelectedCellManager.selected_product_data_list.Count: " + SelectedCellManager.selected_product_data_list.Count);
                    ARUI.instance.gotoAR(true);
              }
        }

        /// <summary>
        /// Same checks and same five-item limit as viewProducts, applied to the picture list with
        /// the roles of the two lists swapped.
        /// </summary>
        private void viewPictures()
        {
            Debug.Log("SelectedCellManager view Picture!!");
            if(selected_product_data_list!=null && selected_product_data_list.Count!=0)
            {
                string str = "请不要同时选择家具和壁画！";
                StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, str, 1.0f));
                return;
            }

            if(selected_picture_data_list.Count>5)
             {
                    string str = "请不要一次选择超过5件!";
                    StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, str, 1.0f));
                    return;
             }

             int count = selected_picture_data_list.Count;
             if(count==0) return;

             for(int i=0; i<count; i++)
             {
                  if((selected_picture_data_list[i] as PictureData).para.isOutOfStock || (selected_picture_data_list[i] as PictureData).para.status.Equals("offline")){
                        Debug.Log("### here!");
                        string str = "下架壁画不能瞄一瞄!";
                        StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, str, 1.0f));
                        return;
                    }
             }
             if(ARUI.instance!=null)
             {
                    ARContent.currentARContentEnum = ARContentEnum.MultipleRealView;
                    ARUI.instance.gotoAR(true);
              }
        }

        //增加至收藏夹
        public static void addProductPara()
        {
            // Passes the para of every item in both lists to StaticFunctionList.addProductPara;
            // each element is tested for ProductData and otherwise cast to PictureData, so either
            // type is accepted in either list. The selection is neither cleared nor announced
            // afterwards, and an item listed twice is passed twice.
            Debug.Log("addProductPara!");
            if(selected_product_data_list.Count == 0 && selected_picture_data_list.Count == 0)
            {
                return;
            }
            int count = selected_product_data_list.Count;
            if(count!=0){
                for(int i=0;i<count;i++)
                {
                    if(selected_product_data_list[i] is ProductData){
                        Debug.Log("selected_product_data_list[i]==>"+selected_product_data_list[i].ToString());
                        ProductData productData = selected_product_data_list[i] as ProductData;
                        StaticFunctionList.addProductPara(productData.para);
                    }else{
                        PictureData pictureData = selected_product_data_list[i] as PictureData;
                        StaticFunctionList.addProductPara(pictureData.para);
                    }
                    
                }
            }
           
            count = selected_picture_data_list.Count;
            if(count!=0){
                for(int i=0;i<count;i++)
                {
                    if(selected_picture_data_list[i] is ProductData){
                        Debug.Log("selected_picture_data_list[i]==>"+selected_picture_data_list[i].ToString());
                        ProductData productData = selected_picture_data_list[i] as ProductData;
                        StaticFunctionList.addProductPara(productData.para);
                    }else{
                        PictureData pictureData = selected_picture_data_list[i] as PictureData;
                        StaticFunctionList.addProductPara(pictureData.para);
                    }
                    
                }
            }
        }

        

        /// <summary>
        /// Plays forward only while isShow is true, then flips it: from true a call plays and
        /// leaves false, from false a call only sets true again.
        /// </summary>
        public void ShowComboBox(){
            if(isShow)
            mDOTweenAnimation.DOPlayForward();
            isShow = !isShow;
        }
        /// <summary>
        /// Resets isShow so the next ShowComboBox plays forward; the lists are cleared without
        /// resetting any item's is_select and without raising a count event.
        /// </summary>
        public void HideComboBox(){
            mDOTweenAnimation.DOPlayBackwards();
            isShow = true;
            selected_product_data_list.Clear();
            selected_picture_data_list.Clear();
            selectNum.text = "0";
        }

    }
}
