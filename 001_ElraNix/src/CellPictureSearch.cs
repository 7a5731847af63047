/*
 * A scroller cell that shows one picture product and lets the user select it. SetData fills the
 * texts, phone buttons, select sprite and stock styling from a PictureData record, and resets the
 * icon load state. OnEnable then starts loadProductImage, which waits until the data is set,
 * downloads the icon with a timeout, and shows either the icon or a failure sprite. Clicks on the
 * cell or on the icon route by status to the detail panel or to a notice. The select button adds
 * or removes the record in SelectedCellManager's shared static list and resizes the grandparent
 * container.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.IO;
using UnityEngine.EventSystems;

public class CellPictureSearch : EnhancedScrollerDemos.MultipleCellTypesDemo.CellView , IPointerClickHandler{
	/// <summary>
	/// 数据本体.
	/// </summary>
	public EnhancedScrollerDemos.MultipleCellTypesDemo.PictureData picturetData;
	public Text productName_text;
	public Image product_icon_image;
	public Text product_brand_text;
	
	public Text store_phone_text;
	public Text store_mobile_text;
	public Text seller_text;
	public Button store_phone_btn;
	public Button store_mobile_btn;
	public Text FavouriteNum;
	public Image Model_Judge;
	public GameObject outofStore_img;
	public Button seSelectBtn;
	public Sprite SelectedSp;
	public Sprite NoSelectedSp;

	/// <summary>
	/// Mirrors picturetData.is_select; setSelectState and OnButtonSelectClick keep the two in step.
	/// </summary>
	private bool isSelected=false;

	/// <summary>
	/// Static, so all cells share it, and each instance's Awake reassigns it.
	/// </summary>
	private static string path;
	/// <summary>
	/// NotStart means an icon fetch is due on the next OnEnable. OnEnable moves it to Downloading,
	/// and a successful load sets Downloaded. After an error it stays Downloading, so only an icon
	/// click retries the load.
	/// </summary>
	private DownloadState icon_load_state=DownloadState.NotStart;

	public Button product_icon_image_Btn;

	void Awake(){
		path = StaticFunction.GetPersistentDataPath ();
	}
	void Start () {
		// Listeners are added once per instance in Start, not in SetData, so recycled cells do not
		// stack handlers.
		seSelectBtn.onClick.AddListener(OnButtonSelectClick);
		product_icon_image_Btn.onClick.AddListener(clickIconImage);
	}

	private void clickIconImage(){

		// Retries a failed icon download; the status routing below still runs in the same click.
		if(isDownLoadError){
			StartCoroutine(loadProductImage());
		}


		// "offline" and the literal string "null" show a notice, and "online" opens the
		// pictureSearch detail panel. Any other value does nothing.
		if(picturetData.para.status.Equals("offline")){
			string msg = "该商品已下架 !";
			StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText,msg));
		}else if(picturetData.para.status.Equals("online")){
			if(PictureDetails.PictureDetailsDict[PictureDetails.PictureDetailsType.pictureSearch]){
				// The panel is shown before Init. Unlike OnPointerClick, Init here gets no
				// reference to this cell.
				PictureDetails.PictureDetailsDict [PictureDetails.PictureDetailsType.pictureSearch].ShowDetailUI ();
				PictureDetails.PictureDetailsDict [PictureDetails.PictureDetailsType.pictureSearch].Init (picturetData.para, product_icon_image.sprite);
			}
			
		}else if(picturetData.para.status == "null"){
			string msg = "商品在审核中 !";
			StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText,msg));
		}
	}



	/// <summary>
	/// 数据更新后的View刷新.
	/// </summary>
	public override void RefreshAllDataCellView ()
	{
		// Re-applying the stored record also resets icon_load_state to NotStart.
		SetData (picturetData);
	}

	public override void setFavoriteNum (int _num, string _id)
	{
		Debug.Log ("setFavoriteNum in CellProductSearch!!!");
		base.setFavoriteNum (_num, _id);
		// The label changes only when the id matches this cell's pictureId; base.setFavoriteNum is
		// called either way.
		if (_id.Equals (picturetData.para.pictureId)) {
			FavouriteNum.text = _num.ToString ();
		} else {
			Debug.Log ("product id is not equal!!!");
		}
	}

	public override void RefreshCellView ()
	{
		Debug.Log ("RefreshCellView ,Product: " + picturetData.para.pictureName);
		// Syncs only the select sprite and the favourite count, not the texts or the icon.
		setSelectState (picturetData.is_select);
		FavouriteNum.text = picturetData.para.favorite.ToString ();
	}

	public void setSelectState (bool _is_select)
	{
		isSelected = _is_select;//必须加上，我们Cell1需要持续变化，需要依赖退出编辑，
		if (_is_select) {
			seSelectBtn.GetComponent<Image> ().sprite = SelectedSp;
		} else {
			seSelectBtn.GetComponent<Image> ().sprite = NoSelectedSp;
		}
	}

	/// <summary>
	/// 我们只加载可见的。
	/// 这里动态获取图片
	/// </summary>
	void OnEnable(){
		// Only NotStart starts a load, so re-enabling a cell that is Downloading or Downloaded
		// does not fetch again. Clearing the sprite stops a recycled cell from showing its
		// previous record's image while loading.
		if (icon_load_state == DownloadState.NotStart) {
			icon_load_state = DownloadState.Downloading;
			product_icon_image.sprite=null;
			StartCoroutine (loadProductImage());	

		}
	}

	public override void SetData (EnhancedScrollerDemos.MultipleCellTypesDemo.Data _data)
	{
		base.SetData (_data);
		// loadProductImage waits on this field, so a load started from OnEnable proceeds only
		// after this assignment.
		picturetData = _data as EnhancedScrollerDemos.MultipleCellTypesDemo.PictureData;
		productName_text.text = picturetData.para.pictureName;
		product_id = picturetData.para.pictureId;
		product_brand_text.text = picturetData.para.seller;
		FavouriteNum.text = picturetData.para.favorite.ToString ();
		// CallPhoneFunction returns the text to display and is also given the matching button to
		// configure.
		store_phone_text.text=CallPhoneFunction.instance.getPhone(picturetData.para.store_phone,store_phone_btn);
		store_mobile_text.text=CallPhoneFunction.instance.getMobilePhone(picturetData.para.store_mobile,store_mobile_btn,true);
		seller_text.text = picturetData.para.storeAddress;

		// Reset so the icon for the new record is fetched on a later OnEnable.
		icon_load_state=DownloadState.NotStart;

 		setSelectState (picturetData.is_select);


		// A null status skips PictureStockState, leaving the previous out-of-stock image and text
		// colours in place.
		if (picturetData.para.status != null) {
			PictureStockState(picturetData.para.status);
		}

	}

	/// <summary>
	/// Set by loadProductImage after a WWW error and read by clickIconImage to decide on a retry.
	/// </summary>
	private bool isDownLoadError;

	IEnumerator loadProductImage(){
		// OnEnable can run before SetData, so the coroutine polls at each end of frame until data
		// exists.
		while (picturetData == null) {
			yield return new WaitForEndOfFrame ();
		}

		float temp_time=0;
		string iconUrl;
		// The thumbnail is preferred; pictureUrl is used only when pictureIcon is null, so an
		// empty string is still used.
		if (picturetData.para.pictureIcon != null) {
			iconUrl=picturetData.para.pictureIcon;
		}else{
			iconUrl=picturetData.para.pictureUrl;
		}

		isDownLoadError = false;
		WWW download = new WWW (iconUrl);
		// temp_time grows by spanTime per wait. With spanTime 0.5 and overTime 3, the checks at 0
		// through 3.0 pass, and the download is disposed when temp_time reaches 3.5, after 7
		// waits.
		while (!download.isDone) {
			if (temp_time > StaticFunctionList.overTime) { 
				download.Dispose();
				break;
			} 
			temp_time += StaticFunctionList.spanTime;
			yield return new WaitForSeconds(StaticFunctionList.spanTime);
		}

		// On error the "shibai" sprite from Resources replaces the icon, and the state stays
		// Downloading.
		if (download.error != null) {
			download.Dispose();
			product_icon_image.sprite = Resources.Load<Sprite>("shibai");
			isDownLoadError = true;
			
		}
		
		// Only a finished, error-free download becomes the sprite. The rect covers the whole
		// texture, and the pivot is the bottom-left corner (0,0).
		if(!isDownLoadError &&download.isDone){			
			Texture2D temp_texture =  download.texture;
			product_icon_image.type = Image.Type.Simple;
			product_icon_image.sprite = Sprite.Create(temp_texture, new Rect(0, 0, temp_texture.width, temp_texture.height), new Vector2(0.0f, 0.0f));
			icon_load_state = DownloadState.Downloaded;
		}
		yield return null;
	}

	public EnhancedScrollerDemos.MultipleCellTypesDemo.PicturePara getPicturePara(){
		return picturetData.para;
	}

	/// <summary>
	/// 	由服务器拉取数据，根据
	/// 产品的状态信息online,offline,null来决定是否显示售罄,并且在铺联系方式颜色改变(前端样式修改)
	/// </summary>
	public void PictureStockState(string storeStatus){
		if (storeStatus.Equals (null)) {
			return;
		}
		// Only "offline" and "online" change the styling; other values leave it as it was.
		if(storeStatus.Equals("offline")){
			outofStore_img.SetActive(true);
			// 160/255 on each channel gives a grey that dims both contact texts for offline
			// products.
			store_phone_text.color = new Color(160/255f, 160/255f, 160/255f);
			store_mobile_text.color = new Color(160/255f, 160/255f, 160/255f);
		}else if(storeStatus.Equals("online")){
			outofStore_img.SetActive(false);
			store_phone_text.color = new Color32(64, 162, 217, 255);
			store_mobile_text.color = new Color32(64, 162, 217, 255);
		}
	}

	/// <summary>
	/// 添加/取消  到/从待选中的列表.
	/// </summary>
	private void OnButtonSelectClick(){
		// Flips both the local flag and the record's is_select, so setSelectState shows the right
		// sprite when the record is rebound.
		isSelected = !isSelected;
		picturetData.is_select = isSelected;
		if (isSelected) {
			Debug.Log ("选中");
			seSelectBtn.GetComponent<Image> ().sprite = SelectedSp;
			// The shared list is created on first use. The Contains check keeps a record from
			// being added twice.
			if (EnhancedScrollerDemos.MultipleCellTypesDemo.SelectedCellManager.selected_picture_data_list == null) {
				EnhancedScrollerDemos.MultipleCellTypesDemo.SelectedCellManager.selected_picture_data_list = new System.Collections.Generic.List<EnhancedScrollerDemos.MultipleCellTypesDemo.Data> ();
			}
			if (!EnhancedScrollerDemos.MultipleCellTypesDemo.SelectedCellManager.selected_picture_data_list.Contains (picturetData)) {
				EnhancedScrollerDemos.MultipleCellTypesDemo.SelectedCellManager.selected_picture_data_list.Add (picturetData);
			}
		} else {
			// If the list was never created, deselecting returns here, so the sprite, the count
			// and the container are left unchanged.
			if (EnhancedScrollerDemos.MultipleCellTypesDemo.SelectedCellManager.selected_picture_data_list == null) {
				return;
			}
			EnhancedScrollerDemos.MultipleCellTypesDemo.SelectedCellManager.selected_picture_data_list.Remove (picturetData);
			Debug.Log ("不选择");
			seSelectBtn.GetComponent<Image> ().sprite = NoSelectedSp;
		}
		
		// The count is recomputed and the container resized after every change to the list; the
		// true argument is not read by resetContainerRect.
		EnhancedScrollerDemos.MultipleCellTypesDemo.SelectedCellManager.resetSelectedProductDataNumber();
		resetContainerRect (true);
	}

	/// <summary>
	/// 产品详情
	/// </summary>
	public void OnPointerClick(PointerEventData eventData)
	{
		// Same routing as clickIconImage, except that Init also receives this cell.
		if(picturetData.para.status.Equals("offline")){
			string msg = "该商品已下架 !";
			StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText,msg));
		}else if(picturetData.para.status.Equals("online")){
			if(PictureDetails.PictureDetailsDict[PictureDetails.PictureDetailsType.pictureSearch]){
				PictureDetails.PictureDetailsDict [PictureDetails.PictureDetailsType.pictureSearch].ShowDetailUI ();
				PictureDetails.PictureDetailsDict [PictureDetails.PictureDetailsType.pictureSearch].Init (picturetData.para, product_icon_image.sprite,this);
			}
			
		}else if(picturetData.para.status == "null"){
			string msg = "商品在审核中 !";
			StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText,msg));
		}
	}



	/// <summary>
	/// cell 被点击的时候 的方法
	/// </summary>
	public void resetContainerRect(bool _isadd){

		// The container is the cell's grandparent. When exactly one picture is selected, its
		// bottom offset becomes 147. When no pictures and no products are selected, it returns to
		// 0. Other counts leave it unchanged.
		if(EnhancedScrollerDemos.MultipleCellTypesDemo.SelectedCellManager.selected_picture_data_list.Count == 1){
			GameObject cobj = transform.parent.parent.gameObject;
			
			if (cobj) {
				Debug.Log ("selected on ! obj.name is " + cobj.name);
				RectTransform rtl = cobj.GetComponent<RectTransform> ();
				if (rtl) {
					Debug.Log ("Change rect: ");
					rtl.offsetMin = new Vector2 (rtl.offsetMin.x, 147);
				}
			}

		}else if(EnhancedScrollerDemos.MultipleCellTypesDemo.SelectedCellManager.selected_picture_data_list.Count == 0
			&& EnhancedScrollerDemos.MultipleCellTypesDemo.SelectedCellManager.selected_product_data_list.Count == 0){
			GameObject cobj = transform.parent.parent.gameObject;
			
			if (cobj) {
				RectTransform rtl = cobj.GetComponent<RectTransform> ();
				if (rtl) {
					
					rtl.offsetMin = new Vector2 (rtl.offsetMin.x, 0);
				}
			}
		}
	}




}
