namespace ElraNix.Data
{
    /// <summary>
    /// 单品分类：硬装与软装
    /// </summary>
    public enum ProductCategoryEnum
    {
        HardDecoration,
        SoftDecoration
    }
}
