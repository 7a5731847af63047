using UnityEngine;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo 
{
	/// <summary>
	/// This is empty right now because there is not any real data to display in the footer
	/// </summary>
	public class FooterData : Data
	{
		/// <summary>
		/// Only the type tag is needed, because the footer has no fields.
		/// </summary>
		public FooterData()
		{
			dataType = DataType.FooterData;
		}
	}
}
