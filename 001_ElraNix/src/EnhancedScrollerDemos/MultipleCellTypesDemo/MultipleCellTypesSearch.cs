using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo
{
    /// <summary>
    /// This is the root demo controller for the MultipleCellTypes demo.
    /// Each demo controller simply inherits from IEnhancedScrollerDelegate
    /// so it can respond to scroller callbacks. Additionally, it will
    /// hold on to a local reference to the scroller so it can reload
    /// it as needed.
    /// </summary>
    public class MultipleCellTypesSearch : MonoBehaviour, IEnhancedScrollerDelegate
    {
        public static MultipleCellTypesDemo Instance;
        private SmallList<Data> _data;

        /// <summary>
        /// The enhanced scroller. This will be populated by the inspector.
        /// </summary>
        public EnhancedScroller scroller;

        /// <summary>
        /// The brand cell prefab. This will be populated by the inspector.
        /// </summary>
        public EnhancedScrollerCellView brandCellViewPrefab;

        /// <summary>
        /// The product cell prefab. This will be populated by the inspector.
        /// </summary>
        public EnhancedScrollerCellView productCellViewPrefab;

        public Button back_Btn;                                //返回按钮
        public Button search_Btn;                       //搜索按钮
        public Button store_btn;                                //切换商家
        public Button commodity_btn;                            //切换商品
        public Text search_keyword;                             //搜索框输入的内容

        /// <summary>
        /// Selects whether results list products or sellers.
        /// </summary>
        private enum Status
        {
            product,
            seller,

        }
        Status currentStatus;


        /// <summary>
        /// Initialize the data and reload the scroller
        /// </summary>
        private void Start()
        {
            // The search starts in product mode; the store and commodity buttons are the intended
            // way to switch it.
            currentStatus = Status.product;

        }
        /// <summary>
        /// These listeners are not registered from Start, so the buttons do nothing until this
        /// method is called.
        /// </summary>
        private void ListenAllButton()
        {
            back_Btn.onClick.AddListener(() =>
            {

            });
            search_Btn.onClick.AddListener(() =>
            {

            });
            store_btn.onClick.AddListener(() =>
            {

            });
            commodity_btn.onClick.AddListener(() =>
            {

            });
        }
        /// <summary>
        /// This tells the scroller the number of cells that should have room allocated. This should be the length of your data array.
        /// </summary>
        /// <param name="scroller">The scroller that is requesting the data size</param>
        /// <returns>The number of cells</returns>
        public int GetNumberOfCells(EnhancedScroller scroller)
        {
            // _data is never filled in the shown code, so the scroller must not reload before it
            // is assigned.
            return _data.Count;
        }

        /// <summary>
        /// This tells the scroller what the size of a given cell will be. Cells can be any size and do not have to be uniform.
        /// For vertical scrollers the cell size will be the height of the cell.
        /// For horizontal scrollers the cell size will be the width of the cell.
        /// </summary>
        /// <param name="scroller">The scroller requesting the cell size</param>
        /// <param name="dataIndex">The index of the data that the scroller is requesting</param>
        /// <returns>The size of the cell</returns>
        public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
        {
            // Product cells are 298 units tall and brand cells 90; these must match the prefab
            // heights or cells will overlap or leave gaps.
            if (_data[dataIndex] is ProductData)
            {
                return 298;
            }
            if (_data[dataIndex] is BrandData)
            {
                // Anything that is neither product nor brand data gets the brand height, so
                // unknown data types never fall through without a size.
                return 90;
            }
            else {
                return 90;
            }
        }

        /// <summary>
        /// Gets the cell to be displayed. You can have numerous cell types, allowing variety in your list.
        /// Some examples of this would be headers, footers, and other grouping cells.
        /// </summary>
        /// <param name="scroller">The scroller requesting the cell</param>
        /// <param name="dataIndex">The index of the data that the scroller is requesting</param>
        /// <param name="cellIndex">The index of the list. This will likely be different from the dataIndex if the scroller is looping</param>
        /// <returns>The cell for the scroller to use</returns>
        public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
        {
            CellView cellView;
            // Only BrandData gets the brand prefab; every other type is cast to ProductData, so a
            // third data type would throw when its para is read.
            if (_data[dataIndex] is BrandData)
            {
                cellView = scroller.GetCellView(brandCellViewPrefab) as CellViewBrand;
                cellView.name = "[Brand] " + (_data[dataIndex] as BrandData).brand_name;
            }
            else
            {
                cellView = scroller.GetCellView(productCellViewPrefab) as CellProduct;
                cellView.name = "[Product] " + (_data[dataIndex] as ProductData).para.product_name;
            }
            // SetData runs after the name is set; the scroller recycles views, so every call must
            // push fresh data into the reused cell.
            cellView.SetData(_data[dataIndex]);

            return cellView;
        }
    }
}
