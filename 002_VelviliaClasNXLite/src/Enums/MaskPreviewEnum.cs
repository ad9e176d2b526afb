namespace Velvilia.ClasNXLite.Enums
{
    /// <summary>
    /// What the mask editor previews: the live camera image, the loaded measurement's image, or none.
    /// </summary>
    public enum MaskPreviewEnum
    {
        LiveImage,
        LoadedImage,
        NoImage
    }
}
