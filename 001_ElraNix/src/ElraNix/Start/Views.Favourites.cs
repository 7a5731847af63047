using EnhancedScrollerDemos.MultipleCellTypesDemo;
using UnityEngine;
using UnityEngine.UI;

namespace ElraNix.Start
{
    /// <summary>
    /// The favourites in scene Loading: Forder_UI under MainUI (ProductFavoriteUI with its list,
    /// MultipleCellTypesDemo, the delete confirmation) and the rows it shows (CellProduct, CellPicture).
    /// </summary>
    public static partial class Views
    {
        /// <summary>Called from the shop scene: the favourites panel, opened by the menu's goto_forderUI_btn.</summary>
        static void Favourites(MainUI main)
        {
            Resources.RegisterPrefab("Prefabs/CellProduct", FavouriteCell<CellProduct>);
            Resources.RegisterPrefab("Prefabs/CellPicture", FavouriteCell<CellPicture>);
            var favourites = Part(main, "Forder_UI", main.transform).AddComponent<ProductFavoriteUI>();
            Set(favourites, "favoriteUI", favourites.gameObject);
            var list = Field<MultipleCellTypesDemo>(favourites, "mScrollerMenu", favourites.transform);
            Scroller(list, 1080, 1560);
            Set(list, "productCellViewPrefab", CellPrefab("CellProduct"));
            Set(list, "pictureCellViewPrefab", CellPrefab("CellPicture"));
            Field<Button>(list, "select_all_btn", list.transform).gameObject.AddComponent<Image>();
            FavouriteSprites(list, "SelectedAllProductSprite", "NoSelectedAllProductSprite");
            var ask = Part(list, "ensureDeleteUi", list.transform);
            Field<Button>(list, "oKBtn", ask.transform);
            Field<Button>(list, "cancleBtn", ask.transform);
            favourites.gameObject.SetActive(false);
        }

        /// <summary>A favourites row: its select button shows its state by the sprite names SelectedSp / NoSelectedSp.</summary>
        static GameObject FavouriteCell<T>() where T : Component
        {
            var cell = ResultCell<T>();
            FavouriteSprites(cell.GetComponent<T>(), "SelectedSp", "NoSelectedSp");
            return cell;
        }

        /// <summary>Each named Sprite field of owner given a placeholder sprite of that name.</summary>
        static void FavouriteSprites(Component owner, params string[] fields)
        {
            foreach (var field in fields) Set(owner, field, Resources.Load<Sprite>(field));
        }
    }
}
