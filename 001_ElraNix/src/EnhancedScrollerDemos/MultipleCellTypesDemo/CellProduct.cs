/*
 * Shows one product as a cell in a scroller list. SetData copies the product's fields into the
 * texts, the phone buttons and the stock styling, then marks the picture for loading. The picture
 * loads in a coroutine guarded by icon_load_state: OnEnable starts it and OnDisable resets an
 * unfinished load. The coroutine reads a cached JPG under the persistent data path, or hands the
 * cell to TextureLoad when there is none. The select button toggles is_select on the shared
 * ProductData and keeps SelectedCellManager's static list in step with it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using System.IO;
namespace EnhancedScrollerDemos.MultipleCellTypesDemo
{
	/// <summary>
	/// Through IPointerClickHandler, a click anywhere on the cell runs OnPointerClick, besides the
	/// two button listeners wired in Start.
	/// </summary>
	public class CellProduct : CellView,IPointerClickHandler
	{
		/// <summary>
		/// Set by SetData. loadProductImage waits until it is non-null, and the select toggle
		/// writes is_select back into it.
		/// </summary>
		public ProductData productData;
		public Text productName_text;
		public Image product_icon_image;
		public Text product_brand_text;
        public Text product_add_favorite_time_text;

        public Text store_phone_text;
        public Text store_mobile_text;
        public Text seller_text;
        public Button store_phone_btn;
		public Button store_mobile_btn;

        /// <summary>
        /// ProductStockState uses the _01 sprites for online products and the _02 sprites for
        /// offline ones; the model or no-model choice depends on the real-view flags.
        /// </summary>
        public Sprite modelhave_01;
        public Sprite modelhave_02;
        public Sprite no_model_01;
        public Sprite no_model_02;
        public Image Model_Judge;
        public GameObject outofStore_img;

        public Button product_icon_image_Btn;   //产品Icon图像按钮
        public Button seSelectBtn;              //商品被选择的按钮
        public Sprite SelectedSp;
        public Sprite NoSelectedSp;
        /// <summary>
        /// A local copy of the selection flag that setSelectState and OnButtonSelectClick keep
        /// equal to productData.is_select.
        /// </summary>
        bool isSelected = false;
        public Text favorite_num_text;			//关注商品次数

        /// <summary>
        /// NotStart lets OnEnable start a load, and Downloading stops a second load from starting.
        /// </summary>
        DownloadState icon_load_state = DownloadState.NotStart;
        /// <summary>
        /// Static, so all cells share it; every Awake assigns it, and the product id plus ".jpg" is
        /// appended to form a cache file name.
        /// </summary>
        static string path;
		void Awake ()
		{
			path = StaticFunction.GetPersistentDataPath();
		}
		void Start () {
			// Start runs once per component, so a cell that is reused and re-enabled does not pile
			// up duplicate listeners.
			seSelectBtn.onClick.AddListener(OnButtonSelectClick);
            product_icon_image_Btn.onClick.AddListener(clickIconImage);
		}

        /// <summary>
        /// A light refresh: it reapplies the selection sprite, the stock styling and the like count
        /// from the current productData without touching the name texts or the picture.
        /// </summary>
        public override void RefreshCellView(){
            setSelectState(productData.is_select);
            if(productData.para.status != null){
                    ProductStockState(productData.para.status);
             }
        if (favorite_num_text != null)       //关注商品次数
			{
				favorite_num_text.text = productData.para.likeNum.ToString();
			}
        }
        //刷新当前result List中所有的Cell
        public override void RefreshAllDataCellView(){           
            // Full refresh. It goes through SetData, so it also resets the icon state and the
            // picture reloads, at once on an enabled cell.
            SetData(productData);
        }
        /// <summary>
        /// OnEnable 用于对图片icon的默认图标
        /// </summary>
        void OnEnable ()
		{
			if (icon_load_state.Equals (DownloadState.NotStart)) {
				icon_load_state =  DownloadState.Downloading;
				// Clears the previous product's picture while the new one loads, freeing the texture
				// and sprite that an earlier load made for it.
				if (product_icon_image.sprite != null) {
					Destroy (product_icon_image.sprite.texture);
					Destroy (product_icon_image.sprite);
				}
				product_icon_image.sprite = null;
				// The coroutine waits until productData is set, so starting it before SetData is
				// harmless.
				StartCoroutine (loadProductImage ());
			}
		}
		void OnDisable ()
		{
			// Disabling stops the load coroutine, so an unfinished load starts again on the next
			// OnEnable.
			if (icon_load_state == DownloadState.Downloading) {
				icon_load_state = DownloadState.NotStart;
			}
		}
		public override void SetData (Data _data)
		{
			base.SetData (_data);
            // SetData expects a ProductData; any other Data subtype leaves productData null.
            productData = _data as ProductData;

            Debug.Log("set data for " + productData.para.product_name + " , save time : " + productData.para.add_favorite_time.ToShortDateString() + " == " + productData.para.add_favorite_time.ToString() );
            setSelectState (productData.is_select);
             Debug.Log("selected state is1111111111111 " + productData.is_select.ToString());
            productName_text.text = productData.para.product_name;
            product_id = productData.para.product_id;	
            product_brand_text.text = productData.para.seller;
			product_add_favorite_time_text.text = productData.para.add_favorite_time.ToShortDateString ();
            // CallPhoneFunction returns the text to display and also receives the matching button.
            store_phone_text.text = CallPhoneFunction.instance.getPhone(productData.para.store_phone, store_phone_btn);
            store_mobile_text.text = CallPhoneFunction.instance.getMobilePhone(productData.para.store_mobile,store_mobile_btn,true);
            seller_text.text = productData.para.storeAddress;
            // Marks the picture for reloading. OnEnable starts the load, so an enabled cell calls it
            // here, unless a load started by OnEnable is still waiting for this data.
            if (icon_load_state != DownloadState.Downloading)
            {
                icon_load_state = DownloadState.NotStart;
                if (isActiveAndEnabled) OnEnable ();
            }
           
            if (productData.para.status != null)
            {
                ProductStockState(productData.para.status);
            }
            if (favorite_num_text != null)       //关注商品次数
            {
                favorite_num_text.text = productData.para.likeNum.ToString();
            }
        }

        void clickIconImage()
        {

            // The same branching as OnPointerClick: offline shows a notice through MainUI, online
            // opens the product search details panel, and any other status does nothing.
            if (productData.para.status == "offline")
            {
                string NewsText = "该商品已下架 !";
                StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news,
                               MainUI.instance.Wrong_code_newsText, NewsText, 1));

            }
            else if (productData.para.status == "online")
            {
                // The stored entry is checked before use. ShowDetailUI runs first, then Init
                // receives the product parameters and the sprite the cell currently shows.
                if (ProductDetails.productDetailsDict[ProductDetails.ProductDetailsType.productSearch])
                {
                    ProductDetails.productDetailsDict[ProductDetails.ProductDetailsType.productSearch].ShowDetailUI();
                    ProductDetails.productDetailsDict[ProductDetails.ProductDetailsType.productSearch].Init(productData.para, product_icon_image.sprite);
                }
            }

        }
        /// <summary>
		/// 判断产品是否已下架
		/// </summary>
        
		public void ProductStockState (string storeStatus)
		{
         
			Debug.Log ("storestatus:" + storeStatus);

            // Offline greys the phone, mobile and date texts to RGB 160,160,160 and shows the
            // out-of-stock image. Online hides that image, turns the contact texts blue
            // (64,162,217) and the date orange (255,138,0). Any other non-null string changes
            // nothing.
            if (storeStatus.Equals("offline"))
            {
                Debug.Log("storestatus11111:" + storeStatus);
                outofStore_img.SetActive(true);
				store_phone_text.color = new Color (160 / 255f, 160 / 255f, 160 / 255f);
				store_mobile_text.color = new Color (160 / 255f, 160 / 255f, 160 / 255f);
				product_add_favorite_time_text.color = new Color (160 / 255f, 160 / 255f, 160 / 255f);
               

                // The model badge needs both isRealViewReady and hasRealView; if either is false,
                // the no-model sprite is shown.
                if (productData.para.isRealViewReady && productData.para.hasRealView)
                {
                    Model_Judge.sprite = modelhave_02;
                }
                else
                {
                    Model_Judge.sprite = no_model_02;
                   
                }
            }
            else if (storeStatus.Equals("online"))
            {
                Debug.Log("storestatus22222:" + storeStatus);
                outofStore_img.SetActive(false);
				store_phone_text.color = new Color (64 / 255f, 162 / 255f, 217 / 255f);
				store_mobile_text.color = new Color (64 / 255f, 162 / 255f, 217 / 255f);
				product_add_favorite_time_text.color = new Color (255 / 255f, 138 / 255f, 0 / 255f);

                if (productData.para.isRealViewReady && productData.para.hasRealView)
                {
                    Model_Judge.sprite = modelhave_01;
                }
                else
                {
                    Model_Judge.sprite = no_model_01;
                  
                }
            }
            else if (storeStatus == null)
            {
                Debug.Log("storestatus3333:" + storeStatus);
            }
        }
        //刷新该Cell 被选中状态时，icon图片的状态
        public void setSelectState(bool _is_select)
        {
            // Only the local flag and the button sprite change here; unlike OnButtonSelectClick,
            // SelectedCellManager's list is left as it is.
            isSelected = _is_select;
            if (_is_select)
            {
                seSelectBtn.GetComponent<Image>().sprite = SelectedSp;
            }
            else
            {
            seSelectBtn.GetComponent<Image>().sprite = NoSelectedSp;

            }
        }

		/// <summary>
		/// Reads productData, so it needs SetData to have run first.
		/// </summary>
		public ProductPara getProductPara ()
		{
			return productData.para;
		}

		/// <summary>
		/// 选择按钮的点击事件
		/// </summary>
		void OnButtonSelectClick ()
		{
			// Writing the flag back to the shared ProductData lets a recycled cell that later
			// shows this data restore the state through setSelectState.
			isSelected = !isSelected;
            productData.is_select = isSelected;
			if (isSelected) {
				Debug.Log ("选中");
				seSelectBtn.GetComponent<Image> ().sprite = SelectedSp;
				// The static list is created lazily on the first selection.
				if (SelectedCellManager.selected_product_data_list == null) {
					SelectedCellManager.selected_product_data_list = new List<Data> ();
				}

                // The Contains check keeps one entry per ProductData even if the same data is
                // selected again from a reused cell.
                if (!SelectedCellManager.selected_product_data_list.Contains(productData))
                {
                    SelectedCellManager.selected_product_data_list.Add(productData);
                }
                else {
                    Debug.Log("productData :" + productData.para.product_name + " , is already selected!");
                }

				
			} else {
				if (SelectedCellManager.selected_product_data_list == null) {
					// Returns at once, leaving the button sprite and the selected count untouched.
					return;
				}
				SelectedCellManager.selected_product_data_list.Remove (productData);
				Debug.Log ("不选择");
				seSelectBtn.GetComponent<Image> ().sprite = NoSelectedSp;
			}
            // Runs after every add or remove so the manager's selected count follows the list.
            SelectedCellManager.resetSelectedProductDataNumber();
		}
		public void OnPointerClick (PointerEventData eventData)
		{
			if (productData.para.status == "offline")
			{
				string NewsText = "该商品已下架 !";
				StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news,
																  MainUI.instance.Wrong_code_newsText, NewsText ,1));
			}
			else if (productData.para.status == "online")
			{
                if ( ProductDetails.productDetailsDict[ProductDetails.ProductDetailsType.productSearch])
                {
                    ProductDetails.productDetailsDict[ProductDetails.ProductDetailsType.productSearch].ShowDetailUI();
                    ProductDetails.productDetailsDict[ProductDetails.ProductDetailsType.productSearch].Init(productData.para, product_icon_image.sprite);
                }
			}
		}

		public IEnumerator loadProductImage ()
		{
			// Polls once per frame until SetData supplies data, then waits one more frame before
			// reading the id.
			while (productData == null) {
				yield return new WaitForEndOfFrame ();
			}
				yield return new WaitForEndOfFrame ();
				// A null product_id ends the coroutine with the state still Downloading; OnDisable
				// later sets it back to NotStart.
				if (productData.para.product_id != null) {
					string file_path = path + productData.para.product_id + ".jpg";
					if (File.Exists (file_path)) {
						string WWW_path = "file:///" + path + productData.para.product_id + ".jpg";
					WWW localFile = new WWW (WWW_path);
						// Yielding the WWW object suspends the coroutine until the local read
						// finishes.
						yield  return localFile;
						if (localFile.error != null) {
							icon_load_state = DownloadState.DownloadError;
							Debug.Log (localFile.error);
						}
						Texture2D texture =localFile.texture;
						product_icon_image.type = Image.Type.Simple;
						// The pivot (0,0) is the sprite's lower-left corner. The texture and
						// sprite made here are the ones OnEnable destroys before the next load.
						product_icon_image.sprite = Sprite.Create(texture, new Rect(0,0,texture.width,texture.height),new Vector2(0, 0));
						localFile.Dispose();
						icon_load_state = DownloadState.Downloaded;
					} else {
						if (TextureLoad.instance != null) {						
							// Without a cached file, the cell is handed to TextureLoad and the
							// state is set to Downloaded at once, so OnEnable does not start
							// another load.
							TextureLoad.instance.DownloadImages (this);
							icon_load_state = DownloadState.Downloaded;
						}
					}
					yield return new WaitForEndOfFrame ();
				}
		}
	}
}
