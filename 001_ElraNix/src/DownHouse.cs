/*
 * Turns a house detail record into download requests passed to DownFile.Down. It can request
 * effect and panorama images, small and big for each, a scene asset bundle, and one model asset
 * bundle per product instance. The scene url comes from house_mes, or from the parsed house_json
 * when that text holds real content, and only parsed json supplies model names. Each call only
 * queues a file; the transfer happens later on DownFile's worker thread.
 */
using UnityEngine;
using ElraNix.Data;
using ElraNix.DataNotConfuser;

public static class DownHouse {

	// effect为是否下载全部效果图，panorma为是否下载全景图,scene为是否下载模型和场景,

	public static void DownHouseData (HouseDetailsData2 houseDetail,bool effect = false, bool panorma=false, bool scene = true)
    {
        if (houseDetail == null)
        {
            UnityEngine.Debug.LogError("户型详情信息空");
            return;
        }

        string houseId = houseDetail.house_mes.house_id;//户型ID

        // The house folders must exist before any image is queued, because ProcessFragments opens
        // files in them without creating directories.
        PathManager.CreateHouseDir(houseId);

        //下载效果图（小图和大图）
        if (effect) {
            foreach (EffectImage img in houseDetail.house_img_effect)
            {
                // The local name is the last path segment of the image path, for example
                // "a/b/c.jpg" gives "c.jpg".
                DownFile.Down(new DB_Table_DownFileInfo(UrlManager.GetImageUrl(img.effect_img_small), PathManager.GetHouseEffectDir(houseId), GetEndString(img.effect_img_small)));
                DownFile.Down(new DB_Table_DownFileInfo(UrlManager.GetImageUrl(img.effect_img_big), PathManager.GetHouseEffectDir(houseId), GetEndString(img.effect_img_big)));
            }
        }

        //下载全景图（小图和大图）
        if (panorma) {
            foreach (PanoramaImage img in houseDetail.house_img_panorama)
            {
                DownFile.Down(new DB_Table_DownFileInfo(UrlManager.GetImageUrl(img.panorama_img_small), PathManager.GetHousePanormaDir(houseId), GetEndString(img.panorama_img_small)));
                DownFile.Down(new DB_Table_DownFileInfo(UrlManager.GetImageUrl(img.panorama_img), PathManager.GetHousePanormaDir(houseId), GetEndString(img.panorama_img)));
            }
        }

        //下载模型+场景
        if (scene) {

            // 下载场景
            string localPath = PathManager.GetHouseSceneDir ();
            string CommonDownFileUrl = "";
            string CommonDownFileName = "";
            HouseDesignContent houseDesignContent = null;

			// A null, blank or literal "null" house_json all fall back to house_mes.
			// houseDesignContent then stays null, so no models are requested.
			if (houseDetail.house_mes.house_json == null)
			{
				// 如果国外但没有上传house_json的话..
				CommonDownFileUrl = houseDetail.house_mes.GetAssetSceneUrl();
				// The extension is dropped and ".assetBundle" is added later, for example
				// "x/scene01.unity3d" becomes "scene01.assetBundle".
				CommonDownFileName = System.IO.Path.GetFileNameWithoutExtension(CommonDownFileUrl);
			}
			else if (houseDetail.house_mes.house_json.Trim().Equals("") || houseDetail.house_mes.house_json.Trim().Equals("null"))
			{
				// 有可能为"null"
				CommonDownFileUrl = houseDetail.house_mes.GetAssetSceneUrl();
				CommonDownFileName = System.IO.Path.GetFileNameWithoutExtension(CommonDownFileUrl);
			}
			else
			{
                Debug.Log("### #### run here !!!! house json: " + houseDetail.house_mes.house_json);
				houseDesignContent = LitJson.JsonMapper.ToObject<HouseDesignContent>(houseDetail.house_mes.house_json);

				CommonDownFileUrl = houseDesignContent.housemessage.GetAssetSceneUrl();
				CommonDownFileName = System.IO.Path.GetFileNameWithoutExtension(CommonDownFileUrl);

                Debug.Log("### ###, downFileUrl:  " + CommonDownFileUrl + ", downFileName:　" + CommonDownFileName);
			}

			// in case of download error
			if (CommonFunction.CheckStringNull(CommonDownFileUrl) && CommonFunction.CheckStringNull(CommonDownFileName))
			{
				CommonDownFileUrl = UrlManager.GetSceneDataUrl(CommonDownFileUrl);
                CommonDownFileName += ".assetBundle";
                DownFile.Down(new DB_Table_DownFileInfo(CommonDownFileUrl, localPath, CommonDownFileName));
			}
			else
			{
				SysSceneManager.GoToStartScene ();
				Debug.LogError("### 下载场景地址或名称错误: HouseId: " + houseDetail.house_mes.house_id);
			}

            // 下载模型
            localPath = PathManager.GetModelDir ();
            if (houseDesignContent != null)
            {
                if (houseDesignContent.productinstancelist != null)
                {
                    foreach (ProductInstanceList product in houseDesignContent.productinstancelist)
                    {
                        // The model name becomes part of a local file path, so anything that is
                        // not a bare file name is skipped.
                        if (!IsPlainFileName(product.modelname))
                        {
                            Debug.LogError("### 模型名称无效: " + product.modelname);
                            continue;
                        }
                        CommonDownFileUrl = UrlManager.GetModelUrl(product.modelname);
                        CommonDownFileName = product.modelname + ".assetBundle";
                        DownFile.Down(new DB_Table_DownFileInfo(CommonDownFileUrl, localPath, CommonDownFileName));
                    }
                }
            }
        }
    }

	/// <summary>
	/// Example: "chair01" passes, while "../x" fails because GetFileName returns "x". Slashes of
	/// both kinds are rejected on every platform.
	/// </summary>
	private static bool IsPlainFileName(string name)
	{
		return !string.IsNullOrEmpty(name)
			&& name != "." && name != ".."
			&& name == System.IO.Path.GetFileName(name)
			&& name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) < 0
			&& name.IndexOf('/') < 0 && name.IndexOf('\\') < 0;
	}

	/// <summary>
	/// A string with no slash is returned whole; one ending in a slash gives an empty name.
	/// </summary>
	private static string GetEndString(string str)
	{
		string[] segments =str.Split ('/');

		return segments [segments.Length - 1];
	}
}
