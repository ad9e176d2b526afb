namespace Velvilia.WaveFrontAPI.Enums
{
    /// <summary>
    /// The kinds of kernel plugin; each kind has its list of plugins and one active plugin.
    /// CameraFormat lists and selects the formats (configurations) of the active camera plugin.
    /// </summary>
    public enum PluginCategory : int
    {
        Camera = 0,
        CameraFormat = 1,
        NoiseFilter = 2,
        Centroid = 3,
        FrameAveraging = 4,
        SecondMoment = 5,
        DeviationAngle = 6,
        RemoveTipTilt = 7,
        ModalWavefront = 8,
        ZonalWavefront = 9,
        Reference = 10,
        MaskController = 11,
    }
}
