namespace Velvilia.ClasNXLite.Enums
{
    /// <summary>
    /// The basic mask shapes; Undefined is the default and is not offered for selection.
    /// </summary>
    public enum BasicMaskType
    {
        Undefined = 0,
        Circle,
        Donut,
        CircleWithHotspots,
        Square,
        SquareDonut,
        SquareWithHotspots
    }
}
