/*
 * A base scroller cell: SetData keeps the Data in _data, and subclasses override it;
 * setFavoriteNum here only logs.
 */
using EnhancedUI.EnhancedScroller;
using UnityEngine;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo
{
	public class CellView : EnhancedScrollerCellView
	{
		protected Data _data;

		public virtual void SetData(Data data)
		{
			_data = data;
		}
        public virtual void setFavoriteNum(int _num,string _id){
            Debug.Log("CellView.setFavoriteNum");
        }
	}
}
