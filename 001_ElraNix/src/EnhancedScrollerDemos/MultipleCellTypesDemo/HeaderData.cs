using UnityEngine;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo 
{
	/// <summary>
	/// This is the data that is used by the header cells
	/// </summary>
	public class HeaderData : Data
	{
		public string category;

		/// <summary>
		/// Tags the data so the scroller code can pick the header cell type.
		/// </summary>
		public HeaderData()
		{
			dataType = DataType.HeaderData;
		}
	}
}
