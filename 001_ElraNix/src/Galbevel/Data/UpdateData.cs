/*
 * Holds an update-check reply as public string fields: a code and a message, plus a nested
 * BaseUpdateData with the version identity, change notes, download path and publish time.
 */
using UnityEngine;

namespace Galbevel.Data
{
    public class UpdateData
    {
        public string code;         //返回给服务器,从服务器返回给客户端提示客户的版本是否还能用
        public string message;      //这个是服务器的返回信息
        public BaseUpdateData data;         //基本参数表
    }

    public class BaseUpdateData
    {
        public string version_id;       //第几个版本-唯一性
        public string version_name;     //当前的版本名称
        public string version_number;   //当前的版本
        public string content;          //更新的内容
        public string url;              //下载的路径
        public string publish_time;     //新版本发布的时间
    }
}
