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
	public class CellViewRow : CellView
	{
		private RowData _rowData;

		public Text userNameText;

		public Image userAvatarImage;

		public Text userHighScoreText;

		/// <summary>
		/// Expects RowData. Any other type makes the cast null and the next lines throw.
		/// </summary>
		public override void SetData(Data data)
		{
			base.SetData(data);
			
			_rowData = data as RowData;

			userNameText.text = _rowData.userName;

			// "n0" adds group separators with no decimals, e.g. 1234567 becomes "1,234,567" in an
			// en-US culture.
			userHighScoreText.text = string.Format("{0:n0}", _rowData.userHighScore);
		}
	}
}
