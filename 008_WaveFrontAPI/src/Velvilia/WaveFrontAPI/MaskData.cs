using System.Collections.Generic;

namespace Velvilia.WaveFrontAPI
{
    /// <summary>
    /// A mask in image space (metres, +Y up). Type 0 is an ellipse with parameters [radiusX, radiusY],
    /// type 1 a rectangle with [width, height]. MaskID -1 means not yet assigned by the kernel.
    /// </summary>
    public class MaskData
    {
        private List<double> _AdditionalParameters;

        public MaskData()
        {
            MaskID = -1;
            TypeName = string.Empty;
            _AdditionalParameters = new List<double>();
        }

        public MaskData(int maskId, int type, string typeName, double centerX, double centerY, List<double> additionalParameters)
        {
            MaskID = maskId;
            Type = type;
            TypeName = typeName;
            CenterX = centerX;
            CenterY = centerY;
            // Callers reuse their list after adding a mask, so keep a copy.
            _AdditionalParameters = new List<double>(additionalParameters);
        }

        public int MaskID { get; set; }
        public int Type { get; set; }
        public string TypeName { get; set; }
        public double CenterX { get; set; }
        public double CenterY { get; set; }

        public List<double> GetAdditionalParameters()
        {
            return _AdditionalParameters;
        }
    }

    /// <summary>
    /// A set of lenslets (row-major indices) that the masks separate; Association includes it in the computations.
    /// </summary>
    public class Region
    {
        public uint RegionID { get; set; }
        public bool Association { get; set; }
        public List<int> Contained { get; set; } = new List<int>();
    }
}
