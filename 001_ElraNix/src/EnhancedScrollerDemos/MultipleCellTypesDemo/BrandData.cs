/*
 * Holds a brand cell's name, icon URL and an icon name taken from that URL, and tags itself
 * BrandData so the scroller can pick a brand cell for it.
 */
using UnityEngine;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo 
{
	/// <summary>
	/// This is the data that is used by the brand cells
	/// </summary>
	public class BrandData : Data
	{
		public string brand_name;

		public string brand_icon_name;

		public string brand_icon_url;

		public DownloadState icon_download_state = DownloadState.NotStart;

		public BrandData()
		{
			dataType = DataType.BrandData;
		}

		public BrandData(string _name, string _icon_name, string _url) {
			Debug.Log ("Data, create BrandData");
			Debug.Log ("Url: " + _url);
			dataType = DataType.BrandData;
			brand_name = _name;
			if (_url != null) {
				// Splitting on both '/' and '.' makes the second-to-last piece the file name
				// without its extension: "img/brands/logo.jpg" gives [img, brands, logo, jpg], so
				// the icon name is "logo".
				string[] _segments = _url.Split (new char[2]{ '/', '.' });
				int _seg_length = _segments.Length;
				if (_seg_length >= 2) {
					brand_icon_name = _segments [_seg_length - 2];
				} else if (_seg_length == 1) {
					brand_icon_name = _segments [0];
				} else {
					brand_icon_name = _url;
				}
				Debug.Log ("brand icon name :" + _icon_name);
			} else {
				Debug.Log ("brand icon url is null");
			}
			brand_icon_url = _url;
		}
			
	}
}
