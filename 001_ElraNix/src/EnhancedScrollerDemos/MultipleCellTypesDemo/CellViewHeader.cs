using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo 
{
	/// <summary>
	/// This is a cell view that uses multiple types of cells.
	///
	/// Note that there are multiple cell types
	///  </summary>
	public class CellViewHeader : CellView
	{
		private HeaderData _headerData;

		public Text categoryText;

		/// <summary>
		/// Expects HeaderData. Any other type makes the cast null and the category line throws.
		/// </summary>
		public override void SetData(Data data)
		{
			base.SetData(data);
			_headerData = data as HeaderData;
			categoryText.text = _headerData.category;
		}
	}
}
