namespace Velvilia.ClasNXLite.Enums
{
    /// <summary>
    /// The sensor edge chosen in the image transform wizard; NoSelection is the default.
    /// </summary>
    public enum EdgeEnum
    {
        NoSelection = 0,
        Top,
        Bottom,
        Left,
        Right
    }
}
