namespace ElraNix.Data
{
    /// <summary>
    /// 单品配置表：按单品ID查找，找不到即该单品未配置对应分类
    /// </summary>
    public class DB_Table_ProductInfo
    {
        //单品ID
        public int id;
    }
}
