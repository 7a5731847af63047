/*
 * Shows one brand: SetData sets the label and resets the icon state, and OnEnable starts a
 * coroutine that loads the icon while that state is NotStart. The coroutine uses a cached .jpg
 * under the persistent data path if one is present, and otherwise passes the cell to TextureLoad.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using System.IO;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo
{
	/// <summary>
	/// This is a cell view that uses multiple types of cells.
	///
	/// Note that there are multiple cell types
	///  </summary>
	public class CellViewBrand : CellView
	{
		public BrandData brandData;

		public Text brand_text;

		public Image brand_icon_image;


		private DownloadState icon_load_state = DownloadState.NotStart;

		/// <summary>
		/// Static, so every brand cell shares it; each Awake sets it, and icons are looked up as
		/// path + icon name + ".jpg".
		/// </summary>
		private static string path;

		private void Awake()
		{
			path = StaticFunction.GetPersistentDataPath ();
		}

		private void OnDisable()
		{
			StopCoroutine (loadProductImage ());
			// Disabling stops the load coroutine, so an unfinished load starts again on the next
			// OnEnable.
			if (icon_load_state == DownloadState.Downloading) {
				icon_load_state = DownloadState.NotStart;
			}
		}

		private void OnEnable()
		{
			Debug.Log ("OnEnable in cell view brand!!");
			if (icon_load_state == DownloadState.NotStart) {
				// Clears the sprite first so a recycled cell does not show the previous brand's
				// icon while loading, freeing the texture and sprite that an earlier load made.
				if (brand_icon_image.sprite != null) {
					Destroy (brand_icon_image.sprite.texture);
					Destroy (brand_icon_image.sprite);
				}
				brand_icon_image.sprite = null;
				icon_load_state = DownloadState.Downloading;
				StartCoroutine (loadProductImage ());
			}
		}

		public override void SetData (Data _data)
		{
			Debug.Log ("SetData in cell brand view !!");
			base.SetData (_data);
			brandData = _data as BrandData;
			brand_text.text = brandData.brand_name;
			product_id = brandData.brand_name;
			// Back to NotStart so the next OnEnable loads this brand's icon.
			icon_load_state = DownloadState.NotStart;
		}


		public BrandData GetBandData()
		{
			return brandData;
		}


        public override void RefreshAllDataCellView()
        {
            SetData(brandData);
        }
		public IEnumerator loadProductImage()
		{
			// Waits a frame at a time while brandData is null, so a load started before SetData
			// waits for it; once data exists it ends after one attempt, or at once on a null icon
			// name.
			while (true) {
				if (brandData != null) {
					Debug.Log ("load product image brandData.brand_icon_name==" + brandData.brand_icon_name);
					if (brandData.brand_icon_name != null) {
						string loaclPath = path + brandData.brand_icon_name + ".jpg";
						if (File.Exists (loaclPath)) {
							Debug.Log ("File Exist local: " + loaclPath);
							WWW load_thumbnail = new WWW ("file:///" + path + brandData.brand_icon_name + ".jpg");
							yield return load_thumbnail;
							if (load_thumbnail.error != null) {
								this.icon_load_state = DownloadState.DownloadError;
								Debug.Log (load_thumbnail.error);
							}
							Texture2D _icon_tex = load_thumbnail.texture;
                     
                            this.brand_icon_image.type = Image.Type.Simple;
							this.brand_icon_image.sprite = Sprite.Create (_icon_tex, new Rect (0, 0, _icon_tex.width, _icon_tex.height), new Vector2 (0f, 0f));
							load_thumbnail.Dispose ();
							this.icon_load_state = DownloadState.Downloaded;
						} else {
							// Without a cached file, the TextureLoad singleton is given this cell
							// to download for; the state becomes Downloaded on hand-off, and
							// nothing is done if there is no instance.
							if (TextureLoad.instance != null) {
								TextureLoad.instance.DownloadImages (this);
								this.icon_load_state = DownloadState.Downloaded;
								Debug.Log ("2222222222222222222");
							}
						}
						yield return new WaitForEndOfFrame ();
						yield break;
					}
					Debug.Log ("brandData.brand_icon_name =========null111111111111");
					yield break;
				}
				yield return new WaitForEndOfFrame ();
			}
		}
	}

}
