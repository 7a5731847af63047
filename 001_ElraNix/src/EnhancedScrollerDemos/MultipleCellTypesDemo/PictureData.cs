using UnityEngine;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo 
{
	/// <summary>
	/// This is the data that is used by the picture cells
	/// </summary>
	public class PictureData : Data
	{
		/// <summary>
		/// Favorites entry for a picture. is_select follows the same selection rules as
		/// ProductData.
		/// </summary>
		public PicturePara para;

		public bool is_select = false;

		public DownloadState icon_download_state = DownloadState.NotStart;


		public PictureData()
		{
			dataType = DataType.PictureData;
		}

		public PictureData(PicturePara _para) {
			dataType = DataType.PictureData;
			para = _para;
		}

	}
}
