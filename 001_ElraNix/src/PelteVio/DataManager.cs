using UnityEngine;


namespace PelteVio
{
    /// <summary>
    /// 数据管理
    /// </summary>
    public class DataManager
    {
     
    }
}
