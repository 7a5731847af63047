namespace EnhancedScrollerDemos.MultipleCellTypesDemo
{
    /// <summary>
    /// Null is 0, so an unassigned field of this type reads Null.
    /// </summary>
    public enum FavoriteUIDisplayEnum { Null, ByProduct, ByPicture }
}
