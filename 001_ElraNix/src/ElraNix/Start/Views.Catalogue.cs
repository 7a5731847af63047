using EnhancedUI.EnhancedScroller;
using PelteVio;
using UnityEngine;
using UnityEngine.UI;

namespace ElraNix.Start
{
    /// <summary>
    /// The shop's catalogue in scene Loading: the main menu's list (MainMenuScrollerView: hot banners,
    /// the brand / area buttons, the suites and hot products), brands and stores, categories and
    /// areas, search, the suite, product and picture details; and the cell prefabs they use.
    /// </summary>
    public static partial class Views
    {
        static void RegisterCatalogue()
        {
            Resources.RegisterPrefab("Prefabs/MainMenuScrollerView", CatalogueMenuList);
            Resources.RegisterPrefab("Prefabs/HotBannerView", () => Node("HotBannerView", null, typeof(RectTransform), typeof(Image), typeof(HotBannerView)));
            Resources.RegisterPrefab("Prefabs/HotBannerPoint", () => Node("Point", null, typeof(RectTransform), typeof(Image)));
            Resources.RegisterPrefab("Prefabs/ScrHotBannerBg", HotBannerCell);
            Resources.RegisterPrefab("Prefabs/MiddleBtnBg", () => Node("MiddleBtnBg", null, typeof(RectTransform), typeof(MiddleBtnBg)));
            Resources.RegisterPrefab("Prefabs/CellFurnitureSuit", () => Node("CellFurnitureSuit", null, typeof(RectTransform), typeof(CellFurnitureSuit)));
            Resources.RegisterPrefab("Prefabs/CellProductSearch", ResultCell<CellProductSearch>);
            Resources.RegisterPrefab("Prefabs/CellPictureSearch", ResultCell<CellPictureSearch>);
            Resources.RegisterPrefab("Prefabs/CellStoreSearch", () => Node("CellStoreSearch", null, typeof(RectTransform), typeof(CellStoreSearch)));
            Resources.RegisterPrefab("Prefabs/SingleFurniture", SingleFurnitureRow);
            Resources.RegisterPrefab("BlankLayoutBottomPrefab", () => Node("BlankLayoutBottom", null, typeof(RectTransform), typeof(LayoutElement)));
            Resources.RegisterPrefab("CommonSubClassifyUIPrefab3", () => Node("CommonSubClassifyUI", null, typeof(RectTransform), typeof(Button), typeof(FirstClassifyUI3)));
            Resources.RegisterPrefab("SecondSubClassifyUI3", SecondClassifyList);
        }

        static EnhancedScrollerCellView CellPrefab(string path) { return Prefab("Prefabs/" + path).GetComponent<EnhancedScrollerCellView>(); }

        /// <summary>The owner's object made a scroller of the given view size (the drags reach the owner), set into its field scroller.</summary>
        static EnhancedScroller Scroller(Component owner, float width, float height)
        {
            if (!owner.GetComponent<ScrollRect>()) owner.gameObject.AddComponent<ScrollRect>();
            var scroller = owner.gameObject.AddComponent<EnhancedScroller>();
            ((RectTransform)owner.transform).sizeDelta = new Vector2(width, height);
            Set(owner, "scroller", scroller);
            return scroller;
        }

        /// <summary>A product or picture row: its select button shows its state in its image; the out-of-stock badge starts hidden.</summary>
        static GameObject ResultCell<T>() where T : Component
        {
            var cell = Node(typeof(T).Name, null, typeof(RectTransform)).AddComponent<T>();
            Field<Button>(cell, "seSelectBtn", cell.transform).gameObject.AddComponent<Image>();
            Part(cell, "outofStore_img", cell.transform).SetActive(false);
            return cell.gameObject;
        }

        // ---- the main menu's list ----

        static GameObject CatalogueMenuList()
        {
            var suites = Node("MainMenuScrollerView", null, typeof(RectTransform)).AddComponent<FurnitureSuitController>();
            Scroller(suites, 1080, 1920);
            Set(suites, "furnitureSuitPrefab", CellPrefab("CellFurnitureSuit"));
            Set(suites, "productCellViewPrefab", CellPrefab("CellProductSearch"));
            Set(suites, "pictureCellViewPrefab", CellPrefab("CellPictureSearch"));
            Set(suites, "ScroHotbannerPrefab", CellPrefab("ScrHotBannerBg"));
            Set(suites, "MiddleBtnPrefab", CellPrefab("MiddleBtnBg"));
            return suites.gameObject;
        }

        /// <summary>The banner row: its own horizontal scroller of banners and the dots under it.</summary>
        static GameObject HotBannerCell()
        {
            var cell = Node("ScrHotBannerBg", null, typeof(RectTransform), typeof(ScrHotBannerBg));
            var banners = cell.AddComponent<HotBannerViewScrollerControl>();
            var scroller = Scroller(banners, 1080, 487);
            scroller.scrollDirection = EnhancedScroller.ScrollDirectionEnum.Horizontal;
            Set(cell.GetComponent<ScrHotBannerBg>(), "scroller", scroller);
            Set(cell.GetComponent<ScrHotBannerBg>(), "hotBannerViewControl", banners);
            Set(banners, "singleHotBannerViewPrefab", CellPrefab("HotBannerView"));
            Set(banners, "pointPrefab", Prefab("Prefabs/HotBannerPoint"));
            Set(banners, "pointList", new System.Collections.Generic.List<GameObject>());
            return cell;
        }

        // ---- MainUI's catalogue panels ----

        /// <summary>Called from the shop scene: the loaders and the catalogue's panels under MainUI.</summary>
        static void Catalogue(MainUI main)
        {
            // the loaders stay active when AR hides the portrait canvas
            Node("Loaders", null, typeof(Threads), typeof(TextureLoad), typeof(ProductInfoParse));

            var brands = Part(main, "Brand_select_UI", main.transform).AddComponent<BrandScrollerViewCtrl>();
            Scroller(brands, 1080, 1600);
            Set(brands, "cellPrefab", CellPrefab("CellStoreSearch"));
            brands.cellSize = 300;

            var store = Part(main, "Store_Detail_UI", main.transform).AddComponent<StoreDestailControl>();
            Scroller(store, 1080, 1200);
            ResultLists(store);

            var areas = Part(main, "Area_classify_UI", main.transform).AddComponent<AreaClassifyUI3>();
            Part(areas, "mContentContainer", areas.transform);
            Set(areas, "mFirstClassifyUIList", new System.Collections.Generic.List<FirstClassifyUI3>());
            Set(areas, "mSecondClassifyItemList3", new System.Collections.Generic.List<SecondClassifyItemList3>());

            var results = Part(main, "Area_result_ProductUI", main.transform).AddComponent<AreaSearchControl>();
            Scroller(results, 1080, 1600);
            ResultLists(results);
            results.cellSize = 260;

            // the store list before SearchManger, so that its Start runs before Init hides it
            var stores = Node("storeSearchUi", Part(main, "Search_UI", main.transform).transform, typeof(RectTransform)).AddComponent<StoreSearchControl>();
            var search = main.Search_UI.AddComponent<SearchManger>();
            Set(search, "input_Field", Typed(search, "key_word", "input_Field", search.transform));
            var products = Node("productSearchUi", search.transform, typeof(RectTransform)).AddComponent<ProductSearchControl>();
            Set(search, "productSearchUi", products);
            Scroller(products, 1080, 1600);
            ResultLists(products);
            products.cellSize = 260;
            Set(search, "storeSearchUi", stores);
            Scroller(stores, 1080, 1600);
            Set(stores, "cellPrefab", CellPrefab("CellStoreSearch"));
            stores.cellSize = 300;

            var suite = Part(main, "Welvora_Detail_UI", main.transform).AddComponent<WelvoRaDetail>();
            Set(suite, "content", Node("content", suite.transform, typeof(RectTransform)).transform);
            Set(suite, "singleFurniture_Prefab", Prefab("Prefabs/SingleFurniture"));

            // the scan / code / banner details are the shop's Product_Detail_UI and Picture_Detail_UI; the result rows slide theirs in
            main.Product_Detail_UI.GetComponent<ProductDetails>().type = ProductDetails.ProductDetailsType.productScan;
            main.Picture_Detail_UI.GetComponent<PictureDetails>().type2 = PictureDetails.PictureDetailsType.pictureScan;
            var productSlide = Part(main, "Search_Product_detail_UI", main.transform).AddComponent<ProductDetails>();
            Field<Button>(productSlide, "DetailBackbtn", productSlide.transform);
            Field<Button>(productSlide, "productmask", productSlide.transform).gameObject.SetActive(false);
            productSlide.transform.localPosition = new Vector3(0, -2330, 0);
            var pictureSlide = Part(main, "Search_Picture_detail_UI", main.transform).AddComponent<PictureDetails>();
            Field<Button>(pictureSlide, "DetailBackbtn", pictureSlide.transform);
            Field<Button>(pictureSlide, "picturemask", pictureSlide.transform).gameObject.SetActive(false);
            pictureSlide.transform.localPosition = new Vector3(0, -2330, 0);
            // the panels opened from the menu's list wake when first opened
            foreach (Component panel in new Component[] { brands, store, areas, results, search, suite }) panel.gameObject.SetActive(false);
        }

        /// <summary>A list of product and picture rows: its cell prefabs by the field names the owner has.</summary>
        static void ResultLists(Component owner)
        {
            foreach (var (field, path) in new[] { ("productCellViewPrefab", "CellProductSearch"), ("pictureCellViewPrefab", "CellPictureSearch"), ("cellPrefab", "CellProductSearch") })
                if (owner.GetType().GetField(field) != null) Set(owner, field, CellPrefab(path));
        }

        /// <summary>A suite's product row: its name, the arrow button, and the drop-down with the product's fields.</summary>
        static GameObject SingleFurnitureRow()
        {
            var row = Node("SingleFurniture", null, typeof(RectTransform)).AddComponent<SingleFurniture>();
            Field<Button>(row, "comboBox_btn", row.transform).gameObject.AddComponent<Image>();
            Field<Text>(row, "subProductName", row.transform);
            var box = Part(row, "comboBox", row.transform);
            foreach (var field in new[] { "productType", "productMaterial", "productSize", "productDes" }) Field<Text>(row, field, box.transform);
            box.SetActive(false);
            return row.gameObject;
        }

        /// <summary>A category's sub-category buttons (five a line, up to fifteen).</summary>
        static GameObject SecondClassifyList()
        {
            var list = Node("SecondSubClassifyUI3", null, typeof(RectTransform), typeof(LayoutElement)).AddComponent<SecondClassifyItemList3>();
            var buttons = new System.Collections.Generic.List<AreaClassifyBtnClick>();
            for (int i = 0; i < 15; i++)
            {
                var button = Node("Classify" + i, list.transform, typeof(RectTransform), typeof(Button)).AddComponent<AreaClassifyBtnClick>();
                Set(button, "classifyBtn", button.GetComponent<Button>());
                Field<Text>(button, "buttontext", button.transform);
                buttons.Add(button);
            }
            Set(list, "mAreaClassifyBtnList", buttons);
            return list.gameObject;
        }
    }
}
