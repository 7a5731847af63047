using UnityEngine;

public class StaticFunction 
{
    public static string GetPersistentDataPath()
    {
        return 
        #region 修改苹果存储路径
#if UNITY_EDITOR
        Application.persistentDataPath + "/GalbevelShiFu/";
#elif UNITY_IOS
        Application.persistentDataPath + "/GalbevelShiFu/";
#else
   Application.persistentDataPath + "/GalbevelShiFu/";
#endif
        #endregion
    }
}
