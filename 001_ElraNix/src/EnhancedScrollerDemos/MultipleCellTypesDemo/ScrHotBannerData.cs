/*
 * Cell data tagged ScrHotBannerData, carrying only a reload flag that stays false unless the
 * constructor sets it.
 */
using UnityEngine;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo 
{
	public class ScrHotBannerData : Data
	{
		public bool reload=false;
		public ScrHotBannerData()
		{
			dataType = DataType.ScrHotBannerData;
		}

		public ScrHotBannerData(bool _reload)
		{
			dataType = DataType.ScrHotBannerData;
			reload = _reload;
		}
	}
}
