/*
 * Describes a picture list with a code and a message, and merges a matching entry's state into a
 * scroller cell's picture parameters.
 */
using System.Collections.Generic;
using UnityEngine;

namespace lanravan
{
    /// <summary>
    /// 每张图片的数据
    /// </summary>
    public class PictureStruct
    {
        /// <summary>
        /// 图片ID
        /// </summary>
        public string pictureCode;

        /// <summary>
        /// 当前设备设置的收藏状态
        /// </summary>
        public string favorite;

        /// <summary>
        /// 当前设备设置的图片可使用状态
        /// </summary>
        public string status;

        /// <summary>
        /// 当前图片url
        /// </summary>
        public string pictureUrl;
        
        public void print()
        {
            Debug.Log("PictureCode: " + pictureCode);
        }
    }

    /// <summary>
    /// 图片列表
    /// </summary>
    public class PictureListStruct
    {
        /// <summary>
        /// 错误码
        /// </summary>
        public int code;

        /// <summary>
        /// 消息
        /// </summary>
        public string message;

        /// <summary>
        /// 图片数据列表
        /// </summary>
        public List<PictureStruct> data;

        /// <summary>
        /// 查找-更新图片数据
        /// </summary>
        /// <param name="_picture"></param>
        /// <returns></returns>
        public bool updateFromProductStructList(EnhancedScrollerDemos.MultipleCellTypesDemo.PictureData _picture)
        {
            // Linear scan: the first entry whose pictureCode equals the cell's pictureId wins, and
            // later duplicates are ignored; data must not be null.
            int count = data.Count;
            for (int j = 0; j < count; ++j)
            {
                if (_picture.para.pictureId == data[j].pictureCode)
                {
                    // favorite arrives as a string and must parse as an integer, e.g. "1" becomes
                    // 1; any other text makes int.Parse throw.
                    _picture.para.favorite = int.Parse(data[j].favorite);
                    _picture.para.status = data[j].status;
                    // A null or empty URL keeps the cell's existing pictureUrl instead of
                    // overwriting it.
                    if (data[j].pictureUrl != null && data[j].pictureUrl != "")
                    {
                        _picture.para.pictureUrl = data[j].pictureUrl;
                        Debug.Log("Reset PictureURL for pictureCode: " + data[j].pictureCode + " , url: " + _picture.para.pictureUrl);
                    }
                    return true;
                }
            }
            // When no code matches, the cell is left unchanged.
            return false;
        }


    }
}
