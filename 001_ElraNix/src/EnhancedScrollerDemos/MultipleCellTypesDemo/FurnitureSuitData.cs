/*
 * Furniture-suit cell data: wraps a FurnitureSuitPara with a selection flag and an icon download
 * state, and is tagged FurnitureSuitData by both constructors.
 */
using UnityEngine;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo 
{
	public class FurnitureSuitData : Data
	{
		public FurnitureSuitPara para;

		public bool is_select = false;

		public DownloadState icon_download_state = DownloadState.NotStart;


		public FurnitureSuitData()
		{
			dataType = DataType.FurnitureSuitData;
		}

		public FurnitureSuitData(FurnitureSuitPara _para) {
			dataType = DataType.FurnitureSuitData;
			para = _para;
		}

	}
}
