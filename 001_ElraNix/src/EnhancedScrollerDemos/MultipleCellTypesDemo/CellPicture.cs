/*
 * Shows one picture entry in a scrolling list. SetData copies a PictureData's fields into texts,
 * colours and the select toggle, while RefreshCellView reapplies only selection, stock status and
 * favourite count. OnEnable starts a coroutine while icon_load_state is NotStart; it reads a
 * cached jpg from the persistent data path or else hands the cell to TextureLoad, and OnDisable
 * and SetData reset that state so a reused cell loads again. The select button writes its state
 * back into the data and keeps SelectedCellManager's shared list in step, and the icon button and
 * a pointer click both open the pictureSearch detail panel for an online entry.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo
{
	/// <summary>
	/// This is the product cell view. It holds UI elements used to display
	/// the product image, name, etc.
	/// </summary>
	public class CellPicture : CellView, IPointerClickHandler
	{

		// UI elements
		public Text productName_text;
		public Image product_icon_image;
		public Text product_brand_text;
		public Text product_add_favorite_time_text;
		public Text store_phone_text;
		public Text store_mobile_text;
		public Text seller_text;
		public Button store_phone_btn;
		public Button store_mobile_btn;
		public Image Model_Judge;
		public GameObject outofStore_img;
		public Button product_icon_image_Btn;
		public Text favorite_text;

		public Button seSelectBtn;
		public Sprite SelectedSp;
		public Sprite NoSelectedSp;
		/// <summary>
		/// is_select is stored in the data itself, so selection survives when the cell is given
		/// other data and then this data again.
		/// </summary>
		public PictureData picturetData;
		/// <summary>
		/// Mirrors picturetData.is_select; setSelectState and the select button keep the two in
		/// step.
		/// </summary>
		private bool isSelected = false;

		/// <summary>
		/// NotStart lets OnEnable begin a load; Downloading keeps it from starting a second one.
		/// </summary>
		private DownloadState icon_load_state = DownloadState.NotStart;
		/// <summary>
		/// Static, so every cell shares one path; each Awake writes it again.
		/// </summary>
		private static string path;

		void Awake()
		{
			path = StaticFunction.GetPersistentDataPath();
		}

		void Start()
		{
			seSelectBtn.onClick.AddListener(OnButtonSelectClick);
			product_icon_image_Btn.onClick.AddListener(clickIconImage);
		}

		/// <summary>
		/// you can see that RefreshCellView is overridden from the CellView
		/// class and is used to update the user interface elements
		/// </summary>
		public override void RefreshCellView()
		{
			// A light refresh: unlike SetData, it leaves the texts and the icon alone.
			setSelectState(picturetData.is_select);
			if (picturetData.para.status != null)
			{
				PictureStockState(picturetData.para.status);
				Debug.Log("picturetData.para.status==" + picturetData.para.status);
			}

			if (favorite_text.text != null)
			{
				favorite_text.text = picturetData.para.favorite.ToString();
			}

		}

		public override void RefreshAllDataCellView()
		{
			// set the texts from the data
			SetData(picturetData);
		}
		private void OnEnable()
		{
			if (icon_load_state == DownloadState.NotStart)
			{
				icon_load_state = DownloadState.Downloading;
				// Frees the texture and sprite that an earlier load made for the previous picture.
				if (product_icon_image.sprite != null)
				{
					// Destroys the texture through the sprite that still refers to it, then the
					// sprite itself.
					Destroy(product_icon_image.sprite.texture);
					Destroy(product_icon_image.sprite);
				}
				product_icon_image.sprite = null;
				StartCoroutine(loadPictureImage());
			}
		}

		private void OnDisable()
		{
			// Disabling stops the load coroutine, so an unfinished load starts again on the next
			// OnEnable.
			if (icon_load_state == DownloadState.Downloading)
			{
				icon_load_state = DownloadState.NotStart;
			}
		}

		/// <summary>
		/// this function loads the image and sets the sprite on the
		/// Image component
		/// </summary>
		public IEnumerator loadPictureImage()
		{
			// Polls once per frame until data arrives, then makes one attempt and leaves the loop.
			while (true)
			{
				if (picturetData != null)
				{
					yield return new WaitForEndOfFrame();

					// A null pictureId ends the loop with the state still Downloading.
					if (picturetData.para.pictureId != null)
					{
						// Joins path, pictureId and .jpg with no separator added, so id p42 gives
						// path followed by p42.jpg.
						string ImagePath = path + picturetData.para.pictureId + ".jpg";

						if (File.Exists(ImagePath))
						{
							WWW localFile = new WWW("file:///" + path
								+ picturetData.para.pictureId + ".jpg");
							yield return localFile;

							if (localFile.error != null)
							{
								icon_load_state = DownloadState.DownloadError;
								Debug.Log(localFile.error);
							}

							Texture2D texture = localFile.texture;
							product_icon_image.type = Image.Type.Simple;
							// The rect covers the whole texture, and pivot (0,0) is the sprite's
							// bottom-left corner.
							product_icon_image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
							localFile.Dispose();
							icon_load_state = DownloadState.Downloaded;
						}
						else
						{
							if (TextureLoad.instance != null)
							{
								// A missing file hands this cell to the loader, and the state
								// becomes Downloaded as soon as it is handed over; with no
								// TextureLoad instance, the state stays Downloading.
								TextureLoad.instance.DownloadImages(this);
								icon_load_state = DownloadState.Downloaded;
							}
						}

						yield return new WaitForEndOfFrame();
					}
					break;
				}
				yield return new WaitForEndOfFrame();
			}
		}



		/// <summary>
		/// the SetData is overridden from the CellView and is used to set the
		/// data for the cell view
		/// </summary>
		public override void SetData(Data _data)
		{
			base.SetData(_data);

			// as yields null for data that is not a PictureData.
			picturetData = _data as PictureData;

			Debug.Log("set data for " + picturetData.para.pictureName + " , save time : "
						+ picturetData.para.add_favorite_time.ToShortDateString() + " == "
						+ picturetData.para.add_favorite_time.ToString());
			setSelectState(picturetData.is_select);

			this.productName_text.text = picturetData.para.pictureName;
			// product_id is a base-class field.
			product_id = picturetData.para.pictureId;
			product_brand_text.text = picturetData.para.seller;
			product_add_favorite_time_text.text = picturetData.para.add_favorite_time.ToShortDateString();

			store_phone_text.text = CallPhoneFunction.instance.getPhone(picturetData.para.store_phone, store_phone_btn);
			store_mobile_text.text = CallPhoneFunction.instance.getMobilePhone(picturetData.para.store_mobile, store_mobile_btn, true);
			seller_text.text = picturetData.para.storeAddress;
			if (picturetData.para.status != null)
			{
				PictureStockState(picturetData.para.status);
				Debug.Log("picturetData.para.status==" + picturetData.para.status);
			}
			// Forces OnEnable to load the picture for the new data; an enabled cell calls it here,
			// unless a load started by OnEnable is still waiting for this data.
			if (icon_load_state != DownloadState.Downloading)
			{
				icon_load_state = DownloadState.NotStart;
				if (isActiveAndEnabled) OnEnable();
			}

			if (favorite_text.text != null)
			{
				favorite_text.text = picturetData.para.favorite.ToString();
			}
			Debug.Log("picturetData.para.status=====" + picturetData.para.status);
		}

		void clickIconImage()
		{

			// Status values other than "offline" and "online", null among them, do nothing.
			if (picturetData.para.status == "offline")
			{
				string news = "该商品已下架 !";
				StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, news, 1f));
			}
			else if (picturetData.para.status == "online")
			{
				// The Unity object test is false for a missing or destroyed panel. The panel is
				// shown first, and then Init gets the data, the current sprite and this cell.
				if (PictureDetails.PictureDetailsDict[PictureDetails.PictureDetailsType.pictureSearch])
				{
					PictureDetails.PictureDetailsDict[PictureDetails.PictureDetailsType.pictureSearch].ShowDetailUI();
					PictureDetails.PictureDetailsDict[PictureDetails.PictureDetailsType.pictureSearch].Init(picturetData.para, product_icon_image.sprite, this);
				}
			}
		}

		/// <summary>
		/// set num,and send it to cell view
		/// </summary>
		public override void setFavoriteNum(int num, string _id)
		{

			Debug.Log("setFavoriteNum in CellProductSearch!!!");

			base.setFavoriteNum(num, _id);

			if (_id.Equals(picturetData.para.pictureId))
			{
				// Rereads the count from the data instead of from num, so it shows whatever the
				// data holds after the base call.
				favorite_text.text = picturetData.para.favorite.ToString();
			}
			else
			{
				Debug.Log("product id is not equal!!!");
			}
		}

		public void PictureStockState(string storeStatus)
		{

			// Any other status changes nothing, so a reused cell keeps the previous entry's look.
			if (storeStatus.Equals("offline"))
			{
				// 下架时灰色标注
				outofStore_img.SetActive(true);
				// 160 of 255 on each channel gives a mid grey.
				store_phone_text.color = new Color(160f / 255f, 160f / 255f, 160f / 255f);
				store_mobile_text.color = new Color(160f / 255f, 160f / 255f, 160f / 255f);
				product_add_favorite_time_text.color = new Color(160f / 255f, 160f / 255f, 160f / 255f);
			}
			else if (storeStatus.Equals("online"))
			{
				// 在线时正常颜色显示
				outofStore_img.SetActive(false);
				// RGB 64, 162, 217 for both phone texts and 255, 138, 0 for the date.
				store_phone_text.color = new Color(64f / 255f, 162f / 255f, 217f / 255f);
				store_mobile_text.color = new Color(64f / 255f, 162f / 255f, 217f / 255f);
				product_add_favorite_time_text.color = new Color(1, 138f / 255f, 0);

			}
		}



		///res choose Logo
		public void setSelectState(bool _is_select)
		{
			// Changes only the flag and the sprite; the shared selection list is left to
			// OnButtonSelectClick.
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

		public PicturePara getPicturePara()
		{
			return picturetData.para;
		}

		private void OnButtonSelectClick()
		{
			isSelected = !isSelected;
			// Written back to the data, so RefreshCellView and SetData show the same state later.
			picturetData.is_select = isSelected;

			if (isSelected)
			{
				Debug.Log("选中");
				seSelectBtn.GetComponent<Image>().sprite = SelectedSp;

				if (SelectedCellManager.selected_picture_data_list == null)
				{
					// The shared list is created on the first selection.
					SelectedCellManager.selected_picture_data_list = new List<Data>();
				}

				// Contains keeps each entry in the list at most once.
				if (!SelectedCellManager.selected_picture_data_list.Contains(picturetData))
				{
					SelectedCellManager.selected_picture_data_list.Add(picturetData);
				}
			}
			else
			{
				if (SelectedCellManager.selected_picture_data_list == null)
				{
					// With no list yet, it returns before the sprite swap and the count refresh.
					return;
				}
				SelectedCellManager.selected_picture_data_list.Remove(picturetData);
				Debug.Log("不选择");
				seSelectBtn.GetComponent<Image>().sprite = NoSelectedSp;
			}

			// Runs after every add or remove.
			SelectedCellManager.resetSelectedPictureDataNumber();

		}

		public void OnPointerClick(PointerEventData eventData)
		{
			// Works like clickIconImage, except that Init is called without the cell.
			if (picturetData.para.status == "offline")
			{
				string news = "该商品已下架 !";
				StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, news, 1f));
			}
			else if (picturetData.para.status == "online")
			{
				if (PictureDetails.PictureDetailsDict[PictureDetails.PictureDetailsType.pictureSearch])
				{
					PictureDetails.PictureDetailsDict[PictureDetails.PictureDetailsType.pictureSearch].ShowDetailUI();
					PictureDetails.PictureDetailsDict[PictureDetails.PictureDetailsType.pictureSearch].Init(picturetData.para, product_icon_image.sprite);
				}
			}
		}
	}
}
