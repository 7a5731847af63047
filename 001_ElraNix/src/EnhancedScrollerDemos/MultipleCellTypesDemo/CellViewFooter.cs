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
	public class CellViewFooter : CellView
	{
		/// <summary>
		/// The footer has no data of its own, so there is nothing to set up.
		/// </summary>
		public CellViewFooter()
		{

		}
	}
}
