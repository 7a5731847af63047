/*
 * Runs the favorites panel: it wires the back, sort and AR buttons to the scroller menu and
 * SelectedCellManager, and keeps one label showing how many products or pictures are selected.
 * Awake publishes the component through a static field. Start then adds the listeners and
 * subscribes to SelectedCellManager's change events, so each selection change rewrites the label.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
namespace EnhancedScrollerDemos.MultipleCellTypesDemo
{
    public class ProductFavoriteUI : MonoBehaviour
    {
        public FavoriteUIDisplayEnum displayEnum = FavoriteUIDisplayEnum.ByProduct;
        /// <summary>
        /// Set in Awake, so the last instance to wake overwrites any earlier one.
        /// </summary>
        public static ProductFavoriteUI instance;
        public GameObject favoriteUI;
        public Button backbtn;
        public MultipleCellTypesDemo mScrollerMenu;

        public Button byProductBtn;
        public Button byPictureBtn;
        public Button viewARFurnitureBtn;
        public Text    select_product_num_text;
        void Awake()
        {
            ProductFavoriteUI.instance = this;
        }
        void Start()
        {
            backbtn.onClick.AddListener(() => {
                // Clearing selections and refreshing visible cells is skipped when no
                // SelectedCellManager exists, but the screen change and label reset still run.
                if (SelectedCellManager.instance != null)
                {
                    SelectedCellManager.resetSelectedProductData();
                    SelectedCellManager.resetSelectedPictureData();
                    this.mScrollerMenu.scroller.RefreshActiveCellViews();
                }
                UIManager.Instance.getInterfaceBack(MainUI.instance.Forder_UI);
                select_product_num_text.text = "0";
            });
        
            byProductBtn.onClick.AddListener(this.mScrollerMenu.displayProductDataByTime);
            byPictureBtn.onClick.AddListener(mScrollerMenu.displayPictureDataByTime);
            // Both handlers write the same label, so it shows the count of whichever list changed
            // last.
            SelectedCellManager.SelectedCellNumberChanged += resetSelectedProductNum;
            SelectedCellManager.SelectedcellPictureNnmChanged += resetSelectedPictureNum;
            if (SelectedCellManager.instance != null)
            {
                // Wired only if the manager already exists when Start runs; a later instance
                // leaves this button without a listener.
                viewARFurnitureBtn.onClick.AddListener(SelectedCellManager.instance.viewProductModel);
            }
        }
        public void resetSelectedPictureNum()
        {
            // A null list shows "0"; otherwise the count is shown, so three selected pictures
            // display "3".
            if (SelectedCellManager.selected_picture_data_list == null)
            {
                select_product_num_text.text = "0";
            }else
            {
                select_product_num_text.text = SelectedCellManager.selected_picture_data_list.Count.ToString();
            }
           
        }
        public void resetSelectedProductNum()
        {
            if (SelectedCellManager.selected_product_data_list == null)
            {
                select_product_num_text.text = "0";
            }
            else
            {
                select_product_num_text.text = SelectedCellManager.selected_product_data_list.Count.ToString();
            }
        }
        IEnumerator loadIconThread(ProductPara _para)
        {
            yield return new WaitForEndOfFrame();
        }
    }
}
