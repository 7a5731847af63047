/*
 * Caches house data, download records and favourites in two local iBoxDB stores and keeps browse
 * history per user, all through one DBManager that survives scene loads. ConfigData must run
 * before any other DBManager method, because every query goes through db_public or db_user and
 * both stay null until then. House rows hold LitJson text that the Select methods turn back into
 * HouseDetailsData2, and browse history joins to that cache by house id, so a browsed house
 * missing from the cache drops out of the results. Download records are keyed by URL; the
 * GetDownloadProgress methods map a house's images, scene and models to URLs through UrlManager
 * and add up each stored record's length and progress. Saving a favourite also notifies
 * ProductInfoParse and the favourites UI when they exist.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using iBoxDB.LocalServer;
using System;
using System.Data;
using LitJson;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using ElraNix.DataNotConfuser;

namespace ElraNix.Data
{
    /// <summary>
    /// One cached house: id is the table key and jsondata is the serialized HouseDetailsData2 that
    /// Select_AllHouseData and Select_HouseData deserialize with LitJson.
    /// </summary>
    public class DB_Table_HouseData
    {
        public string id;
        public string jsondata;
    }

    /// <summary>
    /// One day of browse history, built by Select_BrowseHouseDetailsDay; it is only added to the
    /// result when szHouseDetails holds at least one house.
    /// </summary>
    public class DayBrowseHouseDetails
    {
        /// <summary>
        /// Holds the first eight digits of a browseTime, which are its year, month and day.
        /// </summary>
        public string mmmmyydd; //20160712
        public List<HouseDetailsData2> szHouseDetails = new List<HouseDetailsData2>();
    }

    //use in download
    public class DB_Table_DownFileInfo
    {
        //下载链接
        public string url;
        //下载保存在本地的名字
        public string filename;
        //下载文件保存的本地路径
        public string localpath;
        //下载进度
        public int downloadprogress;
        //ID
        public int index;
        //下载状态，0：未下载 1：已经下载完成 2：下载错误 3：正在下载中 5：服务器错误
        public int downState;
        //下载文件大小
        public int downloadlength;

        /// <summary>
        /// Only two of the states in the comment above have names here; the other values are stored
        /// as plain ints in downState.
        /// </summary>
        public enum DownState { DownSuccess = 1, DownLoadError = 2 }

        public DB_Table_DownFileInfo()
        {

        }

        /// <summary>
        /// A new record starts in state 0, so Select_DownFile_NeedDown returns it until downState
        /// is set to DownSuccess; url is the table key.
        /// </summary>
        public DB_Table_DownFileInfo(string url, string localpath, string filename)
        {
            this.url = url;
            this.localpath = localpath;
            this.filename = filename;
            this.downloadprogress = 0;
            this.index = 0;
            this.downState = 0;
            this.downloadlength = 0;
        }
    }
    /// <summary>
    /// Owns two iBoxDB stores, a public one for cached property data, download records and the
    /// shop's favourites and a per-user one for browse history, and survives scene loads.
    /// </summary>
    public class DBManager : MonoBehaviour
    {

        /// <summary>
        /// Set in Awake, so with more than one DBManager the last one to wake is the one every
        /// static caller reaches.
        /// </summary>
        public static DBManager instance;

        /// <summary>
        /// The server object owns the store file and is what OnDestroy closes; the AutoBox opened
        /// from it is what every query uses.
        /// </summary>
        private DB server_public = null;
        private DB.AutoBox db_public = null;

        private DB server_user = null;
        private DB.AutoBox db_user = null;

        /// <summary>
        /// DontDestroyOnLoad keeps both stores open across scene changes instead of reopening them
        /// in each scene.
        /// </summary>
        void Awake()
        {

            instance = this;
            DontDestroyOnLoad(gameObject);
           
        }

        // Use this for initialization
        IEnumerator Start()
        {
            // Runs on the first frame; code that needs the stores during another Awake can call
            // ConfigData itself, and the null checks then make this call do nothing.
            ConfigData();
            yield break;
        }

        /// <summary>
        /// 连接数据库
        /// connect to db
        /// </summary>

        public void ConfigData() {
            // Each store is set up once: DB.Root points at its directory before the DB is built,
            // every table is declared with its key column before Open, and only then is the
            // AutoBox opened.
            if (db_public == null)
            {
                //公私分离
                DB.Root(PathManager.GetDBPublicDir());
                server_public = new DB(3);
                server_public.GetConfig().EnsureTable<DB_Table_HouseData>("HouseDataTable", new string[] { "id" });
                // The key is the URL, limited to 200 characters, which is why download rows are
                // updated and deleted by downFile.url.
                server_public.GetConfig().EnsureTable<DB_Table_DownFileInfo>("DownFileTable", new string[] { "url(200)" });
                server_public.GetConfig().EnsureTable<DB_Table_ProductInfo>("ProductInfoTable", new string[] { "id" });
                //收藏的家具与壁画
                server_public.GetConfig().EnsureTable<ProductPara>("FavoriteProductTable", new string[] { "product_id" });
                server_public.GetConfig().EnsureTable<PicturePara>("FavoritePictureTable", new string[] { "pictureId" });
                server_public.MinConfig();
                server_public.GetConfig().DBConfig.FileIncSize = 1;
                db_public = server_public.Open();
            }


            if (db_user == null)
            {
                //公私分离
                DB.Root(PathManager.GetDBUserDir());
                server_user = new DB(1);
                server_user.GetConfig().EnsureTable<DB_Table_Browse>("HouseBrowseTable", new string[] { "id" });
                server_user.MinConfig();
                server_user.GetConfig().DBConfig.FileIncSize = 1;
                db_user = server_user.Open();
            }
        }


        /// <summary>
        /// Closes whichever stores were opened; the null checks cover a manager destroyed before
        /// ConfigData ran.
        /// </summary>
        void OnDestroy()
        {
            if (server_public != null)
            {
                server_public.Close();
            }
            if (server_user != null)
            {
                server_user.Close();
            }
        }

        /// <summary>
        /// Insert-or-update keyed on house.id: an existing row is replaced in full with the new
        /// jsondata.
        /// </summary>
        public void UpdateHouseData(DB_Table_HouseData house)
        {
            if (HaveHouseData(house))
            {
                db_public.Update("HouseDataTable", house.id, house);
            }
            else
            {
                Insert_HouseData(house);
            }
        }

        /// <summary>
        /// 判断楼盘数据是否在楼盘缓存数据中
        /// </summary>
        /// <param name="house"></param>
        /// <returns></returns>
        private bool HaveHouseData(DB_Table_HouseData house)
        {
            // True when at least one row has this id; because id is the key, the count is 0 or 1.
            return db_public.SelectCount("from HouseDataTable where id == ?", house.id) == 0 ? false : true; ;
        }

        /// <summary>
        /// 插入楼盘数据
        /// insert房屋数据
        /// </summary>
        /// <param name="house"></param>
        public void Insert_HouseData(DB_Table_HouseData house)
        {
            // Insert fails on an id that already exists, so callers that may repeat an id go
            // through UpdateHouseData.
            db_public.Insert("HouseDataTable", house);
        }

        /// <summary>
        /// 获取楼盘缓存数据
        /// Select权房屋数据
        /// </summary>
        /// <returns></returns>
        public List<HouseDetailsData2> Select_AllHouseData()
        {
            List<HouseDetailsData2> szHouse = new List<HouseDetailsData2>();

            // Rows whose JSON has no house_mes.house_id are left out, so only houses with an id
            // reach the list.
            foreach (var house in db_public.Select<DB_Table_HouseData>("from HouseDataTable"))
            {
                HouseDetailsData2 houseData = JsonMapper.ToObject<HouseDetailsData2>(house.jsondata);
                if (houseData.house_mes.house_id != null)
                {
                    szHouse.Add(houseData);
                }
            }

            return szHouse;
        }

        /// <summary>
        /// 获取单个楼盘数据
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public HouseDetailsData2 Select_HouseData( string id)
        {
            // Returns the first matching row deserialized, or null when the id is not cached;
            // because id is the key there is at most one.
            foreach (var house in db_public.Select<DB_Table_HouseData>("from HouseDataTable where id == ?", id))
            {
                return JsonMapper.ToObject<HouseDetailsData2>(house.jsondata);
            }
            return null;
        }

        /// <summary>
        /// Same lookup as Select_HouseData but returns the raw row with its JSON text left
        /// unparsed.
        /// </summary>
        public DB_Table_HouseData SelectHouseData(string id)
        {
            foreach (var house in db_public.Select<DB_Table_HouseData>("from HouseDataTable where id == ?", id))
            {
                return house;
            }
            return null;
        }

        /// <summary>
        /// 插入浏览历史
        /// </summary>
        /// <param name="browseHouse"> 浏览历史表结构实例化对象</param>
        private void Insert_Browse(DB_Table_Browse browseHouse)
        {
            db_user.Insert("HouseBrowseTable", browseHouse);
        }

        /// <summary>
        /// Removes one house from the history by its key; an id with no row deletes nothing.
        /// </summary>
        public void Delete_BrowseHouseData(string houseId)
        {
            db_user.Delete("HouseBrowseTable", houseId);
        }

        public void Delete_AllBrowseHouseData(string houseId)
        {
            // Deletes every row in the history one key at a time; a failed delete is logged and
            // the loop carries on with the next row.
            List<DB_Table_Browse> szBrowseHouse = Select_BrowseAllData();

            for (int i = 0; i < szBrowseHouse.Count; i++)
            {
                try
                {
                    db_user.Delete("HouseBrowseTable", szBrowseHouse[i].id);
                }
                catch (System.Exception e)
                {
                    Debug.LogError("exception: " + e);
                }

            }
        }

        /// <summary>
        /// 更新浏览时间错数据
        /// </summary>
        /// <param name="houseID"></param>
        public void Update_BrowseHouseDataTime(string houseID)
        {
            // The local time packed as yyyyMMddHHmmss, a 14-digit number; at a fixed width,
            // numeric order equals time order, so order by browseTime desc lists the latest visits
            // first.
            long ticket = long.Parse(System.DateTime.Now.ToString("yyyyMMddHHmmss"));
            DB_Table_Browse browse = new DB_Table_Browse { id = houseID, browseTime = ticket };

            // One row per house: visiting a house again moves its time forward instead of adding a
            // second entry.
            if (HaveBrowseHouseData(houseID))
            {
                db_user.Update("HouseBrowseTable", houseID, browse);
            }
            else
            {
                Insert_Browse(browse);
            }
        }

        /// <summary>
        /// Same insert-or-update as the public overload, but keeps the time already set on browse.
        /// </summary>
        private void Update_BrowseHouseDataTime(DB_Table_Browse browse)
        {
            if (HaveBrowseHouseData(browse.id))
            {
                db_user.Update("HouseBrowseTable", browse.id, browse);
            }
            else
            {
                Insert_Browse(browse);
            }
        }

        /// <summary>
        /// 浏览历史表结构
        /// </summary>
        public class DB_Table_Browse
        {
            /// <summary>
            /// The house id, which is both the table key and the id looked up in HouseDataTable.
            /// </summary>
            public string id;
            public long browseTime;
        }

        /// <summary>
        /// 获取所有浏览历史记录
        /// </summary>
        /// <returns></returns>
        public List<DB_Table_Browse> Select_BrowseAllData()
        {
            List<DB_Table_Browse> szBrowse = new List<DB_Table_Browse>();
            // Already sorted newest first by the query, so callers get the visits in reverse time
            // order.
            foreach (var browse in db_user.Select<DB_Table_Browse>("from HouseBrowseTable order by browseTime desc"))
            {
                szBrowse.Add(browse);
            }
            return szBrowse;
        }

        /// <summary>
        /// Returns the single row for this house, or null if it was never browsed.
        /// </summary>
        private DB_Table_Browse Select_BrowseHouseWithId(string houseId)
        {
            foreach (var row in db_user.Select<DB_Table_Browse>("from HouseBrowseTable where id == ?", houseId))
            {
                return row;
            }
            return null;
        }

        private bool HaveBrowseHouseData(string id)
        {
            return db_user.SelectCount("from HouseBrowseTable where id == ?", id) == 0 ? false : true; ;
        }

        /// <summary>
        /// 获取所有浏览楼盘详情数据
        /// </summary>
        /// <returns></returns>
        public List<HouseDetailsData2> Select_BrowseHouseDetails()
        {
            // Keeps the newest-first order and skips any browsed house whose data is no longer in
            // HouseDataTable.
            List<DB_Table_Browse> szHouseBrowse = Select_BrowseAllData();
            List<HouseDetailsData2> szHouse = new List<HouseDetailsData2>();

            HouseDetailsData2 houseDetails;
            foreach (DB_Table_Browse browse in szHouseBrowse)
            {
                houseDetails = Select_HouseData(browse.id);
                if (object.ReferenceEquals(houseDetails, null))
                    continue;
                szHouse.Add(houseDetails);
            }
            return szHouse;
        }

        /// <summary>
        /// 按日期查找浏览楼盘详情
        /// </summary>
        /// <returns>yy mm dd 楼盘数据下</returns>
        public List<DayBrowseHouseDetails> Select_BrowseHouseDetailsDay()
        {
            List<DB_Table_Browse> szHouseBrowse = Select_BrowseAllData();
            List<DayBrowseHouseDetails> szDayHouseBrowse = new List<DayBrowseHouseDetails>();

            DayBrowseHouseDetails dayHouseBrowse = null;

            HouseDetailsData2 houseDetails;

            string tag = null;

            for (int i = 0; i < szHouseBrowse.Count; i++)
            {
                // The first eight digits of browseTime are the day; because the rows arrive newest
                // first, visits from the same day sit next to each other, so each day starts
                // exactly one group.
                if (szHouseBrowse[i].browseTime.ToString().Substring(0, 8) != tag)
                {
                    tag = szHouseBrowse[i].browseTime.ToString().Substring(0, 8);

                    // The group just finished is kept only if at least one of its houses was found
                    // in the cache; empty days are dropped.
                    if (dayHouseBrowse != null && dayHouseBrowse.szHouseDetails.Count > 0)
                    {
                        szDayHouseBrowse.Add(dayHouseBrowse);
                    }
                    dayHouseBrowse = new DayBrowseHouseDetails();
                    dayHouseBrowse.mmmmyydd = tag;
                }

                // A house missing from the cache is skipped but its day group stays open for the
                // next row.
                houseDetails = Select_HouseData(szHouseBrowse[i].id);
                if (houseDetails == null)
                    continue;
                dayHouseBrowse.szHouseDetails.Add(houseDetails);
            }
            // The last group is never followed by a change of day, so it is flushed here after the
            // loop.
            if (dayHouseBrowse != null && dayHouseBrowse.szHouseDetails.Count > 0)
            {
                szDayHouseBrowse.Add(dayHouseBrowse);
            }
            return szDayHouseBrowse;
        }

        public void InsertDownFileData(DB_Table_DownFileInfo downFile)
        {
            // A failed insert, usually because the URL key already exists, falls back to an update
            // of the stored row when one is found.
            if (!db_public.Insert<DB_Table_DownFileInfo>("DownFileTable", downFile))
            {
                Debug.LogError("### 插入数据错误->:" + downFile.url + "  " + downFile.url.Length);
                if (HaveDownFileData(downFile))
                {
                    Debug.LogError("### 数据已经存在，更新数据到数据库！");
                    db_public.Update("DownFileTable", downFile.url, downFile);
                }
            }
        }
        /// <summary>
        /// Empties DownFileTable by deleting each row by its URL key.
        /// </summary>
        public void DeleteAllDownFileData()
        {
            List<DB_Table_DownFileInfo> downFileList = Select_AllDownFileData();
            for (int i = 0; i < downFileList.Count; i++)
            {
                db_public.Delete("DownFileTable", downFileList[i].url);
            }
        }
        private List<DB_Table_DownFileInfo> Select_AllDownFileData()
        {
            List<DB_Table_DownFileInfo> downFileList = new List<DB_Table_DownFileInfo>();

            foreach (var row in db_public.Select<DB_Table_DownFileInfo>("from DownFileTable"))
            {
                downFileList.Add(row);
            }
            return downFileList;
        }

        /// <summary>
        /// Insert-or-update keyed on url; the insert branch itself retries as an update if the
        /// insert fails.
        /// </summary>
        public void UpdateDownFileData(DB_Table_DownFileInfo downFile)
        {
            if (HaveDownFileData(downFile))
            {
                db_public.Update("DownFileTable", downFile.url, downFile);
            }
            else
            {
                InsertDownFileData(downFile);
            }
        }

        public bool HaveDownFileData(DB_Table_DownFileInfo downFile)
        {
            // True when a record with this URL exists; because url is the key, the count is 0 or
            // 1.
            return db_public.SelectCount("from DownFileTable where url == ?", downFile.url) == 0 ? false : true; ;
        }

        /// <summary>
        /// 通过URL获取 需要下载的模型信息
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public DB_Table_DownFileInfo Select_DownFile_WithUrl(string url)
        {
            // Returns the record or null; the GetDownloadProgress methods rely on the null to skip
            // files that were never queued.
            foreach (var row in db_public.Select<DB_Table_DownFileInfo>("from DownFileTable where url == ?", url))
            {
                return row;
            }

            Debug.LogError("For string url: " + url + " , we can not find it from DB_Table_DownFileInfo!!");
            return null;
        }

        public DB_Table_DownFileInfo Select_DownFile_WithModeName(string filename)
        {
            // Returns the first record with this file name even if its download is unfinished; the
            // caller gets only a logged error in that case.
            foreach (var row in db_public.Select<DB_Table_DownFileInfo>("from DownFileTable where filename == ?", filename))
            {
                if (row.downState != (int)DB_Table_DownFileInfo.DownState.DownSuccess)
                {
                    Debug.LogError("下载未完成，不能正确使用-》" + row.url + " " + row.localpath + "/" + row.filename + "  " + row.downloadprogress);
                }
                return row;
            }
            return null;
        }

        public DB_Table_ProductInfo Select_ProductInfo_WithID(int id)
        {
            foreach (var row in db_public.Select<DB_Table_ProductInfo>("from ProductInfoTable where id == ?", id))
            {
                return row;
            }
            return null;
        }

        /// <summary>
        /// Every record not yet in state DownSuccess, whether not started, failed, in progress or
        /// hit by a server error.
        /// </summary>
        public List<DB_Table_DownFileInfo> Select_DownFile_NeedDown()
        {

            List<DB_Table_DownFileInfo> allNeed = new List<DB_Table_DownFileInfo>();
            foreach (var row in db_public.Select<DB_Table_DownFileInfo>("from DownFileTable where downState != ?", (int)DB_Table_DownFileInfo.DownState.DownSuccess))
            {
                allNeed.Add(row);
            }
            return allNeed;
        }



        /// <summary>
        /// Adds to progress and needDownLength instead of resetting them, so the caller must start
        /// them at zero or can sum several groups, such as panorama and effect images, into one
        /// total.
        /// </summary>
        public bool GetDownloadProgress_Panorama(HouseDetailsData2 house, ref int progress, ref int needDownLength)
        {
            if (house == null)
            {
                return false;
            }
            else if (object.ReferenceEquals(house.house_img_panorama, null) || house.house_img_panorama.Count == 0)
            {
                return false;
            }
            else
            {
                DB_Table_DownFileInfo info;

                foreach (PanoramaImage img in house.house_img_panorama)
                {
                    // Each image counts twice, small then full size; if the small file has no
                    // record, the continue also skips the full-size one. With two images of small
                    // length 100 at progress 100 and full length 400 at progress 200,
                    // needDownLength grows by 1000 and progress by 600.
                    info = Select_DownFile_WithUrl(UrlManager.GetImageUrl(img.panorama_img_small));
                    if (object.ReferenceEquals(info, null))
                    {
                        Debug.LogError("error");
                        continue;
                    }
                    needDownLength += info.downloadlength;
                    progress += info.downloadprogress;

                    info = Select_DownFile_WithUrl(UrlManager.GetImageUrl(img.panorama_img));
                    if (object.ReferenceEquals(info, null))
                    {
                        Debug.LogError("error");
                        continue;
                    }
                    needDownLength += info.downloadlength;
                    progress += info.downloadprogress;
                }

                // Returns true whenever the house has images, even if none of them had a download
                // record.
                return true;
            }
        }

        /// <summary>
        /// Works like GetDownloadProgress_Panorama, over effect_img_small and effect_img_big
        /// instead.
        /// </summary>
        public bool GetDownloadProgress_Effect(HouseDetailsData2 house, ref int progress, ref int needDownLength)
        {
            if (house == null)
            {
                return false;
            }
            else if (object.ReferenceEquals(house.house_img_effect, null) || house.house_img_effect.Count == 0)
            {
                return false;
            }
            else
            {
                DB_Table_DownFileInfo info;
                foreach (EffectImage img in house.house_img_effect)
                {
                    info = Select_DownFile_WithUrl(UrlManager.GetImageUrl(img.effect_img_small));
                    if (object.ReferenceEquals(info, null))
                    {
                        Debug.LogError("error");
                        continue;
                    }
                    needDownLength += info.downloadlength;
                    progress += info.downloadprogress;

                    info = Select_DownFile_WithUrl(UrlManager.GetImageUrl(img.effect_img_big));
                    if (object.ReferenceEquals(info, null))
                    {
                        Debug.LogError("error");
                        continue;
                    }
                    needDownLength += info.downloadlength;
                    progress += info.downloadprogress;
                }

                return true;
            }
        }

        /// <summary>
        /// Unlike the image versions, the out values start at zero; true means the scene file had a
        /// record, and model files are added on top of it.
        /// </summary>
        public bool GetDownloadProgress_HouseScene(HouseDetailsData2 house, out int progress, out int needDownLength)
        {
            progress = 0;
            needDownLength = 0;
            if (house == null)
            {
                Debug.Log("### house is null!");
                return false;
            }
            else
            {
                string url = "";
                HouseDesignContent houseDesign = null;

                // When house_json is set, the scene URL and the product list both come from the
                // parsed design; otherwise the URL comes from house_mes and no models are counted.
                if (house.house_mes.house_json.CheckStringNull())
                {
                    Debug.LogError("### ### DBManager.GetDownloadProgress_HouseScene house_json: " + house.house_mes.house_json);
                    // A parse failure is logged and leaves url empty, which is then reported as a
                    // bad scene address.
                    try
                    {
                        houseDesign = JsonMapper.ToObject<HouseDesignContent>(house.house_mes.house_json);

                        url = houseDesign.housemessage.GetAssetSceneUrl();
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e.ToString() + " ### run in DBManager.GetDownloadProgress_HouseScene@1!!");
                    }
                }
                else
                {
                    url = house.house_mes.GetAssetSceneUrl();
                }

                if (!url.CheckStringNull())
                {
                    //为空或者值为“”
                    Debug.LogError("### 下载场景地址或名称错误:" + house.house_mes.house_id);
                    return false;
                }
                else
                {
                    // The stored scene value is turned into the full download URL, the form under
                    // which the record is keyed.
                    url = UrlManager.GetSceneDataUrl(url);

                    DB_Table_DownFileInfo info;

                    info = Select_DownFile_WithUrl(url);
                    if (object.ReferenceEquals(info, null))
                    {
                        Debug.LogError("### error:没有下载数据->:" + url);
                        return false;
                    }
                    else
                    {
                        needDownLength += info.downloadlength;
                        progress += info.downloadprogress;

                        // Each product's model is looked up by its model URL; models without a
                        // record are skipped, and the method still returns true.
                        if (houseDesign != null && houseDesign.productinstancelist != null)
                        {
                            foreach (ProductInstanceList product in houseDesign.productinstancelist)
                            {
                                url = UrlManager.GetModelUrl(product.modelname);
                                info = Select_DownFile_WithUrl(url);

                                if (object.ReferenceEquals(info, null))
                                {
                                    Debug.LogError("error");
                                    continue;
                                }
                                needDownLength += info.downloadlength;
                                progress += info.downloadprogress;
                            }
                        }

                        return true;
                    }
                }
            }
        }

        /// <summary>
        /// 对收藏图片做批量操作
        /// </summary>
        /// <param name="_cells"></param>
        public void syncFavoritePictureData(MultipleCellTypesDemo _cells)
        {

        }

        /// <summary>
        /// 对收藏家具替换数据库  没实现
        /// </summary>
        /// <param name="_cells"></param>
        public void syncFavoriteFurnitureData(MultipleCellTypesDemo _cells)
        {
            Debug.LogError("### Not Implemented!");
        }

        /// <summary>
        /// 返回收藏的图片列表
        /// </summary>
        /// <returns></returns>
        public List<PicturePara> getPictureParaList()
        {

            // Newest favourites first, copied into a new list.
            List<PicturePara> list = new List<PicturePara>(db_public.Select<PicturePara>("from FavoritePictureTable order by add_favorite_time desc"));

            return list;
        }

        /// <summary>
        /// 删除某个收藏图片的数据
        /// </summary>
        /// <param name="_picture_para"></param>
        /// <returns></returns>
        public bool DelInfo(PicturePara _picture_para)
        {
            bool ok = DelPictureInfo(_picture_para.pictureId);
            return ok;
        }

        public bool DelPictureInfo(string _pictureId)
        {
            bool ok = db_public.Delete("FavoritePictureTable", _pictureId);
            return ok;
        }

        /// <summary>
        /// The insert fails when the pictureId is already a favourite; only a successful insert
        /// tells ProductInfoParse and refreshes the favourites UI.
        /// </summary>
        public bool savePictureInfo(PicturePara _picture_para)
        {
            // 收藏时间用于排序；收藏数先加一，服务器的回复再更新它
            _picture_para.add_favorite_time = DateTime.Now;
            _picture_para.favorite++;
            bool isSucess = db_public.Insert("FavoritePictureTable", _picture_para);
            if (isSucess)
            {
                if (ProductInfoParse.instance != null)
                {
                    ProductInfoParse.instance.addPictureFavoriteState(true, _picture_para);
                }
                reloadFavoriteUI();
            }

            return isSucess;
        }

        /// <summary>
        /// Writes the object as given, including its add_favorite_time, so the caller controls
        /// where it sorts in getPictureParaList.
        /// </summary>
        public bool updatePictureInfo(PicturePara _picture_para)
        {
            bool isSucess = db_public.Update("FavoritePictureTable", _picture_para.pictureId, _picture_para);

            return isSucess;
        }

        /// <summary>
        /// 收藏夹已打开过时，下次显示时重新读取数据库
        /// </summary>
        private void reloadFavoriteUI()
        {
            // Refreshes the list now if it exists and sets the flag the existing comment above
            // describes.
            if (MultipleCellTypesDemo.Instance != null)
            {
                MultipleCellTypesDemo.Instance.refreshData();
                MultipleCellTypesDemo.Instance._need_reload_all_data = true;
            }
        }


        /// <summary>
        /// 返回品牌的列表的列表
        /// </summary>
        /// <returns></returns>
        public List<string> getProduct_brand_name_list()
        {
            List<string> list = null;
            return list;
        }
        /// <summary>
        /// 读取品牌列表
        /// </summary>
        /// <returns></returns>
        public ArrayList getProduct_brand_list()
        {
            ArrayList szProductBrand = new ArrayList();

            return szProductBrand;
        }
        /// <summary>
        /// 按品牌得到家具列表
        /// </summary>
        /// <returns></returns>
        public List<ProductPara> getProductParaListByBrand()
        {
            List<ProductPara> list = null;
            return list;
        }

        /// <summary>
        /// 返回家具的列表的列表
        /// </summary>
        /// <returns></returns>
        public List<ProductPara> getProductParaList()
        {
            // Newest favourites first, by add_favorite_time.
            List<ProductPara> list = new List<ProductPara>(db_public.Select<ProductPara>("from FavoriteProductTable order by add_favorite_time desc"));
            return list;
        }

        /// <summary>
        /// 返回家具的Dict列表 productId为Key
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, ProductPara> getProduct_id_dict()
        {
            Dictionary<string, ProductPara> dict = null;
            return dict;
        }
        public ProductPara getProductPara(string _product_id)
        {
            ProductPara product = null;
            // product_id is the key, so at most one row matches; null when the product is not a
            // favourite.
            foreach (var row in db_public.Select<ProductPara>("from FavoriteProductTable where product_id == ?", _product_id))
            {
                product = row;
            }
            return product;
        }

        /// <summary>
        /// 删除单个数据
        /// </summary>
        /// <param name="_product_para"></param>
        /// <returns></returns>
        public bool DelInfo(ProductPara _product_para)
        {
            bool ok = DelInfo(_product_para.product_id);
            if (ok && ProductInfoParse.instance != null)
            {
                ProductInfoParse.instance.addFavoriteState(false, _product_para);
            }
            return ok;
        }

        /// <summary>
        /// Deletes without notifying ProductInfoParse, unlike DelInfo(ProductPara).
        /// </summary>
        public bool delProductDataByProductID(string _product_id)
        {
            bool ok = DelInfo(_product_id);
            return ok;
        }

        public bool DelInfo(string _product_id)
        {
            bool ok = db_public.Delete("FavoriteProductTable", _product_id);
            return ok;
        }
        /// <summary>
        /// 判断数据是否存在
        /// </summary>
        /// <param name="_picture_id"></param>
        /// <returns></returns>
        public bool HavePictureInfo(string _picture_id)
        {
            bool ok = db_public.SelectCount("from FavoritePictureTable where pictureId == ?", _picture_id) != 0;
            return ok;
        }
        /// <summary>
        /// 判断数据是否存在
        /// </summary>
        /// <param name="_product_id"></param>
        /// <returns></returns>
        public bool HaveProductInfo(string _product_id)
        {
            bool ok = db_public.SelectCount("from FavoriteProductTable where product_id == ?", _product_id) != 0;
            return ok;
        }
        /// <summary>
        /// 保存家具信息
        /// </summary>
        /// <param name="_product_para"></param>
        /// <returns></returns>
        public bool saveProductInfo(ProductPara _product_para)
        {
            // 收藏时间用于排序；收藏数先加一，服务器的回复再更新它
            _product_para.add_favorite_time = DateTime.Now;
            _product_para.likeNum++;
            bool isSucess = db_public.Insert("FavoriteProductTable", _product_para);
            if (isSucess)
            {
                if (ProductInfoParse.instance != null)
                {
                    ProductInfoParse.instance.addFavoriteState(true, _product_para);
                }
                reloadFavoriteUI();
            }
            return isSucess;
        }


        /// <summary>
        /// 更新已收藏的家具，保留其收藏时间
        /// </summary>
        public bool updateProductInfo(ProductPara _product_para)
        {
            // A product that is not already a favourite is not inserted here, and false is
            // returned.
            ProductPara saved = getProductPara(_product_para.product_id);
            if (saved == null)
            {
                return false;
            }
            // Copying the stored time keeps the item in the same place in getProductParaList after
            // the update.
            _product_para.add_favorite_time = saved.add_favorite_time;
            bool isSucess = db_public.Update("FavoriteProductTable", _product_para.product_id, _product_para);
            return isSucess;
        }

        public static void updatePicturePara(PicturePara _picture_para)
        {

        }

        /// <summary>
        /// Does nothing when no DBManager exists, and the update's result is discarded.
        /// </summary>
        public static void updateProductPara(ProductPara _product_para)
        {
            if (instance != null)
            {
                instance.updateProductInfo(_product_para);
            }
        }
        /// <summary>
        /// 比较时间大小
        /// </summary>
        public class Compare_DB_Table_Browse : IComparer<DB_Table_Browse>
        {
            /// <summary>
            /// Returns 1 when x is older, which sorts the later browseTime first, the same order as
            /// Select_BrowseAllData.
            /// </summary>
            public int Compare(DB_Table_Browse x, DB_Table_Browse y)
            {
                if (x.browseTime < y.browseTime)
                {
                    return 1;
                }
                else if (x.browseTime > y.browseTime)
                {
                    return -1;
                }
                else
                    return 0;
            }
        }
    }
}
