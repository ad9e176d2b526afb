namespace Velvilia.WaveFrontAPI
{
    /// <summary>
    /// Fixed properties of the camera: pixel pitch in metres, full sensor size in pixels.
    /// </summary>
    public class CameraProperties
    {
        public double PixelSizeX { get; set; }
        public double PixelSizeY { get; set; }
        public uint MaxHorPixels { get; set; }
        public uint MaxScanLines { get; set; }
    }

    /// <summary>
    /// Current camera configuration: active window in pixels, exposure in ms, bits per pixel.
    /// </summary>
    public class CameraConfiguration
    {
        public uint WindowWidth { get; set; }
        public uint WindowHeight { get; set; }
        public double Exposure { get; set; }
        public short BitDepth { get; set; }
    }

    /// <summary>
    /// Geometry of the wavefront sensor: lenslet focal length and pitch in metres, lenslet grid, magnification.
    /// </summary>
    public class WavefrontSensor
    {
        public double FocalLength { get; set; }
        public double LensletSizeX { get; set; }
        public double LensletSizeY { get; set; }
        public uint NumLensletsX { get; set; }
        public uint NumLensletsY { get; set; }
        public double PhysMag { get; set; }
    }
}
