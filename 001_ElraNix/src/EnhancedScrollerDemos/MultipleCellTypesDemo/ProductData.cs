using UnityEngine;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo 
{
	/// <summary>
	/// This is the data that is used by the product cells
	/// </summary>
	public class ProductData : Data
	{
		/// <summary>
		/// Favorites entry for a product. is_select and membership in SelectedCellManager's product
		/// list are kept in step by MultipleCellTypesDemo.
		/// </summary>
		public ProductPara para;

		public bool is_select = false;

		public DownloadState icon_download_state = DownloadState.NotStart;


		public ProductData()
		{
			dataType = DataType.ProductData;
		}

		public ProductData(ProductPara _para) {
			dataType = DataType.ProductData;
			para = _para;
		}

	}
}
