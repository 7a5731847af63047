using UnityEngine;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo 
{
	/// <summary>
	/// This is the data that is used by the row cells
	/// </summary>
	public class RowData : Data
	{
		public string userName;

		public string userAvatarSpritePath;

		public ulong userHighScore; 

		/// <summary>
		/// Tags the data as a row. userAvatarSpritePath is never read by CellViewRow.
		/// </summary>
		public RowData()
		{
			dataType = DataType.RowData;
		}
	}
}
