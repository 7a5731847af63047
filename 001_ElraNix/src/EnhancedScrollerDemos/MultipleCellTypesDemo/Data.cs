using UnityEngine;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo 
{
	/// <summary>
	/// The data in this example has a data type. This is used 
	/// so we can determine the type of cell we need to display.
	/// </summary>
	public class Data
	{
		/// <summary>
		/// Set by each subclass constructor. Code that builds cells and selections compares this
		/// value instead of testing the runtime type.
		/// </summary>
		public DataType dataType;

		/// <summary>
		/// Add a value here for each new Data subclass and assign it in that subclass's
		/// constructor.
		/// </summary>
		public enum DataType
		{
			BrandData,
			ProductData,
			SellerData,
			HeaderData,
			FooterData,
			RowData,
			PictureData,
			FurnitureSuitData,
			StoreData,
			ScrHotBannerData,
			MiddleBtnBgData,
			SingleHotBannerData,
			emptyPrefabdDta,
		}
	}
}
