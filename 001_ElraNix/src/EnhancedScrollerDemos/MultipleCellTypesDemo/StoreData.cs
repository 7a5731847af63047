/*
 * Store cell data: wraps a StorePara with a selection flag and an icon download state, and is
 * tagged StoreData by both constructors.
 */
using UnityEngine;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo 
{
	public class StoreData : Data
	{
		public StorePara para;

		public bool is_select = false;

		public DownloadState icon_download_state = DownloadState.NotStart;


		public StoreData()
		{
			dataType = DataType.StoreData;
		}

		public StoreData(StorePara _para) {
			dataType = DataType.StoreData;
			para = _para;
		}

	}
}
