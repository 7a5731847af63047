/*
 * End-to-end checks of the shop screens: main-menu banners and suites, brands and stores,
 * categories, the two search tabs, result rows, detail screens, code entry and AR click counting.
 * Each check builds a command script of click, drag, type, dump, wait, network, key and scene
 * steps. It runs the script through AppRun and asserts on the printed dumps, the request URLs and
 * the stub server's log. A dump prints a node tree, indenting two spaces per level, with text
 * quoted, images in angle brackets and inputs as [input: ...]. Data gives a check an edited copy
 * of the server data, served by a separate stub instance.
 */
using System.IO;
using System.Text.Json.Nodes;
using Xunit;

namespace ElraNix.Tests
{
    public class CatalogueTests
    {
        /// <summary>
        /// M is the main UI root; Banner is the cloned hot-banner cell inside the main menu's
        /// scrolling list.
        /// </summary>
        const string M = "ui_root/VerticalCanvas/MainUI", List = M + "/Main_menu_UI/MainMenuScrollerView", Banner = List + "/Container/ScrHotBannerBg(Clone)";
        const string S = M + "/Search_UI", Products = S + "/productSearchUi", Note = M + "/Wrong_code_news/Wrong_code_newsText";

        /// <summary>The shop from scene Loading, past the welcome pages (seen for this version).</summary>
        static string Run(string commands, string serverData = null)
        {
            // A fresh folder per call, so preferences and saved state never leak between checks.
            var data = Directory.CreateTempSubdirectory("elranix").FullName;
            File.WriteAllText(Path.Combine(data, "playerprefs.txt"), "ShowWelcomeUIVersion=2.25\n");
            // The leading wait lets the shop scene load, and the trailing quit ends the app so
            // AppRun's read returns; every command passed in must end with a newline, since
            // scripts are joined by plain concatenation.
            return AppRun.Run("wait 1\n" + commands + "quit\n", data, "Loading", serverData: serverData);
        }

        /// <summary>The server's data changed by edit, in a file of its own.</summary>
        internal static string Data(System.Action<JsonNode> edit)
        {
            var json = JsonNode.Parse(File.ReadAllText(Path.Combine(AppRun.Root, "stubs/Server/data.json")));
            edit(json);
            // Every call writes to a new temporary path, and AppRun keys servers by that path, so
            // each call starts one more stub server.
            var path = Path.Combine(Directory.CreateTempSubdirectory("elranix").FullName, "data.json");
            File.WriteAllText(path, json.ToJsonString());
            return path;
        }

        /// <summary>
        /// Assumes the search screen is already open.
        /// </summary>
        static string Search(string keyword) => $"type {S}/input_Field {keyword}\nclick {S}/search_Btn\nwait 1\n";

        [Fact]
        public void HotBannersAdvanceByThemselvesAndBySwipeAndOpenTheirDetail()
        {
            // After four seconds the banner advances by itself, a left drag moves it on, and a
            // right drag moves it back; each state is dumped before the next command.
            var output = Run($"wait 4\ndump {Banner}/pointGroup\ndrag {Banner} -300 0\nwait 1\ndump {Banner}/pointGroup\ndrag {Banner} 300 0\nwait 1\n"
                + $"dump {Banner}/pointGroup\nclick {Banner}/Container/[HotBannerView]\nwait 1\ndump {M}/Product_Detail_UI\n");
            // Five page points, with colorPoint under the current one: the second after the
            // automatic advance, the third after the left drag, and the second again after the
            // right drag.
            Assert.Contains("pointGroup\n  Point(Clone)\n  Point(Clone)\n    colorPoint\n  Point(Clone)\n  Point(Clone)\n  Point(Clone)\n> drag", output);
            Assert.Contains("pointGroup\n  Point(Clone)\n  Point(Clone)\n  Point(Clone)\n    colorPoint\n  Point(Clone)\n  Point(Clone)\n> drag", output);
            Assert.Contains("pointGroup\n  Point(Clone)\n  Point(Clone)\n    colorPoint\n  Point(Clone)\n  Point(Clone)\n  Point(Clone)\n> click", output);
            Assert.Contains("product_Name \"真皮转角沙发\"", output);

            // With the banners replaced by a picture code and then a product code, the first
            // banner is a picture, so clicking it opens the picture detail instead.
            var picture = Run($"click {Banner}/Container/[HotBannerView]\nwait 1\ndump {M}/Picture_Detail_UI\n", Data(d => d["banners"] = new JsonArray("PIC03", "P003")));
            Assert.Contains("Picture_Detail_UI\n", picture);
            Assert.Contains("product_Name \"莫奈睡莲\"", picture);
        }

        [Fact]
        public void SuitesPageOnDragThenTellTheEndAndASuiteOpensOneRowAtATime()
        {
            // Three downward drags page the suite list to its end; the suite is then opened, rows
            // are toggled, and it is closed and opened again.
            var output = Run($"drag {List} 0 3000\nwait 1\ndrag {List} 0 3000\nwait 1\ndrag {List} 0 3000\ndump {M}/Wrong_code_news\ndump {Note}\ndump {List}/Container/[Product] 岩板圆茶几\n"
                + $"click {List}/Container/CellFurnitureSuit(Clone)\nwait 1\ndump {M}/Welvora_Detail_UI\nclick {M}/Welvora_Detail_UI/content/SingleFurniture0/comboBox_btn\n"
                + $"dump {M}/Welvora_Detail_UI/content\nclick {M}/Welvora_Detail_UI/content/SingleFurniture0/comboBox_btn\nclick {M}/Welvora_Detail_UI/content/SingleFurniture1/comboBox_btn\ndump {M}/Welvora_Detail_UI/content\n"
                + $"click {M}/Welvora_Detail_UI/back_Btn\nwait 1\nclick {List}/Container/CellFurnitureSuit(Clone)\nwait 1\ndump {M}/Welvora_Detail_UI/content\n");
            Assert.Contains("gethotproductlist?from=12&to=19", output);
            Assert.Contains("\n[Product] 岩板圆茶几\n  productName_text \"岩板圆茶几\"", output);   // hot item 16, on the second page
            Assert.Contains("Wrong_code_newsText \"已经没有更多数据了！\"", output);
            Assert.Contains("suitName_text \"北欧客厅套装\"", output);
            Assert.Contains("  suitIcon <>\n", output);   // the suite cell's picture
            // Rows start closed: the toggle shows downImage and the fields are absent.
            Assert.Contains("content\n    SingleFurniture0\n      comboBox_btn <downImage>\n      subProductName \"北欧布艺三人沙发\"\n    SingleFurniture1\n", output);
            // After one click the first row shows upImage with its fields, and the dump ends at
            // the next command, so the second row stays closed.
            Assert.Contains("content\n  SingleFurniture0\n    comboBox_btn <upImage>\n    subProductName \"北欧布艺三人沙发\"\n    comboBox\n      productType \"MY-SF01\"\n      productMaterial \"布艺\"\n      productSize \"长210×宽90×高85 (cm)\"\n      productDes \"可拆洗棉麻面料\"\n> click", output);
            Assert.Contains("    subProductName \"白橡木茶几\"\n    comboBox\n      productType \"MY-CJ01\"", output);
            // Splitting the last dump on the row name yields two pieces only when it occurs
            // exactly once, so reopening the suite must not add its rows twice.
            Assert.Equal(2, output.Substring(output.LastIndexOf("> dump")).Split("SingleFurniture0").Length);   // opened again: its rows once
        }

        [Fact]
        public void BrandsPageAndAStoreShowsItsDetailsAndProductsUntilBack()
        {
            var brands = M + "/Brand_select_UI";
            var store = M + "/Store_Detail_UI";
            // Pages the store list, opens a store, switches its picture size, pages its products
            // and goes back.
            var output = Run($"click goto_brandSelsectUI_btn\nwait 1\ndrag {brands} 0 3000\nwait 1\ndump {brands}/Container\nclick {brands}/Container/CellStoreSearch(Clone)\nwait 1\n"
                + $"dump {store}\nclick little_image_btn\ndump {store}\ndrag {store} 0 3000\nwait 1\ndump {store}/Container\nclick {store}/back_Btn\nwait 1\ndump {M}\n");
            Assert.Contains("storeName \"书香家具\"", output);
            Assert.Contains("storeName \"墨韵画廊\"", output);   // seller 12, from the second page
            // The store header in dump order, with the small-picture button shown first.
            Assert.Contains("storeName \"木言家居\"\n  storePhoneBtn\n  storePhone_text \"0571-88000101\"\n  StoreDescribe \"原木风格整体家居\"\n  storeDescribe_big \"原木风格整体家居\"\n  little_image_btn\n", output);
            // After the small-picture button is clicked, the big one takes its place.
            Assert.Contains("  big_image_btn\n", output);
            Assert.Contains("getproductlist?brandid=S01&from=11&to=18", output);
            Assert.Contains("  [Product] 原木台灯\n", output);
            Assert.Contains("  [Picture] 几何抽象画\n", output);
            // Only the text after the last dump command is checked, so the closed store screen
            // must be gone from the main UI.
            Assert.DoesNotContain("Store_Detail_UI", output.Substring(output.LastIndexOf("> dump")));

            // pages whose request failed are asked for again, the first ones too
            var failed = Run($"network none\nclick goto_brandSelsectUI_btn\nwait 1\nnetwork wifi\ndrag {brands} 0 3000\nwait 1\nnetwork none\ndrag {brands} 0 3000\nwait 1\nnetwork wifi\ndrag {brands} 0 3000\nwait 1\n"
                + $"network none\nclick {brands}/Container/CellStoreSearch(Clone)\nwait 1\nnetwork wifi\ndrag {store} 0 3000\nwait 1\nnetwork none\ndrag {store} 0 3000\nwait 1\nnetwork wifi\ndrag {store} 0 3000\nwait 1\n");
            Assert.Contains("getsellerlist?from=1&to=20", failed);
            // Three pieces mean the URL is printed exactly twice: the request that failed offline
            // and the one repeated once online.
            Assert.Equal(3, failed.Split("getsellerlist?from=13&to=32").Length);
            Assert.Contains("getproductlist?brandid=S01&from=1&to=8", failed);
            Assert.Equal(3, failed.Split("getproductlist?brandid=S01&from=9&to=16").Length);
        }

        [Fact]
        public void CategoriesOpenTheirSubCategoriesAndTheirResultsOrTheEmptyPicture()
        {
            const string tree = M + "/Area_classify_UI/mContentContainer", results = M + "/Area_result_ProductUI";
            // Opens a category row and a sub-category that holds pictures, goes back, then pages
            // through a furniture sub-category with one page fetched offline.
            var output = Run($"click goto_areaclassifyUI_btn\nwait 1\nclick {tree}/CommonSubClassifyUI(Clone)\ndump {tree}\nclick {tree}/客厅_itemlist/Classify3\nwait 1\ndump {results}\n"
                + $"click {results}/back_Btn\nwait 1\nclick {tree}/客厅_itemlist/Classify0\nwait 1\ndrag {results} 0 3000\nwait 1\ndrag {results} 0 3000\nwait 1\n"
                + $"network none\ndrag {results} 0 3000\nwait 1\nnetwork wifi\ndrag {results} 0 3000\nwait 1\ndump {results}/Container\nclick {results}/back_Btn\nwait 1\n"
                + $"click {tree}/CommonSubClassifyUI(Clone)\ndump {tree}\n");
            Assert.Contains("mText \"客厅\"\n  客厅_itemlist\n    Classify0\n      buttontext \"沙发\"\n    Classify1\n      buttontext \"茶几\"\n    Classify2\n      buttontext \"电视柜\"\n    Classify3\n      buttontext \"装饰画\"\n  CommonSubClassifyUI(Clone)\n    mImage <>\n    mText \"卧室\"", output);   // its icon loaded
            Assert.Contains("class_word \"装饰画\"\n  _content\n  Container\n    [Picture] 山水横幅\n", output);   // pictures show as pictures
            // The place and type are sent percent-encoded in the query.
            Assert.Contains("searcharea?place=%e5%ae%a2%e5%8e%85&type=%e6%b2%99%e5%8f%91&from=11&to=13", output);
            Assert.Contains("  [Product] 小户型沙发床\n", output);
            Assert.Equal(3, output.Split("&from=12&to=14").Length);   // a failed page is asked for again
            Assert.DoesNotContain("客厅_itemlist", output.Substring(output.LastIndexOf("> dump")));   // the row closes again

            // With the server's product list emptied, an offline request shows the network notice,
            // and an online one finds nothing.
            var none = Run($"click goto_areaclassifyUI_btn\nwait 1\nclick {tree}/CommonSubClassifyUI(Clone)\nnetwork none\nclick {tree}/客厅_itemlist/Classify0\nwait 0.5\ndump {Note}\n"
                + $"click {results}/back_Btn\nwait 1\nnetwork wifi\nclick {tree}/客厅_itemlist/Classify1\nwait 1\ndump {M}/wrong_code_image\n", Data(d => d["products"].AsArray().Clear()));
            Assert.Contains("Wrong_code_newsText \"网络连接错误！\"", none);
            // The empty picture is printed right after its own dump command, so it is present once
            // a sub-category has no results.
            Assert.Contains("> dump " + M + "/wrong_code_image\nwrong_code_image\n", none);
        }

        [Fact]
        public void SearchNeedsAKeywordAndEachTabSearchesPagesAndClearsTheOther()
        {
            // Checks in order: the empty keyword, a product search and its next page, the store
            // tab, three store searches (one paged offline then online), and back to the product
            // tab; one store icon is marked missing on the server.
            var output = Run($"click goto_searchUI_btn\nwait 1\nclick {S}/productBtn\nclick {S}/search_Btn\ndump {Note}\n" + Search("沙发") + $"drag {Products} 0 3000\nwait 1\ndump {Products}/Container\n"
                + $"click {S}/storeBtn\ndump {S}\n" + Search("家居") + $"dump {S}/storeSearchUi/Container\n" + Search("北岸") + $"dump {S}/storeSearchUi/Container\n"
                + Search("市") + $"network none\ndrag {S}/storeSearchUi 0 3000\nwait 1\nnetwork wifi\ndrag {S}/storeSearchUi 0 3000\nwait 1\ndump {S}/storeSearchUi/Container\nclick {S}/productBtn\ndump {S}\n",
                Data(d => d["missing"].AsArray().Add("S01.png")));
            Assert.Contains("Wrong_code_newsText \"请输入搜索关键词！\"", output);
            Assert.DoesNotContain("NullReferenceException", output);   // the product tab first
            Assert.Contains("search?type=product&keyword=%e6%b2%99%e5%8f%91&from=11&to=20", output);
            Assert.Contains("  [Product] 小户型沙发床\n", output);
            // Switching to the store tab clears the keyword and shows an empty store list, with no
            // product results.
            Assert.Contains("Search_UI\n  storeSearchUi\n    _content\n    Container\n  input_Field [input: \"\"]\n  back_Btn", output);
            Assert.Contains("storeName \"木言家居\"", output);
            // Each piece after a dump command is cut where the next command is echoed, so piece n
            // holds only the n-th store dump.
            var stores = System.Array.ConvertAll(output.Split($"> dump {S}/storeSearchUi/Container"), d => d.Split("\n> ")[0]);   // 1: 家居, 2: 北岸, 3: 市
            Assert.Contains("storeName \"北岸家具\"", stores[2]);
            Assert.Contains("store_icon <>", stores[2]);   // the row whose icon failed shows the next store's
            Assert.Contains("storeName \"墨韵画廊\"", stores[3]);   // a failed page is asked for again
            // Going back to the product tab clears the keyword and the store results in the same
            // way.
            Assert.Contains("Search_UI\n  input_Field [input: \"\"]\n  productSearchUi\n    ScrollView_Search\n    _content\n    Container\n  back_Btn", output);
        }

        [Fact]
        public void ResultRowsTellOfflineAndUnderReviewAndOpenOnlineItems()
        {
            var output = Run($"click goto_searchUI_btn\nwait 1\n" + Search("胡桃木") + $"dump {Products}/Container\nclick {Products}/Container/[Product] 胡桃木茶几/product_icon_image_Btn\ndump {Note}\nwait 1\n"
                + Search("复古") + $"click {Products}/Container/[Product] 复古绒面沙发/product_icon_image_Btn\ndump {Note}\nwait 1\n"
                + Search("黑白") + $"click {Products}/Container/[Picture] 黑白摄影/product_icon_image_Btn\ndump {Note}\nwait 1\n"
                + Search("夜景") + $"click {Products}/Container/[Picture] 城市夜景/product_icon_image_Btn\ndump {Note}\nwait 1\n"
                + Search("北欧布艺") + $"click {Products}/Container/[Product] 北欧布艺三人沙发/product_icon_image_Btn\nwait 1\ndump {M}/Search_Product_detail_UI\n");
            // Three pieces per notice mean that exactly two of the clicked rows show each notice.
            Assert.Equal(3, output.Split("Wrong_code_newsText \"该商品已下架 !\"").Length);
            Assert.Equal(3, output.Split("Wrong_code_newsText \"商品在审核中 !\"").Length);
            // The first row's select button is followed directly by its name, so no badge node
            // sits between them.
            Assert.Contains("[Product] 胡桃木茶几\n    seSelectBtn <NoSelectedSp>\n    productName_text", output);   // no out-of-stock badge
            Assert.Contains("product_Name \"北欧布艺三人沙发\"", output);
        }

        [Fact]
        public void DetailsShowEveryFieldTheLongerSideFirstAndSlideInAndOut()
        {
            // The first product's size is stored with the width first, and one picture's small
            // image is marked missing.
            var data = Data(d => { d["products"][0]["size"] = new JsonArray(90, 210, 85); d["missing"].AsArray().Add("PIC01_s.jpg"); });
            var output = Run($"click goto_searchUI_btn\nwait 1\n" + Search("北欧布艺") + $"click {Products}/Container/[Product] 北欧布艺三人沙发/product_icon_image_Btn\nwait 1\n"
                + $"dump {M}/Search_Product_detail_UI\nkey escape\nwait 1\ndump {M}/Search_Product_detail_UI\n" + Search("山水")
                + $"dump {Products}/Container/[Picture] 山水横幅/product_icon_image\nclick {Products}/Container/[Picture] 山水横幅/product_icon_image_Btn\nwait 1\ndump {M}/Search_Picture_detail_UI\nclick {M}/Search_Picture_detail_UI/picturemask\ndump {M}/Search_Picture_detail_UI\n"
                + "scene Loading\nwait 1\nclick goto_searchUI_btn\nwait 1\n" + Search("山水") + $"click {Products}/Container/[Picture] 山水横幅/product_icon_image_Btn\nwait 1\ndump {M}/Search_Picture_detail_UI\n", data);
            // Stored [90, 210, 85] prints as length 210, width 90, height 85: the longer side
            // leads whatever the stored order.
            Assert.Contains("Search_Product_detail_UI\n  DetailBackbtn\n  productmask\n  icon_Image <>\n  product_Name \"北欧布艺三人沙发\"\n  storeAddres \"杭州市西湖区文三路101号\"\n  Seller \"木言家居\"\n"
                + "  product_Type \"MY-SF01\"\n  product_Material \"布艺\"\n  product_Size \"长210×宽90×高85 (mm)\"\n  product_Description \"可拆洗棉麻面料\"\n  store_phone_text \"0571-88000101\"\n  store_mobile_text \"139-0000-0101\"\n  likeNum \"36\"\n", output);
            Assert.Contains("Search_Product_detail_UI\n  DetailBackbtn\n  icon_Image", output);   // the back key slid it out: no mask
            // Picture details open with their mask while sliding in.
            Assert.Contains("Search_Picture_detail_UI\n  DetailBackbtn\n  picturemask\n", output);
            Assert.Contains("product_Name \"山水横幅\"", output);
            // A picture size has no depth, only width and height.
            Assert.Contains("product_Size \"宽120×高60 (mm)\"", output);
            Assert.Contains("\nproduct_icon_image <shibai>\n", output);   // the row's picture failed: the fallback
            Assert.Contains("Search_Picture_detail_UI\n  DetailBackbtn\n  style_text", output);
            Assert.Contains("style_text \"中式\"", output);   // the style in its own text, the shape as the type
            Assert.Contains("product_Type \"横版\"", output);
            Assert.DoesNotContain("same key has already been added", output);   // the shop opened again: its detail screens register anew
            // The last dump comes after the shop scene was loaded a second time, so the detail
            // still fills in there.
            Assert.Contains("product_Type \"横版\"", output.Substring(output.LastIndexOf("> dump")));
        }

        [Fact]
        public void CodeEntryChecksTheLengthAndOpensOrTellsOfflineAndUnknownCodes()
        {
            // Runs a code that is too short, a valid one that opens its detail, one for an offline
            // item and one for an unknown item, waiting for each notice before the next step.
            var output = Run($"type code_input P001\nclick code_ok_Btn\ndump {M}/Main_menu_UI/Wrong_code_news\nwait 1\ntype code_input 6901000001\nclick code_ok_Btn\nwait 1\ndump {M}/Product_Detail_UI\n"
                + $"click {M}/Product_Detail_UI/back_Btn\nwait 1\ntype code_input 6901000005\nclick code_ok_Btn\ndump {Note}\nwait 2\ntype code_input 6901000009\nclick code_ok_Btn\ndump {Note}\nwait 2\ndump {M}\n");
            // The short-code notice appears under the main menu's own notice node, not the shared
            // one.
            Assert.Contains("Wrong_code_newsText \"请输入正确的识别码\"", output);
            Assert.Contains("Product_Detail_UI\n", output);
            Assert.Contains("product_Name \"北欧布艺三人沙发\"", output);
            Assert.Contains("Wrong_code_newsText \"商品已经下架，请联系商家处理！\"", output);
            Assert.Contains("Wrong_code_newsText \"产品信息错误 ！\"", output);
            Assert.DoesNotContain("产品信息错误", output.Substring(output.LastIndexOf("> dump")));   // the text hides with its notice
        }

        [Fact]
        public void ViewingAProductInARCountsItsClick()
        {
            // Ticks one result and presses the chosen-items box's AR button.
            Run($"click goto_searchUI_btn\nwait 1\n" + Search("升降书桌") + $"click {Products}/Container/[Product] 升降书桌/seSelectBtn\nclick ui_root/VerticalCanvas/SelectedCellManager/seeBtn\nwait 2\n");
            // The server log is shared by all checks in the process; the trailing space in the
            // pattern keeps longer codes that start the same way from matching.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(AppRun.ServerLog, "clickproduct\\?code=P024 "));
        }

        [Fact]
        public void SearchMissShowsTheEmptyPictureAndAStoreSearchHitOpensTheStore()
        {
            var output = Run($"click goto_searchUI_btn\nwait 1\n" + Search("不存在的") + $"dump {M}/wrong_code_image\nclick {S}/storeBtn\n" + Search("墨韵")
                + $"click {S}/storeSearchUi/Container/CellStoreSearch(Clone)\nwait 1\ndump {M}/Store_Detail_UI/Container\n");
            Assert.Contains("> dump " + M + "/wrong_code_image\nwrong_code_image\n", output);
            Assert.Contains("Container\n  [Picture] 莫奈睡莲\n", output);
            Assert.Contains("  [Picture] 城市夜景\n", output);
        }
    }
}
