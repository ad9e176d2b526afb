using System;
using System.Collections.Generic;

namespace Velvilia.WaveFrontAPI
{
    /// <summary>
    /// One measurement: frames, per-lenslet results, wavefronts and the configuration they were computed with.
    /// Per-lenslet lists are row-major (index = j * NumLensletsX + i).
    /// </summary>
    public class WavefrontData
    {
        public List<AOI> AOICollection { get; set; } = new List<AOI>();
        public CameraConfiguration CamConfig { get; set; } = new CameraConfiguration();
        public List<Frame> RawFrames { get; set; } = new List<Frame>();
        public List<ProcessedFrame> ProcessedFrames { get; set; } = new List<ProcessedFrame>();
        public ModalInfo ModalWavefront { get; set; } = new ModalInfo();
        public ZonalInfo ZonalWavefront { get; set; } = new ZonalInfo();
        public WavefrontSensor WFS { get; set; } = new WavefrontSensor();
        public Reference ReferenceData { get; set; } = new Reference();
        public TransformEnum Transform { get; set; }
    }

    /// <summary>
    /// Area of interest: the window of one lenslet on the camera (pixels) and the results inside it.
    /// </summary>
    public class AOI
    {
        public uint CenterX { get; set; }
        public uint CenterY { get; set; }
        public uint HalfWidthX { get; set; }
        public uint HalfWidthY { get; set; }
        public double Intensity { get; set; }
        public bool Active { get; set; }
        public DeviationAngle DevAngle { get; set; } = new DeviationAngle();
        public Centroid Centroid { get; set; } = new Centroid();
        public SecondMoment SecondMoment { get; set; } = new SecondMoment();
    }

    /// <summary>
    /// Deviation (slope) angle of a lenslet's spot, in radians.
    /// </summary>
    public class DeviationAngle
    {
        public double AngleX { get; set; }
        public double AngleY { get; set; }
    }

    /// <summary>
    /// Spot centroid in camera pixels; (0, 0) when no spot was found.
    /// </summary>
    public class Centroid
    {
        public double CenterX { get; set; }
        public double CenterY { get; set; }
    }

    /// <summary>
    /// Second moments of a spot about its centroid, in pixels squared.
    /// </summary>
    public class SecondMoment
    {
        public double MomentX { get; set; }
        public double MomentY { get; set; }
        public double MomentXY { get; set; }
    }

    /// <summary>
    /// A raw camera frame; Pixels[y * PixelsPerScanline + x].
    /// </summary>
    public class Frame
    {
        public ushort[] Pixels { get; set; } = new ushort[0];
        public uint PixelsPerScanline { get; set; }
        public uint ScanLines { get; set; }
        public short BitDepth { get; set; }
        public double Exposure { get; set; }
        public FrameTime TimeStamp { get; set; } = new FrameTime();
    }

    public class FrameTime
    {
        public uint FrameNumber { get; set; }
        public DateTime TimeStamp { get; set; }
    }

    /// <summary>
    /// The thresholds used on a noise-filtered frame.
    /// </summary>
    public class ProcessedFrame
    {
        public double NoiseThreshold { get; set; }
        public double CentroidThreshold { get; set; }
    }

    /// <summary>
    /// Modal (Zernike) result: coefficients normalized to the circle's radius, and the wavefront samples in metres.
    /// </summary>
    public class ModalInfo
    {
        public List<double> Wavefront { get; set; } = new List<double>();
        public ModalCircle AnalysisCircle { get; set; } = new ModalCircle();
        public List<double> Coefficients { get; set; } = new List<double>();
        public uint CoefOrder { get; set; }
    }

    /// <summary>
    /// The circle of a modal fit, in image-space metres (origin at the centre, +Y up).
    /// </summary>
    public class ModalCircle
    {
        public bool AutoCenter { get; set; }
        public bool AutoRadius { get; set; }
        public bool SelectMinimumRadius { get; set; }
        public bool IsPercentThreshold { get; set; }
        public double Threshold { get; set; }
        public double CenterX { get; set; }
        public double CenterY { get; set; }
        public double Radius { get; set; }
    }

    /// <summary>
    /// Zonal result: height per lenslet in metres, row-major.
    /// </summary>
    public class ZonalInfo
    {
        public List<double> ZonalMap { get; set; } = new List<double>();
    }

    /// <summary>
    /// Optical power per lenslet.
    /// </summary>
    public class PowerMap
    {
    }
}
