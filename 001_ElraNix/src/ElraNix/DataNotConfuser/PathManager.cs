/*
 * Builds the local cache paths under persistentDataPath/Cache. These are a DB folder, per-house
 * picture folders (effect, effect/cover, panorama), and shared asset folders for models and house
 * scenes. Some getters create their folder on demand and others only build the string. Creation
 * failures are logged rather than thrown, so callers still get the path. It also lists the files
 * in a house's folders and maps a url to its downloaded file through the stored download record.
 */
using UnityEngine;
using System.IO;
using BestHTTP;

namespace ElraNix.DataNotConfuser
{
    public class PathManager : MonoBehaviour
    {
        /// <summary>
        /// GetDBPublicDir and GetDBUserDir return the same rootPath/DB folder.
        /// </summary>
        public static string GetDBPublicDir()
        {
            string dbPath = rootPath + "/DB";
            try
            {
                if (!Directory.Exists(dbPath))
                {
                    Directory.CreateDirectory(dbPath);
                }
            }
            catch (System.Exception err)
            {
                Debug.LogError("error: create director ->>" + err);
            }
            return dbPath;
        }

        public static string GetDBUserDir()
        {
            string dbPath = rootPath + "/DB";
            try
            {
                if (!Directory.Exists(dbPath))
                {
                    Directory.CreateDirectory(dbPath);
                }
            }
            catch (System.Exception err)
            {
                Debug.LogError("error: create director ->>" + err);
            }
            return dbPath;
        }

        /// <summary>
        /// Set once, when the class is first used, from Application.persistentDataPath. Every path
        /// here is built under it.
        /// </summary>
        private static string rootPath = Application.persistentDataPath + "/Cache";

		/// <summary>
		/// CreateDirectory also makes missing parent folders, so GalbevelAsset is created along
		/// with model.
		/// </summary>
		public static void CreateBasePath () {
			try
			{
				if (!Directory.Exists(rootPath + "/houseData"))
				{
					Directory.CreateDirectory(rootPath + "/houseData");
				}
                if (!Directory.Exists(rootPath+ "/GalbevelAsset/model"))
                {
                    Directory.CreateDirectory(rootPath+ "/GalbevelAsset/model");
                }
                if (!Directory.Exists(rootPath+ "/GalbevelAsset/houseScenes"))
                {
                    Directory.CreateDirectory(rootPath+ "/GalbevelAsset/houseScenes");
                }
            }
            catch (System.Exception err)
            {
                Debug.LogError("error: create director ->>" + err);
            }
		}

		public static void CreateHouseDir(string houseid)
		{
            try
            {
                // The subfolders are created only when the house folder itself is missing. A house
                // folder that exists with a deleted subfolder is left as it is.
                if (!Directory.Exists(GetHouseDir(houseid)))
                {
                    Directory.CreateDirectory(GetHouseDir(houseid));
                    Directory.CreateDirectory(GetHouseEffectDir(houseid));
                    Directory.CreateDirectory(GetHouseCoverDir(houseid));
                    Directory.CreateDirectory(GetHousePanormaDir(houseid));
                }
            }
            catch (System.Exception err)
            {
                Debug.LogError("error: create director ->>" + err);
            }
		}

		public static string GetRootHousePictureDir(){
			string rootHomeDir = rootPath + "/houseData";
			return rootHomeDir;
		}

		public static string GetRootAssetDir(){
			string rootAssetDir = rootPath +"/GalbevelAsset";
			return rootAssetDir;
		}
			
		public static string GetHouseDir(string houseId)
		{
            string houseDir = rootPath + "/houseData/" + houseId;
            return houseDir;
		}

		public static string GetHouseEffectDir(string houseId)
		{
			string houseDir = rootPath + "/houseData/" + houseId+"/effect";
			return houseDir;
		}

		public static string GetHouseCoverDir(string houseId)
		{
			string houseDir = rootPath + "/houseData/" + houseId+"/effect/cover";
			return houseDir;
		}

		public static string GetHousePanormaDir(string houseId)
		{
			string houseDir = rootPath + "/houseData/" + houseId+"/panorama";
			return houseDir;
		}

		public static System.Collections.Generic.List<string> GetHouseEffectFilePath(string houseId)
		{
			System.Collections.Generic.List<string> patList = new System.Collections.Generic.List<string>();
			// DirectoryInfo.GetFiles throws when the effect folder does not exist, for example
			// before CreateHouseDir has run for this house.
			System.IO.FileInfo[] vfile = new System.IO.DirectoryInfo(GetHouseEffectDir(houseId)).GetFiles();
			string path = GetHouseEffectDir(houseId);
			for (int i = 0; i < vfile.Length; i++) {
				
				patList.Add (path + "/"+vfile [i].Name);
			}
			return patList;
		}

		public static string GetHouseEffectMainFilePath(string houseId)
		{
			System.IO.FileInfo[] vfile = new System.IO.DirectoryInfo(GetHouseEffectDir(houseId)).GetFiles();
			if (vfile.Length < 1) {
				Debug.LogError ("Error: 未发现主效果图");
				return null;
			}
			// Returns whichever file GetFiles lists first. .NET does not specify that order.
			return GetHouseEffectDir(houseId) + "/"+vfile [0].Name;
		}

		public static System.Collections.Generic.List<string> GetHousePanormaFilePath(string houseId)
		{
			System.Collections.Generic.List<string> patList = new System.Collections.Generic.List<string>();
			string path = GetHousePanormaDir(houseId);
			System.IO.FileInfo[] vfile = new System.IO.DirectoryInfo(path).GetFiles();
			for (int i = 0; i < vfile.Length; i++) {
				// The match is case-sensitive and keeps only file names containing "small", so
				// only the small panorama images are listed.
				if(vfile [i].Name.Contains("small")){
					patList.Add (path + "/"+vfile [i].Name);
				}
			}
			return patList;
		}

		//model
		public static string GetModelFile(string modeleID)
		{
            // Builds the path only and creates no folder, unlike GetModelDir.
            string modelPath = rootPath + "/GalbevelAsset/model/" + modeleID;

            return modelPath;
        }

		public static string GetModelDir()
		{
			try{
				if(!Directory.Exists(rootPath+"/GalbevelAsset/model")){
					Directory.CreateDirectory(rootPath+"/GalbevelAsset/model");
				}
			}
			catch (System.Exception err)
			{
				Debug.LogError("error: create director ->>" + err);
			}
			string modelPath = rootPath+"/GalbevelAsset/model";
			return modelPath;
		}

		public static string GetHouseSceneFile(string sceneID)
		{
			string scenePath = rootPath + "/GalbevelAsset/houseScenes/" + sceneID;
			return scenePath;
		}

		public static string GetHouseSceneDir()
		{
			try{
				if(!Directory.Exists(rootPath+"/GalbevelAsset/houseScenes")){
					Directory.CreateDirectory(rootPath+"/GalbevelAsset/houseScenes");
				}
			}
			catch (System.Exception err){
				Debug.LogError("error: create director ->>" + err);
			}

			string scenePath = rootPath+"/GalbevelAsset/houseScenes";
			return scenePath;
		}

		public static string GetImageFile(string url)
		{
			// Returns the stored local path whenever a record exists. It does not check the
			// download state or whether the file is present.
			ElraNix.Data.DB_Table_DownFileInfo down= ElraNix.Data.DBManager.instance.Select_DownFile_WithUrl (url);
			if (down == null)
				return null;

			return down.localpath + "/" + down.filename;
		}

		public static void ClearDir(string path)
		{
			if (Directory.Exists (path)) {
				try
				{
					// Recursive delete of the folder and everything in it. A failure is logged and
					// the method returns normally.
					Directory.Delete(path,true);
				}
				catch(System.Exception err)
				{
					Debug.LogError("error:删除目录失败-"+err);
				}
			}
		}
    }

}
