/*
 * Field-less cell data whose only content is its MiddleBtnBgData tag.
 */
using UnityEngine;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo 
{
	public class MiddleBtnBgData : Data
	{
		public MiddleBtnBgData()
		{
			dataType = DataType.MiddleBtnBgData;
		}
	}
}
