/*
 * Holds the data behind four plots (modal wavefront, zonal wavefront, irradiance map and
 * deviation-angle vectors), along with the modal and zonal peak-to-valley values. Each property
 * setter goes through NotifyIfModified from NotificationObject. The Create methods read a
 * WavefrontDataModel and walk its AOI entries in row-major order, with index j * NumLensletsX + i.
 * They put NaN in place of inactive lenslets and centre the X and Y bounds on zero in millimetres.
 * Blank and Rendering methods reset the plots to small fixed grids over the unit square. The
 * constructor loads the colour LUT and blanks every plot. When the client uses its fake service,
 * it then fills the modal plot with a synthetic surface.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Velvilia.ClasNXLite.ApiInterface;
using Velvilia.WaveFrontAPI;
using Velvilia.WavefrontToolkit.Graphing;
using Velvilia.WavefrontToolkit.Utility;

namespace Velvilia.ClasNXLite.Models
{
    public class GraphDataModel : NotificationObject
    {
        private LUT _GraphLUT;
        private GraphData _ModalWavefront;
        /// <summary>
        /// Null means there is no modal peak-to-valley value. The blank reset sets it to null, and
        /// nothing else in this class assigns it.
        /// </summary>
        private double? _ModalPeakToValley;
        private GraphData _ZonalWavefront;
        /// <summary>
        /// Null when the zonal map is missing or empty, after a blank reset, or when no lenslet was
        /// active.
        /// </summary>
        private double? _ZonalPeakToValley;
        private GraphData _IrradianceGraphData;
        private Vector2GraphData _DeviationData;


        public GraphDataModel()
        {
            // The LUT path is built from the application base directory, so a LUTs folder holding
            // RGB.lut must be deployed next to the executable.
            GraphLUT = new LUT(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LUTs", "RGB.lut"));
            // Blanking runs first so that every plot has data. CreateFakeData then replaces only
            // ModalWavefront and leaves the other plots blank.
            SetGraphBlankData();

            if (WavefrontClient.Instance.UseFakeService)
            {
                CreateFakeData();
            }
        }

        public LUT GraphLUT
        {
            get => _GraphLUT;
            set => NotifyIfModified(ref _GraphLUT, value);
        }

        public GraphData ModalWavefront
        {
            get => _ModalWavefront;
            set => NotifyIfModified(ref _ModalWavefront, value);
        }

        public double? ModalPeakToValley
        {
            get => _ModalPeakToValley;
            set => NotifyIfModified(ref _ModalPeakToValley, value);
        }

        public GraphData ZonalWavefront
        {
            get => _ZonalWavefront;
            set => NotifyIfModified(ref _ZonalWavefront, value);
        }

        public double? ZonalPeakToValley
        {
            get => _ZonalPeakToValley;
            set => NotifyIfModified(ref _ZonalPeakToValley, value);
        }

        public GraphData IrradianceGraphData
        {
            get => _IrradianceGraphData;
            set => NotifyIfModified(ref _IrradianceGraphData, value);
        }

        public Vector2GraphData DeviationData
        {
            get => _DeviationData;
            set => NotifyIfModified(ref _DeviationData, value);
        }

        /// <summary>
        /// Sets each grid plot to a single zero height over the unit square and the deviation plot
        /// to one NaN vector. It leaves both peak-to-valley values as they are.
        /// </summary>
        public void SetGraphRendering()
        {
            ModalGraphRendering();
            ZonalGraphRendering();
            IrradianceGraphRendering();
            DVAGraphRendering();
        }

        /// <summary>
        /// Unlike SetGraphRendering, it uses 2x2 zero grids and two zero vectors, and it also
        /// clears both peak-to-valley values.
        /// </summary>
        public void SetGraphBlankData()
        {
            BlankOutModalGraph();
            BlankOutZonalGraph();
            BlankOutIrradianceGraph();
            BlankOutDVAGraph();
            ModalPeakToValley = null;
            ZonalPeakToValley = null;
        }

        #region Modal Wavefront Graph

        private void ModalGraphRendering()
        {
            const double minX = 0.0;
            const double maxX = 1.0;
            const double minY = 0.0;
            const double maxY = 1.0;

            var height = new[,] {{0.0}};
            ModalWavefront = new GraphData(height, minX, maxX, minY, maxY);
        }

        private void BlankOutModalGraph()
        {
            const double minX = 0.0;
            const double maxX = 1.0;
            const double minY = 0.0;
            const double maxY = 1.0;

            var height = new[,] {{0.0, 0.0}, {0.0, 0.0}};
            ModalWavefront = new GraphData(height, minX, maxX, minY, maxY);
        }

        #region FakeData
        /// <summary>
        /// Builds a 110 x 69 lenslet grid centred on zero, maps each centre into lens space by
        /// dividing by physicalMag, and evaluates a Zernike sum there. The graph bounds stay in the
        /// unscaled physical size. For i = 0: lensletSizeX = 11.251 / 110 ≈ 0.10228, CenterX =
        /// -5.6255 + 0.05114 ≈ -5.5744, and the lens-space X ≈ -1.5927.
        /// </summary>
        public void CreateFakeData()
        {
            const int numberOfLensletsX = 110;
            const int numberOfLensletsY = 69;
            const double physicalSizeX = 11.251;
            const double physicalSizeY = 7.032;
            const double halfPhysicalSizeX = physicalSizeX / 2.0;
            const double halfPhysicalSizeY = physicalSizeY / 2.0;
            const double lensletSizeX = physicalSizeX / numberOfLensletsX;
            const double lensletSizeY = physicalSizeY / numberOfLensletsY;

            const double physicalMag = 3.5;

            // Calculate Physical Center and Width for each lenslet
            List<ImageSpace> imageSpaceList = new List<ImageSpace>();

            for (int j = 0; j < numberOfLensletsY; ++j)
            {
                for (int i = 0; i < numberOfLensletsX; ++i)
                {
                    ImageSpace newImageSpace = new ImageSpace();
                    newImageSpace.CenterX = i * lensletSizeX - halfPhysicalSizeX + (lensletSizeX / 2.0);
                    // Y is flipped so that row j = 0 sits at the top, at +halfPhysicalSizeY minus
                    // half a lenslet. Rows then step downward.
                    newImageSpace.CenterY = halfPhysicalSizeY - j * lensletSizeY - (lensletSizeY / 2.0);
                    newImageSpace.HalfWidthX = lensletSizeX / 2.0;
                    newImageSpace.HalfWidthY = lensletSizeY / 2.0;

                    // Rows are in the outer loop, so the list index is j * 110 + i. The height
                    // fill below relies on this order.
                    imageSpaceList.Add(newImageSpace);
                }
            }

            // Spot center and width on reference spots does not work with rest of Clas XT App logic
            // There needs to be lenslet space and new matrix that map the physical space
            List<ImageSpace> lensSpaceList = new List<ImageSpace>();
            foreach (ImageSpace imageSpace in imageSpaceList)
            {
                ImageSpace newLensSpace = new ImageSpace();
                newLensSpace.CenterX = imageSpace.CenterX / physicalMag;
                newLensSpace.CenterY = imageSpace.CenterY / physicalMag;
                newLensSpace.HalfWidthX = imageSpace.HalfWidthX / physicalMag;
                newLensSpace.HalfWidthY = imageSpace.HalfWidthY / physicalMag;
                lensSpaceList.Add(newLensSpace);
            }

            // Fix Coma
            List<double> zernikeFit = new List<double>();
            const int fitOrder = 4;
            // Every order-4 coefficient starts at zero, so only the two ophthalmic indices set
            // below add to the height.
            int fitNE = Formulas.GetNumberOfZernikeTerms(fitOrder);
            for (int k = 0; k < fitNE; ++k)
            {
                zernikeFit.Add(0.0);
            }
            zernikeFit[Formulas.GetZernikeIndexOphthalmic(1, -1)] = -2.0;
            zernikeFit[Formulas.GetZernikeIndexOphthalmic(1, 1)] = 2.0;

            // Calculate height
            var height = new double[numberOfLensletsX, numberOfLensletsY];
            // countI advances fastest and wraps at numberOfLensletsX, which mirrors the i-inside-j
            // order of lensSpaceList. Entry k lands in height[k % 110, k / 110].
            int countI = 0;
            int countJ = 0;
            foreach (ImageSpace imageSpace in lensSpaceList)
            {
                double newHeight = 0.0;
                for (int p = 0; p < fitNE; ++p)
                {
                    newHeight += zernikeFit[p] * Formulas.CalculateZernikePolynomial(p, imageSpace.CenterX, imageSpace.CenterY);
                }

                height[countI, countJ] = newHeight;

                countI++;
                if (countI == numberOfLensletsX)
                {
                    countI = 0;
                    countJ++;
                }
            }

            // The height array is indexed [x, y] with dimensions [110, 69], which matches how the
            // X and Y bounds are passed.
            ModalWavefront = new GraphData(height, -halfPhysicalSizeX, halfPhysicalSizeX, -halfPhysicalSizeY, halfPhysicalSizeY);
        }
        #endregion
        #endregion

        #region Deviation Angle Graph

        /// <summary>
        /// Public, unlike the other Rendering methods. It yields one vector whose coordinates are
        /// all NaN.
        /// </summary>
        public void DVAGraphRendering()
        {
            var vectors = new Vector2[1] {new Vector2(double.NaN, double.NaN, double.NaN, double.NaN)};
            DeviationData = new Vector2GraphData(vectors);
        }

        private void BlankOutDVAGraph()
        {
            var vectors = new Vector2[2] {new Vector2(0.0, 0.0, 0.0, 0.0), new Vector2(0.0, 0.0, 0.0, 0.0)};
            DeviationData = new Vector2GraphData(vectors);
        }

        /// <summary>
        /// Builds one arrow per lenslet. AOICollection and ReferenceImageSpace must hold at least
        /// NumLensletsX * NumLensletsY entries. Inactive lenslets get an all-NaN vector so the plot
        /// still has one entry per lenslet.
        /// </summary>
        public void CreateDeviationData(WavefrontDataModel currentData, double scaleFactor)
        {
            var vectors = new Vector2[currentData.WFS.NumLensletsX * currentData.WFS.NumLensletsY];
            for (int x = 0; x < (currentData.WFS.NumLensletsX * currentData.WFS.NumLensletsY); x++)
            {
                if (!currentData.AOICollection[x].Active)
                {
                    vectors[x] = new Vector2(double.NaN, double.NaN, double.NaN, double.NaN);
                    continue;
                }

                // Arrow length = angle * 10 * scaleFactor / PhysicalMag * focal length in mm. For
                // example, angle 0.001, scaleFactor 1, PhysicalMag 2 and FocalLength 0.005 m give
                // lengthFactor 5, lengthX 0.005 and a 0.025 mm arrow.
                double lengthFactor = 10.0 * scaleFactor / currentData.PhysicalMag;

                // Reference centres are in metres and centred on zero. Converting to mm and adding
                // half the image width moves the origin to the left edge.
                double startX = Formulas.MetersToMillimeters(currentData.ReferenceImageSpace[x].CenterX) + currentData.ImageSpaceWidth / 2.0;
                // Y is negated before the half-height shift, so a positive CenterY gives a smaller
                // startY.
                double startY = -Formulas.MetersToMillimeters(currentData.ReferenceImageSpace[x].CenterY) + currentData.ImageSpaceHeight / 2.0;

                double lengthX = currentData.AOICollection[x].DevAngle.AngleX * lengthFactor;
                double lengthY = currentData.AOICollection[x].DevAngle.AngleY * lengthFactor;

                double focalLength = Formulas.MetersToMillimeters(currentData.FocalLength);

                vectors[x] = new Vector2(startX, startY, startX + lengthX * focalLength, startY + lengthY * focalLength);
            }

            DeviationData = new Vector2GraphData(vectors);
        }

        #endregion

        #region Irradiance Graph

        private void IrradianceGraphRendering()
        {
            const double minX = 0.0;
            const double maxX = 1.0;
            const double minY = 0.0;
            const double maxY = 1.0;

            var height = new[,] {{0.0}};
            IrradianceGraphData = new GraphData(height, minX, maxX, minY, maxY);
        }

        private void BlankOutIrradianceGraph()
        {
            const double minX = 0.0;
            const double maxX = 1.0;
            const double minY = 0.0;
            const double maxY = 1.0;

            var height = new[,] {{0.0, 0.0}, {0.0, 0.0}};
            IrradianceGraphData = new GraphData(height, minX, maxX, minY, maxY);
        }

        /// <summary>
        /// Fills the height grid in the same row-major order as AOICollection, with count playing
        /// the role of j * NumLensletsX + i. Inactive lenslets become NaN and the rest take their
        /// Intensity.
        /// </summary>
        public void CreateIrradianceGraphData(WavefrontDataModel currentData)
        {
            int count = 0;
            var height = new double[currentData.WFS.NumLensletsX, currentData.WFS.NumLensletsY];
            for (int j = 0; j < currentData.WFS.NumLensletsY; j++)
            {
                for (int i = 0; i < currentData.WFS.NumLensletsX; i++)
                {
                    height[i, j] = !currentData.AOICollection[count].Active ? double.NaN : currentData.AOICollection[count].Intensity;

                    count++;
                }
            }

            // Physical size = lenslet count * lenslet size / PhysMag. For example, 100 lenslets *
            // 0.0002 m / 2 = 0.01 m, which gives X bounds of ±5.00 mm after conversion and
            // rounding.
            double physicalSizeX = currentData.WFS.NumLensletsX * currentData.WFS.LensletSizeX / currentData.WFS.PhysMag;
            double physicalSizeY = currentData.WFS.NumLensletsY * currentData.WFS.LensletSizeY / currentData.WFS.PhysMag;

            double halfPhysicalSizeX = physicalSizeX / 2.0;
            double halfPhysicalSizeY = physicalSizeY / 2.0;

            // Rounded to two decimals, so the axis bounds are in whole hundredths of a millimetre.
            double minX = Math.Round(Formulas.MetersToMillimeters(-halfPhysicalSizeX), 2);
            double minY = Math.Round(Formulas.MetersToMillimeters(-halfPhysicalSizeY), 2);

            double maxX = Math.Round(Formulas.MetersToMillimeters(halfPhysicalSizeX), 2);
            double maxY = Math.Round(Formulas.MetersToMillimeters(halfPhysicalSizeY), 2);

            IrradianceGraphData = new GraphData(height, minX, maxX, minY, maxY);
        }

        #endregion

        #region Zonal Wavefront Graph

        private void ZonalGraphRendering()
        {
            const double minX = 0.0;
            const double maxX = 1.0;
            const double minY = 0.0;
            const double maxY = 1.0;

            var height = new[,] {{0.0}};
            ZonalWavefront = new GraphData(height, minX, maxX, minY, maxY);
        }

        private void BlankOutZonalGraph()
        {
            const double minX = 0.0;
            const double maxX = 1.0;
            const double minY = 0.0;
            const double maxY = 1.0;

            var height = new[,] {{0.0, 0.0}, {0.0, 0.0}};
            ZonalWavefront = new GraphData(height, minX, maxX, minY, maxY);
        }

        /// <summary>
        /// Maps zonal heights onto the lenslet grid and computes their peak-to-valley. Grid
        /// dimensions and AOI flags come from WaveData.WFS, but the physical bounds come from
        /// currentData.WFS.
        /// </summary>
        public void CreateZonalGraphData(WavefrontDataModel currentData)
        {
            WavefrontData data = currentData.WaveData;
            // A null or empty map is a normal case. It sets one zero point and clears the
            // peak-to-valley value instead of throwing.
            if (data.ZonalWavefront.ZonalMap == null || data.ZonalWavefront.ZonalMap.Count == 0)
            {
                const double tmpMinX = 0.0;
                const double tmpMaxX = 1.0;
                const double tmpMinY = 0.0;
                const double tmpMaxY = 1.0;
                var tmpHeight = new[,] {{0.0}};
                ZonalWavefront = new GraphData(tmpHeight, tmpMinX, tmpMaxX, tmpMinY, tmpMaxY);
                ZonalPeakToValley = null;
                return;
            }

            int numTotalLenslets = (int) (data.WFS.NumLensletsX * data.WFS.NumLensletsY);
            // A non-empty map must have exactly one value per lenslet. Otherwise it throws
            // ArgumentException and leaves ZonalWavefront and ZonalPeakToValley unchanged.
            if (numTotalLenslets != data.ZonalWavefront.ZonalMap.Count)
            {
                throw new ArgumentException("Invalid Wavefront.");
            }

            // Include all active lenslet aoi data
            double minZ = Double.MaxValue;
            // These sentinels are replaced by the first active value. If no lenslet is active,
            // minZ stays above maxZ, and that is how the null peak-to-valley case is detected.
            double maxZ = Double.MinValue;
            var height = new double[data.WFS.NumLensletsX, data.WFS.NumLensletsY];
            for (int j = 0; j < data.WFS.NumLensletsY; j++)
            {
                for (int i = 0; i < data.WFS.NumLensletsX; i++)
                {
                    // Row-major index into both AOICollection and ZonalMap, the same order used by
                    // the irradiance and deviation builders.
                    int index = (int) (j * data.WFS.NumLensletsX + i);
                    if (data.AOICollection[index].Active)
                    {
                        height[i, j] = data.ZonalWavefront.ZonalMap[index];

                        // Update min and max z
                        if (minZ > data.ZonalWavefront.ZonalMap[index])
                        {
                            minZ = data.ZonalWavefront.ZonalMap[index];
                        }

                        if (maxZ < data.ZonalWavefront.ZonalMap[index])
                        {
                            maxZ = data.ZonalWavefront.ZonalMap[index];
                        }
                    }
                    else
                    {
                        // Inactive lenslets are drawn as NaN and are left out of the min/max
                        // range.
                        height[i, j] = double.NaN;
                    }
                }
            }

            // Calculate physical size of the wavefront
            double physicalSizeX = currentData.WFS.NumLensletsX * currentData.WFS.LensletSizeX / currentData.WFS.PhysMag;
            double physicalSizeY = currentData.WFS.NumLensletsY * currentData.WFS.LensletSizeY / currentData.WFS.PhysMag;
            double minX = Math.Round(Formulas.MetersToMillimeters(-physicalSizeX / 2.0), 2);
            double minY = Math.Round(Formulas.MetersToMillimeters(-physicalSizeY / 2.0), 2);
            double maxX = Math.Round(Formulas.MetersToMillimeters(physicalSizeX / 2.0), 2);
            double maxY = Math.Round(Formulas.MetersToMillimeters(physicalSizeY / 2.0), 2);

            ZonalWavefront = new GraphData(height, minX, maxX, minY, maxY);
            // Peak-to-valley is converted from metres to microns and rounded to three decimals.
            // For example, max 2e-7 m and min -1e-7 m give 0.3.
            ZonalPeakToValley = maxZ >= minZ ? (double?)Math.Round(Formulas.MetersToMicrons(maxZ - minZ), 3) : null;
        }
        #endregion
    }
}
