namespace PelteVio
{
    public enum CanvasType { none, normalUICanvas, tipsUICanvas }

    /// <summary>
    /// Declares no members; a field of this type holds 0 unless cast.
    /// </summary>
    public enum EnumUIType { }
}
