/*
 * Marker data tagged emptyPrefabdDta, with no fields of its own.
 */
using UnityEngine;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo 
{
	public class EmptyPrefabData : Data
	{
		public EmptyPrefabData()
		{
			dataType = DataType.emptyPrefabdDta;
		}
	}
}
