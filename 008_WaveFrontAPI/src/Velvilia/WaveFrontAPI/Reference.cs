using System.Collections.Generic;

namespace Velvilia.WaveFrontAPI
{
    /// <summary>
    /// A reference: the lenslet windows with their reference centroids and image-space positions (row-major).
    /// </summary>
    public class Reference
    {
        public List<AOI> AOICollection { get; set; } = new List<AOI>();
        public List<ImageSpace> ImageSpace { get; set; } = new List<ImageSpace>();
        public string ReferenceDirectory { get; set; } = string.Empty;
        public string ReferenceFileName { get; set; } = string.Empty;
    }

    /// <summary>
    /// A lenslet in image space, in metres (origin at the centre, +Y up).
    /// </summary>
    public class ImageSpace
    {
        public double CenterX { get; set; }
        public double CenterY { get; set; }
        public double HalfWidthX { get; set; }
        public double HalfWidthY { get; set; }
    }

    /// <summary>
    /// Parameters of reference creation.
    /// </summary>
    public class ReferenceSettings
    {
        public int BoxEnergy { get; set; }
        public double CentroidThreshold { get; set; }
        public bool MatchLensletsToWindows { get; set; }
        public int MinEnergy { get; set; }
        public int MinIrradiance { get; set; }
        public int NumberOfFrames { get; set; }
        public bool RecenterAOIs { get; set; }
        public bool TrimEdgeAOIs { get; set; }
    }

    /// <summary>
    /// The result of one reference-creation step.
    /// </summary>
    public class ReferenceCreationStepResult
    {
        public ReferenceInfo ReferenceInfo { get; set; } = new ReferenceInfo();
    }

    /// <summary>
    /// Statistics of the reference being built, in pixels.
    /// </summary>
    public class ReferenceInfo
    {
        public double AvgLensletWidth { get; set; }
        public double AvgLensletHeight { get; set; }
    }
}
