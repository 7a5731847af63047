/*
 * End-to-end checks of the favourites list: keeping items from search, detail screens and suites,
 * listing products and pictures newest first, deleting with confirmation, the choice rules for the
 * AR view, row actions, and reopening the shop. Keep searches, ticks rows, adds them through the
 * chosen-items box and unticks them again. Open goes from the main menu to the list, Choose ticks
 * list rows, and Dumps splits the output per dump. Passing one data folder to several Run calls
 * keeps favourites across app restarts, which several checks rely on.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace ElraNix.Tests
{
    public class FavouritesTests
    {
        /// <summary>
        /// Rows ends with a slash so a row name can be appended directly.
        /// </summary>
        const string M = "ui_root/VerticalCanvas/MainUI", Note = M + "/Wrong_code_news/Wrong_code_newsText", Rows = M + "/Forder_UI/mScrollerMenu/Container/";
        /// <summary>
        /// View presses the AR button, dumps the notice it caused and waits for the notice to
        /// clear.
        /// </summary>
        const string Open = "click goto_mainmenuUI_btn\nwait 1\nclick goto_forderUI_btn\nwait 1\n", View = "click viewARFurnitureBtn\ndump " + Note + "\nwait 1\n";

        /// <summary>A data folder where the welcome pages were seen for this version, so the shop opens at its menu.</summary>
        static string Seen()
        {
            var data = Directory.CreateTempSubdirectory("elranix").FullName;
            File.WriteAllText(Path.Combine(data, "playerprefs.txt"), "ShowWelcomeUIVersion=2.25\n");
            return data;
        }

        /// <summary>
        /// Without a folder each run gets a fresh one, so nothing kept in it survives that run.
        /// </summary>
        static string Run(string commands, string data = null, string serverData = null) => AppRun.Run("wait 1\n" + commands + "quit\n", data ?? Seen(), "Loading", serverData: serverData);

        static string Search(string keyword) =>
            $"click goto_mainmenuUI_btn\nwait 1\nclick goto_searchUI_btn\nwait 1\ntype {M}/Search_UI/input_Field {keyword}\nclick {M}/Search_UI/search_Btn\nwait 1\n";

        /// <summary>Keeps the found rows (e.g. "[Product] 懒人沙发") through the chosen-items box, then unticks them.</summary>
        static string Keep(string keyword, params string[] rows)
        {
            // The same clicks are replayed after adding, to untick the rows so that no choice
            // carries into later steps.
            var tick = string.Concat(System.Array.ConvertAll(rows, r => $"click {M}/Search_UI/productSearchUi/Container/{r}/seSelectBtn\n"));
            return Search(keyword) + tick + "click ui_root/VerticalCanvas/SelectedCellManager/addFavoriteBtn\nwait 1\n" + tick;
        }

        /// <summary>What each dump printed, in order (index 0: the output before the first).</summary>
        static string[] Dumps(string output) => System.Array.ConvertAll(output.Split("> dump "), d => d.Split("\n> ")[0]);

        /// <summary>
        /// Ticks rows of the favourites list itself, unlike Keep, which ticks search results.
        /// </summary>
        static string Choose(params string[] rows) => string.Concat(System.Array.ConvertAll(rows, r => $"click {Rows}{r}/seSelectBtn\n"));

        [Fact]
        public void KeepingFromTheDetailsAndASuiteCountsOnceAndTellsTheServer()
        {
            // Keeps a product from its detail twice, then a picture from its detail, then a suite
            // row from the suite screen.
            var output = Run(Search("棉麻") + $"click {M}/Search_UI/productSearchUi/Container/[Product] 棉麻贵妃沙发/product_icon_image_Btn\nwait 1\n"
                + $"click {M}/Search_Product_detail_UI/addFavorityBtn\ndump {Note}\nwait 1\ndump {M}/Search_Product_detail_UI/likeNum\nclick {M}/Search_Product_detail_UI/addFavorityBtn\ndump {Note}\nwait 1\n"
                + Search("山水") + $"click {M}/Search_UI/productSearchUi/Container/[Picture] 山水横幅/product_icon_image_Btn\nwait 1\nclick {M}/Search_Picture_detail_UI/addFavorityBtn\ndump {Note}\nwait 1\n"
                + $"click goto_mainmenuUI_btn\nwait 1\nclick {M}/Main_menu_UI/MainMenuScrollerView/Container/CellFurnitureSuit(Clone)\nwait 1\n"
                + $"click {M}/Welvora_Detail_UI/content/SingleFurniture1/comboBox_btn\nclick {M}/Welvora_Detail_UI/addFavorityBtn\ndump {Note}\nwait 1\n");
            var dumps = Dumps(output);
            Assert.Contains("\"已收藏成功！\"", dumps[1]);
            // The like count read right after the first keep.
            Assert.Contains("likeNum \"19\"", dumps[2]);
            Assert.Contains("\"亲，之前已经收藏过了！\"", dumps[3]);
            Assert.Contains("\"已收藏成功！\"", dumps[4]);
            Assert.Contains("\"已收藏成功！\"", dumps[5]);
            // The server must have received favorite=1 for each kept code; the user code is left
            // unchecked.
            foreach (var code in new[] { "P010", "PIC01", "P012" })
                Assert.Contains("master/addfavorite?code=" + code + "&favorite=1&userCode=", AppRun.ServerLog);
        }

        [Fact]
        public void TheListShowsProductsAndPicturesNewestFirstAfterARestart()
        {
            var data = Seen();
            // The first run keeps three items and the second run, in the same folder, reads them
            // back.
            Run(Keep("北欧布艺", "[Product] 北欧布艺三人沙发") + Keep("茶几", "[Product] 白橡木茶几") + Keep("山水", "[Picture] 山水横幅"), data);
            var output = Run(Open + $"dump {Rows}\nclick byPictureBtn\nwait 1\ndump {Rows}\n", data);
            var dumps = Dumps(output);
            // The later kept coffee table must come before the sofa, and the product tab must show
            // no pictures.
            Assert.Matches("\\[Product\\] 白橡木茶几\n(.*\n)*  \\[Product\\] 北欧布艺三人沙发\n", dumps[1]);
            Assert.DoesNotContain("[Picture]", dumps[1]);
            Assert.Contains("  [Picture] 山水横幅\n    seSelectBtn <NoSelectedSp>\n    productName_text \"山水横幅\"\n", dumps[2]);
            Assert.DoesNotContain("[Product]", dumps[2]);
        }

        [Fact]
        public void DeleteNeedsAChoiceAsksAndRemovesTheChosenOnes()
        {
            var data = Seen();
            // Checks deleting with nothing chosen, selecting all and then none, choosing two rows,
            // cancelling, and confirming.
            var output = Run(Keep("沙发", "[Product] 原木双人沙发", "[Product] 懒人沙发", "[Product] 单人休闲沙发") + Open + $"click delete_btn\ndump {Note}\nwait 1\n"
                + "click select_all_btn\ndump select_product_num_text\nclick select_all_btn\ndump select_product_num_text\n"
                + Choose("[Product] 懒人沙发", "[Product] 原木双人沙发") + "click delete_btn\ndump ensureDeleteUi\nclick cancleBtn\nclick delete_btn\nclick oKBtn\nwait 1\n"
                + $"dump {Rows}\ndump select_product_num_text\n", data);
            var dumps = Dumps(output);
            Assert.Contains("\"请选择需要删除的商品!\"", dumps[1]);
            // Select-all counts all three kept rows; the second click clears the count to 0.
            Assert.Contains("select_product_num_text \"3\"", dumps[2]);
            Assert.Contains("select_product_num_text \"0\"", dumps[3]);
            Assert.Contains("ensureDeleteUi\n  oKBtn\n  cancleBtn", dumps[4]);
            Assert.Contains("[Product] 单人休闲沙发", dumps[5]);
            Assert.DoesNotContain("懒人沙发", dumps[5]);
            Assert.DoesNotContain("原木双人沙发", dumps[5]);
            Assert.Contains("select_product_num_text \"0\"", dumps[6]);
            // Removing an item also sends favorite=0 to the server.
            Assert.Contains("master/addfavorite?code=P008&favorite=0&userCode=", AppRun.ServerLog);
            // A third run in the same folder shows that the deletion was saved.
            var again = Run(Open + $"dump {Rows}\n", data);
            Assert.Contains("[Product] 单人休闲沙发", again);
            Assert.DoesNotContain("原木双人沙发", again);
        }

        [Fact]
        public void ViewingInArChecksTheChoiceThenOpensTheArViewWithIt()
        {
            // Six sofas, so select-all exceeds the five-item limit.
            string[] six = { "[Product] 北欧布艺三人沙发", "[Product] 原木双人沙发", "[Product] 真皮转角沙发", "[Product] 单人休闲沙发", "[Product] 复古绒面沙发", "[Product] 模块组合沙发" };
            // Checks in order: nothing chosen, more than five, an offline item, a mix of furniture
            // and picture, and finally two valid products.
            var output = Run(Keep("沙发", six) + Keep("山水", "[Picture] 山水横幅") + $"click {M}/Search_UI/productSearchUi/Container/[Picture] 山水横幅/seSelectBtn\nclick {M}/Search_UI/back_Btn\nwait 1\n"
                + Open + View + "click select_all_btn\n" + View + "click select_all_btn\n"
                + Choose("[Product] 复古绒面沙发") + View + Choose("[Product] 复古绒面沙发") + "click byPictureBtn\nwait 1\n" + Choose("[Picture] 山水横幅") + "click byProductBtn\nwait 1\n"
                + Choose("[Product] 真皮转角沙发") + View + "click byPictureBtn\nwait 1\nclick byProductBtn\nwait 1\n" + Choose("[Product] 北欧布艺三人沙发", "[Product] 真皮转角沙发") + "click viewARFurnitureBtn\nwait 2\n");
            var dumps = Dumps(output);
            Assert.Contains("\"请选择需要查看的商品！\"", dumps[1]);   // a picture ticked in search and left there does not count
            Assert.Contains("\"请不要一次选择超过5件!\"", dumps[2]);
            Assert.Contains("\"下架商品不能瞄一瞄!\"", dumps[3]);
            // The picture chosen on the picture tab stays chosen after switching back to products.
            Assert.Contains("\"请不要同时选择家具和壁画！\"", dumps[4]);
            // Two chosen products lead into the AR view, with one model created per code.
            Assert.Contains("loadARContent : SelectedCellManager.selected_product_data_list.Count: 2\ngotoAR\n", output);
            Assert.Contains("createModelInfo: P001\n", output);
            Assert.Contains("createModelInfo: P003\n", output);
        }

        [Fact]
        public void ARowOpensItsDetailOrTellsItIsOfflineAndCallsTheShop()
        {
            // Clicks an offline row, opens a product row, closes it by its mask, calls the shop
            // and opens a picture row.
            var output = Run(Keep("沙发", "[Product] 北欧布艺三人沙发", "[Product] 复古绒面沙发") + Keep("山水", "[Picture] 山水横幅") + Open
                + $"click {Rows}[Product] 复古绒面沙发\ndump {Note}\nwait 1\nclick {Rows}[Product] 北欧布艺三人沙发\nwait 1\ndump {M}/Search_Product_detail_UI\nclick {M}/Search_Product_detail_UI/productmask\nwait 1\n"
                + $"click {Rows}[Product] 北欧布艺三人沙发/store_phone_btn\ndump MakeSureCallUI\nclick callSureBtn\nclick byPictureBtn\nwait 1\nclick {Rows}[Picture] 山水横幅\nwait 1\ndump {M}/Search_Picture_detail_UI\n");
            var dumps = Dumps(output);
            Assert.Contains("\"该商品已下架 !\"", dumps[1]);
            Assert.Contains("productmask\n", dumps[2]);
            Assert.Contains("product_Name \"北欧布艺三人沙发\"", dumps[2]);
            Assert.Contains("calltext \"0571-88000101\"", dumps[3]);
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, @"\[Application.OpenURL\] tel://0571-88000101"));
            Assert.Contains("product_Name \"山水横幅\"", dumps[4]);
        }

        [Fact]
        public void ARowWithoutAStatusTakesClicksAndTheShopOpenedAgainCountsAChoiceOnce()
        {
            // The server data drops the status field from product P008.
            var data = CatalogueTests.Data(d => d["products"].AsArray().First(p => (string)p["code"] == "P008").AsObject().Remove("status"));
            // The shop scene is loaded a second time before anything is kept.
            var output = Run("scene Loading\nwait 1\n" + Keep("懒人", "[Product] 懒人沙发") + Open + $"click {Rows}[Product] 懒人沙发\nclick {Rows}[Product] 懒人沙发/product_icon_image_Btn\nwait 1\n", serverData: data);
            Assert.DoesNotContain("Object reference not set", output);
            // Three pieces mean the choice is logged exactly twice.
            Assert.Equal(3, output.Split("selected_product_data_list==1").Length);   // the first shop's manager no longer hears the choice
        }

        [Fact]
        public void AListOpenedBeforeShowsWhatIsKeptLaterAndADeletedItemMayBeKeptAgain()
        {
            // Opens the list empty, keeps an item and opens it again, deletes the item, keeps it
            // again from search and opens the list a last time.
            var output = Run(Open + $"dump {Rows}\n" + Keep("懒人", "[Product] 懒人沙发") + Open + $"dump {Rows}\n" + Choose("[Product] 懒人沙发") + "click delete_btn\nclick oKBtn\nwait 1\n"
                + Search("懒人") + $"click {M}/Search_UI/productSearchUi/Container/[Product] 懒人沙发/seSelectBtn\nclick ui_root/VerticalCanvas/SelectedCellManager/addFavoriteBtn\ndump {Note}\nwait 1\n" + Open + $"dump {Rows}\n");
            var dumps = Dumps(output);
            Assert.DoesNotContain("[Product]", dumps[1]);
            Assert.Contains("[Product] 懒人沙发", dumps[2]);
            // Keeping a deleted item again counts as a new keep, not as already kept.
            Assert.Contains("\"已收藏成功！\"", dumps[3]);
            Assert.Contains("[Product] 懒人沙发", dumps[4]);
        }
    }
}
