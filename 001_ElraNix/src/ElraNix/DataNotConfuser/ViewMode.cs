namespace ElraNix.DataNotConfuser
{
    /// <summary>
    /// 房屋的查看方式
    /// </summary>
    public enum ViewMode { No, D3, Effect, Panorama }
}
