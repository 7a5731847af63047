/*
 * Drives a favorites list in an EnhancedScroller that switches between saved products and saved
 * pictures, each read from the local database by a coroutine and cached in its own list. As the
 * scroller's delegate, it answers counts, sizes and cell views from _data, which points at
 * whichever cache is shown. Flags for each list record whether it is loaded, loading or wanted on
 * screen, so a load that ends after a tab switch does not replace the shown list. Select-all,
 * single selection and deletion work through SelectedCellManager's static lists and events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using DG.Tweening;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo
{
	/// <summary>
	/// This is an example of a scroller with multiple cell types.
	/// </summary>
	public class MultipleCellTypesDemo : MonoBehaviour, IEnhancedScrollerDelegate
	{

		static public MultipleCellTypesDemo Instance;
		/// <summary>
		/// The list the scroller shows; it starts empty in Start and is then pointed at the product
		/// or picture cache by a load or a tab switch.
		/// </summary>
		private SmallList<Data> _data;

        // 缓存产品数据
        public SmallList<Data> product_data_by_time;
        public SmallList<Data> picture_data_by_time;

        public EnhancedScroller scroller;

        public EnhancedScrollerCellView pictureCellViewPrefab;

        public EnhancedScrollerCellView productCellViewPrefab;


		public string resourcePath;

		public Image product_display_status;
		public Text product_text_display_status;

		public Image picture_display_status;
		public Text picture_text_display_status;

		public Button delete_btn;

		public GameObject ensureDeleteUi;
		public Button oKBtn;
		public Button cancleBtn;

		public Sprite SelectedAllProductSprite;
		public Sprite NoSelectedAllProductSprite;
		public Button select_all_btn;

		/// <summary>
		/// For each list: load_ marks a finished load, loading_ a load coroutine in progress, and
		/// display_when_finish_ whether that coroutine should show its list when it ends.
		/// </summary>
		private bool load_data_byproduct = false;
		private bool display_when_finish_load_data_byproduct = false;
		private bool loading_data_byproduct = false;

		private bool load_data_bypicture = false;
		private bool display_when_finish_load_data_bypicture = false;
		private bool loading_data_bypicture = false;

		/// <summary>
		/// Null means no list is current; each display method returns early when its own list is
		/// already current.
		/// </summary>
		public FavoriteUIDisplayEnum currentDisplayEnum = FavoriteUIDisplayEnum.Null;

		/// <summary>
		/// Only cleared here; when true, the next OnEnable reloads products if no list is current,
		/// then clears it.
		/// </summary>
		public bool _need_reload_all_data = false;
		/// <summary>
		/// Flipped by selectedAll and turned off by onSelectedSingle or cancelSelectedAllState.
		/// </summary>
		private bool is_select_all = false;


		void Start()
		{
            Instance = this;
			_data = new SmallList<Data>();

			scroller.Delegate = this;

			displayProductDataByTime ();

			select_all_btn.onClick.AddListener (selectedAll);
			delete_btn.onClick.AddListener (activeEnsureDeleteInterface);
			cancleBtn.onClick.AddListener (disActiveEnsureDeleteInterface);
			// OK both hides the confirmation panel and deletes the selection, in the order these
			// listeners are added.
			oKBtn.onClick.AddListener (disActiveEnsureDeleteInterface);
			oKBtn.onClick.AddListener (removeSelectedProductDatas);
		}


		public void OnEnable()
		{
			Debug.Log ("Inside celltypedemos onenable!");
			scroller.RefreshActiveCellViews ();
			if (_need_reload_all_data) {
				if (currentDisplayEnum == FavoriteUIDisplayEnum.Null) {
					displayProductDataByTime ();
					DisplayStatus ("product");
				} else {
					Debug.Log ("currentDisplayEnum is " + currentDisplayEnum.ToString ());
				}
				_need_reload_all_data = false;
			}
			// The delete confirmation panel is hidden on every enable.
			disActiveEnsureDeleteInterface ();

		}


		/// <summary>
		/// Makes both caches reload from the database on the next display call: the current list
		/// goes to Null, every flag is cleared and both caches are emptied. Does nothing while no
		/// list is current.
		/// </summary>
		public void refreshData()
		{
			if (currentDisplayEnum == FavoriteUIDisplayEnum.ByProduct) {
				currentDisplayEnum = FavoriteUIDisplayEnum.Null;
				load_data_byproduct = false;
				display_when_finish_load_data_byproduct = false;
				loading_data_byproduct = false;

				load_data_bypicture = false;
				display_when_finish_load_data_bypicture = false;
				loading_data_bypicture = false;

				if (product_data_by_time != null) 
				{
					product_data_by_time.Clear ();
				}

				if (picture_data_by_time != null) 
				{
					picture_data_by_time.Clear ();
				}

			} else if (currentDisplayEnum == FavoriteUIDisplayEnum.ByPicture) {
				currentDisplayEnum = FavoriteUIDisplayEnum.Null;
				load_data_byproduct = false;
				display_when_finish_load_data_byproduct = false;
				loading_data_byproduct = false;

				load_data_bypicture = false;
				display_when_finish_load_data_bypicture = false;
				loading_data_bypicture = false;

				if (product_data_by_time != null) 
				{
					product_data_by_time.Clear ();
				}

				if (picture_data_by_time != null) 
				{
					picture_data_by_time.Clear ();
				}

			}
		}


		/// <summary>
		/// Colours the chosen tab's label RGB (0x54, 0x45, 0xB3) and the other (0x63, 0x63, 0x63);
		/// any string but "product" highlights the picture tab.
		/// </summary>
		public void DisplayStatus(string str)
		{
			if (str.Equals ("product")) {
				product_text_display_status.color = new Color (0x54 / 255.0f, 0x45 / 255.0f, 0xb3 / 255.0f);
				picture_text_display_status.color = new Color (0x63 / 255.0f, 0x63 / 255.0f, 0x63 / 255.0f);
			} else {
				product_text_display_status.color = new Color (0x63 / 255.0f, 0x63 / 255.0f, 0x63 / 255.0f);
				picture_text_display_status.color = new Color (0x54 / 255.0f, 0x45 / 255.0f, 0xb3 / 255.0f);
			}
		}

        
        /// <summary>
        /// Switches to the product tab and resets the product selection. With the load flag unset,
        /// it starts the load coroutine with products marked for display; otherwise it shows the
        /// cache at once, or only marks it when the loading flag is also set. Setting the picture
        /// display flag false stops a picture load that ends later from replacing products.
        /// </summary>
        public void displayProductDataByTime()
		{
			if (currentDisplayEnum == FavoriteUIDisplayEnum.ByProduct) {
				return;
			}
            DisplayStatus("product");
			SelectedCellManager.resetSelectedProductData ();
            currentDisplayEnum = FavoriteUIDisplayEnum.ByProduct;

			if (load_data_byproduct) {
				if (loading_data_byproduct) {
					display_when_finish_load_data_byproduct = true;
					display_when_finish_load_data_bypicture = false;
				} else {
					_data = product_data_by_time;
					scroller.ReloadData ();
				}
			} else {
				display_when_finish_load_data_byproduct = true;
				display_when_finish_load_data_bypicture = false;
				StartCoroutine (loadProductDataThreadByTime ());
			}
        }
        /// <summary>
        /// Mirror of displayProductDataByTime, using the picture cache, flags and selection reset.
        /// </summary>
        public void displayPictureDataByTime()
        {
			if (currentDisplayEnum == FavoriteUIDisplayEnum.ByPicture) {
				return;
			}
            DisplayStatus("picture");
			SelectedCellManager.resetSelectedPictureData ();
            currentDisplayEnum = FavoriteUIDisplayEnum.ByPicture;

			if (load_data_bypicture) {
				if (loading_data_bypicture) {
					display_when_finish_load_data_byproduct = false;
					display_when_finish_load_data_bypicture = true;
				} else {
					_data = picture_data_by_time;
					scroller.ReloadData ();
				}
			} else {
				display_when_finish_load_data_byproduct = false;
				display_when_finish_load_data_bypicture = true;
				StartCoroutine (loadPictureDataThreadByTime ());
			}
        }


        /// <summary>
        /// Reads the saved products from the local database, newest first, into the cache; shows
        /// them if products are still wanted when the load ends.
        /// </summary>
        private IEnumerator loadProductDataThreadByTime()
        {     
			loading_data_byproduct = true;
			// StartCoroutine runs only up to this yield at once, so the database read happens on
			// the next frame rather than inside the caller.
			yield return null;
			// A fresh list replaces the old cache, so reloading never appends to earlier items.
			product_data_by_time = new SmallList<Data> ();
			foreach (ProductPara para in ElraNix.Data.DBManager.instance.getProductParaList ()) {
				product_data_by_time.Add (new ProductData (para));
			}
			load_data_byproduct = true;
			loading_data_byproduct = false;
			if (display_when_finish_load_data_byproduct) {
				_data = product_data_by_time;
				scroller.ReloadData ();
			}
        }

        private IEnumerator loadPictureDataThreadByTime()
        {
			loading_data_bypicture = true;
			yield return null;
			picture_data_by_time = new SmallList<Data> ();
			foreach (PicturePara para in ElraNix.Data.DBManager.instance.getPictureParaList ()) {
				picture_data_by_time.Add (new PictureData (para));
			}
			load_data_bypicture = true;
			loading_data_bypicture = false;
			if (display_when_finish_load_data_bypicture) {
				_data = picture_data_by_time;
				scroller.ReloadData ();
			}

        }

        public int GetNumberOfCells(EnhancedScroller scroller)
		{
            return _data.Count;
		}

		/// <summary>
		/// All three branches return 260, so every cell has the same size whatever its data type.
		/// </summary>
		public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
		{
			if (_data[dataIndex] is ProductData) {
				return 260f;
			}
			if (_data[dataIndex] is PictureData) {
				return 260f;
			}

			return 260f;
		}

		/// <summary>
		/// Items that are PictureData get the picture prefab; any other item is taken as
		/// ProductData and gets the product prefab. The view is renamed "[Picture] name" or
		/// "[Product] name" before SetData fills it.
		/// </summary>
		public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
		{
			CellView cellView;

			if (_data[dataIndex] is PictureData) {
				cellView = scroller.GetCellView(pictureCellViewPrefab) as CellPicture;
				cellView.name = "[Picture] " + (_data [dataIndex] as PictureData).para.pictureName;
			} else {
				cellView = scroller.GetCellView(productCellViewPrefab) as CellProduct;
                cellView.name = "[Product] " + (_data[dataIndex] as ProductData).para.product_name;
            }
			cellView.SetData(_data[dataIndex]);

			return cellView;
		}


		/// <summary>
		/// Passes the state before flipping it: with select-all off, setAllSelectedOrNot(false)
		/// selects every item; with it on, setAllSelectedOrNot(true) clears the selection. The flag
		/// then flips and the button sprite follows.
		/// </summary>
		public void selectedAll()
		{
			setAllSelectedOrNot (is_select_all);
			is_select_all = !is_select_all;
			setSelectAllState ();
		}


		/// <summary>
		/// Subscribed to the current tab's SelectedCellManager event by setSelectAllState; when
		/// raised, it turns select-all off and unsubscribes itself.
		/// </summary>
		public void onSelectedSingle()
		{
			is_select_all = false;
			setSelectAllState ();
			if (currentDisplayEnum == FavoriteUIDisplayEnum.ByProduct) {
				SelectedCellManager.SelectedCellNumberChanged -= onSelectedSingle;
			} else if (currentDisplayEnum == FavoriteUIDisplayEnum.ByPicture) {
				SelectedCellManager.SelectedcellPictureNnmChanged -= onSelectedSingle;
			}
		}


		/// <summary>
		/// Shows the matching sprite and, only when select-all is on, subscribes onSelectedSingle
		/// to the current tab's count event.
		/// </summary>
		public void setSelectAllState()
		{
			if (is_select_all) {

				select_all_btn.GetComponent<Image> ().sprite = SelectedAllProductSprite;

				if (currentDisplayEnum == FavoriteUIDisplayEnum.ByProduct) {
					SelectedCellManager.SelectedCellNumberChanged += onSelectedSingle;
				} else if (currentDisplayEnum == FavoriteUIDisplayEnum.ByPicture) {
					SelectedCellManager.SelectedcellPictureNnmChanged += onSelectedSingle;
				}

			} else {
				select_all_btn.GetComponent<Image> ().sprite = NoSelectedAllProductSprite;
			}

		}


		/// <summary>
		/// Turns select-all off and resets the sprite, leaving the selected items and event
		/// subscriptions as they are.
		/// </summary>
		public void cancelSelectedAllState()
		{
			if (is_select_all) {
				is_select_all = false;
				select_all_btn.GetComponent<Image> ().sprite = NoSelectedAllProductSprite;
			}
		}


		/// <summary>
		/// The argument is the current select-all state, not the target: false marks every item of
		/// the current tab selected and lists it once in the manager's list, and true unselects and
		/// empties that list. Nothing happens with no current tab or an empty _data.
		/// </summary>
		public void setAllSelectedOrNot(bool _selected_all) {
			if (currentDisplayEnum == FavoriteUIDisplayEnum.ByProduct) {
				int _length = _data.Count;
				if (_length == 0) {
					return;
				}

				if (!_selected_all) {
					if (SelectedCellManager.selected_product_data_list == null) {
						SelectedCellManager.selected_product_data_list = new List<Data> ();
					}
					for (int i = 0; i < _length; i++) {
						if (_data [i].dataType == Data.DataType.ProductData) {
							(_data [i] as ProductData).is_select = true;
							if (!SelectedCellManager.selected_product_data_list.Contains (_data [i])) {
								SelectedCellManager.selected_product_data_list.Add (_data [i]);
							}
						}
					}
					SelectedCellManager.resetSelectedProductDataNumber ();
					scroller.RefreshActiveCellViews ();
				} else {
					SelectedCellManager.SelectedCellNumberChanged -= onSelectedSingle;
					if (SelectedCellManager.selected_product_data_list != null) {
						if (SelectedCellManager.selected_product_data_list.Count != 0) {
							int _i_length = SelectedCellManager.selected_product_data_list.Count;
							// Always reads and removes index 0, using the count taken before the
							// loop, so three listed items take three passes and leave the list
							// empty.
							for (int j = 0; j < _i_length; j++) {
								if (SelectedCellManager.selected_product_data_list [0].dataType == Data.DataType.ProductData) {
									(SelectedCellManager.selected_product_data_list [0] as ProductData).is_select = false;
								}
								SelectedCellManager.selected_product_data_list.RemoveAt (0);
							}
							SelectedCellManager.resetSelectedProductDataNumber ();
							scroller.RefreshActiveCellViews ();
						}
					}
				}
			} else if (currentDisplayEnum == FavoriteUIDisplayEnum.ByPicture) {
				// Same as the product branch, over PictureData items and the picture selection
				// list.
				int _length = _data.Count;
				if (_length == 0) {
					return;
				}

				if (!_selected_all) {
					if (SelectedCellManager.selected_picture_data_list == null) {
						SelectedCellManager.selected_picture_data_list = new List<Data> ();
					}
					for (int i = 0; i < _length; i++) {
						if (_data [i].dataType == Data.DataType.PictureData) {
							(_data [i] as PictureData).is_select = true;
							if (!SelectedCellManager.selected_picture_data_list.Contains (_data [i])) {
								SelectedCellManager.selected_picture_data_list.Add (_data [i]);
							}
						}
					}
					SelectedCellManager.resetSelectedPictureDataNumber ();
					scroller.RefreshActiveCellViews ();
				} else {
					SelectedCellManager.SelectedcellPictureNnmChanged -= onSelectedSingle;
					if (SelectedCellManager.selected_picture_data_list != null) {
						if (SelectedCellManager.selected_picture_data_list.Count != 0) {
							int _i_length = SelectedCellManager.selected_picture_data_list.Count;
							for (int j = 0; j < _i_length; j++) {
								if (SelectedCellManager.selected_picture_data_list [0].dataType == Data.DataType.PictureData) {
									(SelectedCellManager.selected_picture_data_list [0] as PictureData).is_select = false;
								}
								SelectedCellManager.selected_picture_data_list.RemoveAt (0);
							}
							SelectedCellManager.resetSelectedPictureDataNumber ();
							scroller.RefreshActiveCellViews ();
						}
					}
				}
			}
		}


		/// <summary>
		/// Deletes each selected item of the current tab from the database, when DBManager exists,
		/// and from _data. It then empties the selection and has the scroller refresh visible
		/// cells, passing the counter reset as a callback.
		/// </summary>
		public void removeSelectedProductDatas() {
			Debug.Log ("删除产品信息！！！");
			if (currentDisplayEnum == FavoriteUIDisplayEnum.ByProduct) {
				if (SelectedCellManager.selected_product_data_list != null) {
					int _length = SelectedCellManager.selected_product_data_list.Count;
					for (int _i = 0; _i < _length; _i++) {
						if (ElraNix.Data.DBManager.instance != null) 
						{
							ElraNix.Data.DBManager.instance.DelInfo ((SelectedCellManager.selected_product_data_list [_i] as ProductData).para);
						}
						_data.Remove (SelectedCellManager.selected_product_data_list [_i]);
					}

					// The tab is ByProduct in this branch, so only the second check runs: the
					// picture cache is marked unloaded and is read again on the next picture
					// switch.
					if (currentDisplayEnum == FavoriteUIDisplayEnum.ByPicture) {
						load_data_byproduct = false;
						display_when_finish_load_data_byproduct = false;
						loading_data_byproduct = false;
					}
					if (currentDisplayEnum == FavoriteUIDisplayEnum.ByProduct) {
						load_data_bypicture = false;
						loading_data_bypicture = false;
						display_when_finish_load_data_bypicture = false;
					}

					// The list is cleared first, so the counter redraws without the removed items.
					SelectedCellManager.selected_product_data_list.Clear ();
					scroller.refreshActiveCellViewsAfterChangeData (SelectedCellManager.resetSelectedProductDataNumber, SelectedCellManager.selected_product_data_list);
				}
			}
			// The product branch leaves the tab unchanged, so at most one of the two branches
			// runs.
			if (currentDisplayEnum == FavoriteUIDisplayEnum.ByPicture) {
				if (SelectedCellManager.selected_picture_data_list != null) {
					int _length = SelectedCellManager.selected_picture_data_list.Count;
					for (int _i = 0; _i < _length; _i++) 
					{
						if (ElraNix.Data.DBManager.instance != null) 
						{
							ElraNix.Data.DBManager.instance.DelInfo ((SelectedCellManager.selected_picture_data_list [_i] as PictureData).para);
						}
						_data.Remove (SelectedCellManager.selected_picture_data_list [_i]);
					}
					// Here the tab is ByPicture, so only the product cache is marked unloaded, to
					// be read again on the next product switch.
					if (currentDisplayEnum == FavoriteUIDisplayEnum.ByPicture) {
						load_data_byproduct = false;
						display_when_finish_load_data_byproduct = false;
						loading_data_byproduct = false;
					}
					if (currentDisplayEnum == FavoriteUIDisplayEnum.ByProduct) {
						load_data_bypicture = false;
						loading_data_bypicture = false;
						display_when_finish_load_data_bypicture = false;
					}

					SelectedCellManager.selected_picture_data_list.Clear ();
					scroller.refreshActiveCellViewsAfterChangeData (SelectedCellManager.resetSelectedPictureDataNumber, SelectedCellManager.selected_picture_data_list);
				}
			}
		}


		/// <summary>
		/// Inserts the item at _index in the shown list, since SmallList.Insert takes the item
		/// before the index, then refreshes visible cells with the product counter reset.
		/// </summary>
		public void onDataAdd(int _index, Data _d)
		{
			_data.Insert (_d, _index);
			scroller.refreshActiveCellViewsAfterChangeData (SelectedCellManager.resetSelectedProductDataNumber, SelectedCellManager.selected_product_data_list);
		}


		/// <summary>
		/// Same insert, refreshing with the picture counter reset and selection list.
		/// </summary>
		public void onDataAddedPic(int _index, Data _d)
		{
			_data.Insert (_d, _index);
			scroller.refreshActiveCellViewsAfterChangeData (SelectedCellManager.resetSelectedPictureDataNumber, SelectedCellManager.selected_picture_data_list);
		}


		/// <summary>
		/// Opens the confirmation panel only when the current tab has a selection; otherwise it
		/// shows the same hint text through MainUI for either tab.
		/// </summary>
		private void activeEnsureDeleteInterface()
		{
			if (currentDisplayEnum == FavoriteUIDisplayEnum.ByProduct) {
				if (SelectedCellManager.selected_product_data_list == null || SelectedCellManager.selected_product_data_list.Count == 0) {
					string _hint_st = "请选择需要删除的商品!";
					StartCoroutine (MainUI.instance.SetObjFalse (MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, _hint_st, 1f));
				} else {
					if (ensureDeleteUi != null) {
						ensureDeleteUi.SetActive (true);
					}
				}
			} else if (currentDisplayEnum == FavoriteUIDisplayEnum.ByPicture) {
				if (SelectedCellManager.selected_picture_data_list == null || SelectedCellManager.selected_picture_data_list.Count == 0) {
					string _hint_st = "请选择需要删除的商品!";
					StartCoroutine (MainUI.instance.SetObjFalse (MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, _hint_st, 1f));
				} else {
					if (ensureDeleteUi != null) {
						ensureDeleteUi.SetActive (true);
					}
				}
			}
		}


		private void disActiveEnsureDeleteInterface()
		{
			if (ensureDeleteUi != null) {
				ensureDeleteUi.SetActive (false);
			}
		}
	}
}
