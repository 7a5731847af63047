/*
 * Cell data tagged SingleHotBannerData that pairs another Data item with an index.
 */
using UnityEngine;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo 
{
	public class SingleHotBannerData : Data
	{
		public Data _data;
		public int _index;
		public SingleHotBannerData()
		{
			dataType = DataType.SingleHotBannerData;
		}
	}
}
