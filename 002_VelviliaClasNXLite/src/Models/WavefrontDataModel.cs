/*
 * Flattens one WavefrontData result, together with the WavefrontSettingsModel used to produce it,
 * into separately bindable properties. CopyData is the single entry point. It records the settings
 * in use and copies the frame, AOI, camera, sensor and reference lists into new
 * ObservableCollections. It then derives display values: pixel statistics from the newest raw
 * frame, image-space size from the lenslet geometry, and scaled Zernike coefficients and Seidel
 * terms from the modal result. Every property setter routes through the inherited NotifyIfModified
 * helper. Values that a given call does not touch, such as sensor values when no sensor is
 * present, keep whatever they held before.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using Velvilia.WaveFrontAPI;

namespace Velvilia.ClasNXLite.Models
{
    /// <summary>
    /// The only logic is in CopyData. Every public property is a field-backed pair whose setter
    /// passes its backing field by reference to NotifyIfModified from the NotificationObject base.
    /// Adding a property means adding a field and repeating that pattern.
    /// </summary>
    public class WavefrontDataModel : WavefrontToolkit.Utility.NotificationObject
    {
        #region Explicit Data
        /// <summary>
        /// Holds the WavefrontData most recently passed to CopyData. CopyData assigns this field
        /// directly rather than through the WaveData property, so that assignment does not go
        /// through NotifyIfModified, unlike every other value the method sets.
        /// </summary>
        private WavefrontData _WaveData;
        #endregion

        #region Data Members
        /// <summary>
        /// CopyData replaces the collection fields wholesale with new ObservableCollection
        /// instances built from the source lists. Code that holds on to an earlier collection
        /// instance will not see the new items and must re-read the property.
        /// </summary>
        private ObservableCollection<Frame> _RawFrames;
        private ObservableCollection<ProcessedFrame> _ProcessedFrames;
        private int _ImageWidth;
        private int _ImageHeight;
        private short _BitDepth;
        private double _Exposure;
        private int _FrameNumber;
        private string _TimeStamp;
        /// <summary>
        /// _MinPixel, _MaxPixel and _AvgPixel come from Item1, Item2 and Item3 of the tuple that
        /// CalcMinMaxAvg returns for the newest raw frame.
        /// </summary>
        private int _MinPixel;
        private int _MaxPixel;
        private double _AvgPixel;
        private ObservableCollection<AOI> _AOICollection;
        private ObservableCollection<PowerMap> _PowerMap;
        private CameraConfiguration _CameraConfig;
        private double? _PixelWidth;
        private double? _PixelHeight;
        private string _CameraName;
        private ModalInfo _ModalWavefront;
        private ZonalInfo _ZonalWavefront;
        private Reference _ReferenceData;
        /// <summary>
        /// The modal fields from _ModalType through _SeidelComa are cleared together when there is
        /// no usable modal result, apart from _AnalysisCircle, which CopyData sets separately. The
        /// numeric fields are nullable for that reason, and _ModalType uses an empty string instead
        /// of null.
        /// </summary>
        private string _ModalType;
        private uint? _ModalOrder;
        /// <summary>
        /// _ModalRadius, _ModalCenterX and _ModalCenterY hold the analysis circle values after
        /// MetersToMillimeters, while _AnalysisCircle keeps the unconverted circle object.
        /// </summary>
        private double? _ModalRadius;
        private double? _ModalCenterX;
        private double? _ModalCenterY;
        private ObservableCollection<double> _Coefficients;
        private ObservableCollection<string> _DisplayCoefficients;
        private ModalCircle _AnalysisCircle;
        private double? _RadiusOfCurvature;
        private double? _SeidelAstigmatism;
        private double? _SeidelAxis;
        private double? _SeidelComa;
        private WavefrontSensor _WFS;
        /// <summary>
        /// The sensor fields from _FocalLength through _ImageSpaceHeight are written only when the
        /// source data carries a WavefrontSensor; otherwise they keep their earlier values.
        /// </summary>
        private double _FocalLength;
        private double _LensletSizeX;
        private double _LensletSizeY;
        private uint _NumLensletsX;
        private uint _NumLensletsY;
        private double _PhysicalMag;
        private double _ImageSpaceWidth;
        private double _ImageSpaceHeight;
        private string _ReferenceFileName;
        private ObservableCollection<AOI> _ReferenceAOICollection;
        private ObservableCollection<ImageSpace> _ReferenceImageSpace;
        private bool _AnalyzedFromFile;
        private string _AnalyzedFileName;
        /// <summary>
        /// The fields from _ImageTransform onward record the processing setup. The transform comes
        /// from the WavefrontData itself, the noise and centroid thresholds from the first
        /// processed frame, and the rest from the settings model passed to CopyData.
        /// </summary>
        private TransformEnum? _ImageTransform;
        private string _NoiseAlgorithm;
        private double? _NoiseThreshold;
        private string _CentroidAlgorithm;
        private double? _CentroidThreshold;
        private string _DVAAlgorithm;
        private bool? _DVAAvgRemoved;
        private string _FAAlgorithm;
        private bool? _FAEnabled;
        private int? _FACount;
        private string _SecMomAlgorithm;
        private bool? _SecMomEnabled;
        private bool? _FilterOn2Mom;
        private double? _SecMomFilterThresh;
        private string _ModalAlgorithm;
        private bool? _ModalEnabled;
        private bool? _ModalAutoCenter;
        private bool? _ModalAutoRadius;
        private bool? _ModalWeightByIrradiance;
        private string _ZonalAlgorithm;
        private bool? _ZonalEnabled;
        private bool? _ZonalWeightByIrradiance;
        #endregion

        /// <summary>
        /// Fills the model from one analysis result. The steps run in this order because later
        /// steps read properties set earlier: RawFrames for the image statistics, WFS and the
        /// lenslet values for the image-space size, and ModalRadius for the display coefficients.
        /// data and settings must not be null, and data.ReferenceData is read without a check.
        /// </summary>
        public void CopyData(WavefrontData data, WavefrontSettingsModel settings)
        {
            _WaveData = data;

            #region Settings Copy
            // The transform is the one value in the settings region taken from data rather than
            // from settings.
            ImageTransform = data.Transform;

            // Each setting is read once here; later edits to the settings model are not reflected
            // until CopyData runs again.
            NoiseAlgorithm = settings.NoisePlugin;
            CentroidAlgorithm = settings.CentroidPlugin;
            DVAAlgorithm = settings.DeviationAnglePlugin;
            DVAAvgRemoved = settings.RemoveDVATipTilt;
            FAAlgorithm = settings.AveragingPlugin;
            FAEnabled = settings.UseFrameAveraging;
            FACount = settings.AveragingNumber;
            SecMomAlgorithm = settings.SecondMomentPlugin;
            SecMomEnabled = settings.UseSecondMoment;
            FilterOn2Mom = settings.FilterSecondMoments;
            SecMomFilterThresh = settings.SecondMomentThreshold;
            ModalAlgorithm = settings.ModalWavefrontPlugin;
            ModalEnabled = settings.UseModalReconstruction;
            ModalAutoCenter = settings.ModalCircleAutoCenter;
            ModalAutoRadius = settings.ModalCircleAutoRadius;
            ModalWeightByIrradiance = settings.ModalWeightByIrradiance;
            ZonalAlgorithm = settings.ZonalWavefrontPlugin;
            ZonalEnabled = settings.UseZonalReconstruction;
            ZonalWeightByIrradiance = settings.ZonalWeightByIrradiance;
            #endregion

            // Each source list is copied into a new ObservableCollection, so this model gets its
            // own collection objects. A null source list makes the ObservableCollection
            // constructor throw ArgumentNullException.
            RawFrames = new ObservableCollection<Frame>(data.RawFrames);
            ProcessedFrames = new ObservableCollection<ProcessedFrame>(data.ProcessedFrames);
            AOICollection = new ObservableCollection<AOI>(data.AOICollection);
            CameraConfig = data.CamConfig;
            ModalWavefront = data.ModalWavefront;
            ZonalWavefront = data.ZonalWavefront;
            // AnalysisCircle falls back to null when there is no modal result. This clears it even
            // though the modal block further down never assigns it.
            AnalysisCircle = data.ModalWavefront != null ? data.ModalWavefront.AnalysisCircle : null;


            #region Latest Image Data
            // Image values come from the newest frame, the last element of RawFrames; for example,
            // with three raw frames frameIndex is 2. With an empty list the whole block is skipped
            // and the previous image values stay as they were.
            if (RawFrames != null && RawFrames.Count > 0)
            {
                int frameIndex = RawFrames.Count - 1;
                // PixelsPerScanline gives the width and ScanLines the height; both are cast to int
                // to match the properties.
                ImageWidth = (int)RawFrames[frameIndex].PixelsPerScanline;
                ImageHeight = (int)RawFrames[frameIndex].ScanLines;
                BitDepth = RawFrames[frameIndex].BitDepth;
                Exposure = RawFrames[frameIndex].Exposure;
                FrameTime time = RawFrames[frameIndex].TimeStamp;
                FrameNumber = (int)time.FrameNumber;
                // The timestamp is kept only as its ToString text, so the property holds a display
                // string rather than the original value.
                TimeStamp = time.TimeStamp.ToString();

                // CalcMinMaxAvg runs on the same frame that the size and exposure came from, so
                // every value in this block describes one frame.
                Tuple<int, int, double> calcs = WavefrontToolkit.Utility.Formulas.CalcMinMaxAvg(RawFrames[frameIndex]);
                MinPixel = calcs.Item1;
                MaxPixel = calcs.Item2;
                AvgPixel = calcs.Item3;
            }
            #endregion

            #region Latest Processed Frame Data
            // Unlike the raw image block, the thresholds are read from the first processed frame,
            // index 0, not the last. With no processed frames, both thresholds keep their earlier
            // values.
            if (ProcessedFrames != null && ProcessedFrames.Count > 0)
            {
                NoiseThreshold = ProcessedFrames[0].NoiseThreshold;
                CentroidThreshold = ProcessedFrames[0].CentroidThreshold;
            }
            #endregion

            #region WFS Data
            // WFS is assigned before the null check. A missing sensor therefore sets WFS to null
            // while the derived sensor values below stay unchanged.
            WFS = data.WFS;
            if (WFS != null)
            {
                FocalLength = WFS.FocalLength;
                LensletSizeX = WFS.LensletSizeX;
                LensletSizeY = WFS.LensletSizeY;
                NumLensletsX = WFS.NumLensletsX;
                NumLensletsY = WFS.NumLensletsY;
                PhysicalMag = WFS.PhysMag;
                // Image-space size is lenslet count times lenslet pitch divided by the physical
                // magnification, then passed to MetersToMillimeters. Example: 40 lenslets of
                // 0.00015 at a magnification of 2 give 40 * 0.00015 / 2 = 0.003 before the
                // conversion. The uint count is widened to double, so a PhysicalMag of zero gives
                // an infinite or NaN result rather than an exception.
                ImageSpaceWidth = WavefrontToolkit.Utility.Formulas.MetersToMillimeters((NumLensletsX * LensletSizeX) / PhysicalMag);
                ImageSpaceHeight = WavefrontToolkit.Utility.Formulas.MetersToMillimeters((NumLensletsY * LensletSizeY) / PhysicalMag);
            }
            #endregion
            #region Reference Data
            // The reference path joins ReferenceDirectory and ReferenceFileName with Path.Combine;
            // if the file name part is rooted, Path.Combine returns it alone. This region has no
            // null check, so data.ReferenceData and both of its lists must be present.
            ReferenceFileName = System.IO.Path.Combine(data.ReferenceData.ReferenceDirectory, data.ReferenceData.ReferenceFileName);
            ReferenceAOICollection = new ObservableCollection<AOI>(data.ReferenceData.AOICollection);
            ReferenceImageSpace = new ObservableCollection<ImageSpace>(data.ReferenceData.ImageSpace);
            #endregion

            #region Analyzed Data
            //  check for valid data
            if (data.ModalWavefront != null && data.ModalWavefront.Coefficients != null && data.ModalWavefront.Coefficients.Count >= 5)
            {
                // Reached only when a modal result exists with a coefficient list of at least five
                // entries. With fewer coefficients, or no list at all, the else branch clears
                // every modal value instead.
                ModalOrder = data.ModalWavefront.CoefOrder;
                // Radius and center go through MetersToMillimeters for display. The formula calls
                // below still use the unconverted AnalysisCircle.Radius.
                ModalRadius = WavefrontToolkit.Utility.Formulas.MetersToMillimeters(data.ModalWavefront.AnalysisCircle.Radius);
                ModalCenterX = WavefrontToolkit.Utility.Formulas.MetersToMillimeters(data.ModalWavefront.AnalysisCircle.CenterX);
                ModalCenterY = WavefrontToolkit.Utility.Formulas.MetersToMillimeters(data.ModalWavefront.AnalysisCircle.CenterY);
                // ModalType is set to the fixed label "Malacara" whenever this branch runs; it is
                // not taken from data or settings.
                ModalType = "Malacara";
                Coefficients = new ObservableCollection<double>(data.ModalWavefront.Coefficients);
                {
                    // The extra braces only scope list. Each display string scales the raw
                    // coefficient by the circle radius: ModalRadius is converted back with
                    // MillimetersToMeters, multiplied by the coefficient, passed through
                    // MetersToMicrons and formatted with the DefaultModalCoefficientFormat
                    // application setting. Example: a coefficient of 0.5 with a radius of 0.002
                    // gives 0.001 before MetersToMicrons. ModalRadius was assigned just above, so
                    // the cast to double always has a value.
                    ObservableCollection<string> list = new ObservableCollection<string>();
                    foreach (double coef in Coefficients)
                    {
                        list.Add(WavefrontToolkit.Utility.Formulas.MetersToMicrons(coef * WavefrontToolkit.Utility.Formulas.MillimetersToMeters((double)ModalRadius)).ToString(Properties.Settings.Default.DefaultModalCoefficientFormat));
                    }
                    // The list is filled completely before it is assigned, so DisplayCoefficients
                    // holds one string per coefficient in the same order and is not exposed while
                    // half built.
                    DisplayCoefficients = list;
                }
                // These four results are computed from the source coefficient list and the
                // unconverted radius, not from the Coefficients or ModalRadius properties.
                // SeidelAxis depends on the coefficients alone.
                RadiusOfCurvature = WavefrontToolkit.Utility.Formulas.RadiusOfCurvatureMeters(data.ModalWavefront.AnalysisCircle.Radius, data.ModalWavefront.Coefficients);
                SeidelAstigmatism = WavefrontToolkit.Utility.Formulas.SeidelAstigmatismMicrons(data.ModalWavefront.AnalysisCircle.Radius, data.ModalWavefront.Coefficients);
                SeidelAxis = WavefrontToolkit.Utility.Formulas.SeidelAstigmaticAxisDegrees(data.ModalWavefront.Coefficients);
                SeidelComa = WavefrontToolkit.Utility.Formulas.SeidelComa(data.ModalWavefront.AnalysisCircle.Radius, data.ModalWavefront.Coefficients);
            }
            else
            {
                // Every modal display value is cleared together, so no modal value from an earlier
                // call survives; ModalType becomes an empty string rather than null.
                ModalOrder = null;
                ModalRadius = null;
                ModalCenterX = null;
                ModalCenterY = null;
                ModalType = string.Empty;
                Coefficients = null;
                DisplayCoefficients = null;
                RadiusOfCurvature = null;
                SeidelAstigmatism = null;
                SeidelAxis = null;
                SeidelComa = null;
            }
            #endregion
        }

        #region Properties
        #region Setup
        public WavefrontData WaveData
        {
            get { return _WaveData; }
            // CopyData does not use this setter; it writes _WaveData directly. Assigning through
            // this property is the route that goes through NotifyIfModified.
            set { NotifyIfModified(ref _WaveData, value); }
        }
        #endregion
        #region Waveform Data
        /// <summary>
        /// Gets or sets the RawFrames
        /// </summary>
        public ObservableCollection<Frame> RawFrames
        {
            get { return _RawFrames; }
            // Replacing RawFrames here does not recompute ImageWidth, the pixel statistics or the
            // other latest-image values; only CopyData derives them.
            set { NotifyIfModified(ref _RawFrames, value); }
        }
        /// <summary>
        /// Gets or sets the ProcessedFrames
        /// </summary>
        public ObservableCollection<ProcessedFrame> ProcessedFrames
        {
            get { return _ProcessedFrames; }
            set { NotifyIfModified(ref _ProcessedFrames, value); }
        }
        /// <summary>
        /// Gets or sets the ImageWidth
        /// </summary>
        public int ImageWidth
        {
            get { return _ImageWidth; }
            set { NotifyIfModified(ref _ImageWidth, value); }
        }
        /// <summary>
        /// Gets or sets the ImageHeight
        /// </summary>
        public int ImageHeight
        {
            get { return _ImageHeight; }
            set { NotifyIfModified(ref _ImageHeight, value); }
        }
        /// <summary>
        /// Gets or sets the BitDepth
        /// </summary>
        public short BitDepth
        {
            get { return _BitDepth; }
            set { NotifyIfModified(ref _BitDepth, value); }
        }
        /// <summary>
        /// Gets or sets the Exposure
        /// </summary>
        public double Exposure
        {
            get { return _Exposure; }
            set { NotifyIfModified(ref _Exposure, value); }
        }
        /// <summary>
        /// Gets or sets the FrameNumber
        /// </summary>
        public int FrameNumber
        {
            get { return _FrameNumber; }
            set { NotifyIfModified(ref _FrameNumber, value); }
        }
        /// <summary>
        /// Gets or sets the TimeStamp
        /// </summary>
        public string TimeStamp
        {
            get { return _TimeStamp; }
            set { NotifyIfModified(ref _TimeStamp, value); }
        }
        /// <summary>
        /// Gets or sets the MinPixel
        /// </summary>
        public int MinPixel
        {
            get { return _MinPixel; }
            set { NotifyIfModified(ref _MinPixel, value); }
        }
        /// <summary>
        /// Gets or sets the MaxPixel
        /// </summary>
        public int MaxPixel
        {
            get { return _MaxPixel; }
            set { NotifyIfModified(ref _MaxPixel, value); }
        }
        /// <summary>
        /// Gets or sets the AvgPixel
        /// </summary>
        public double AvgPixel
        {
            get { return _AvgPixel; }
            set { NotifyIfModified(ref _AvgPixel, value); }
        }
        /// <summary>
        /// Gets or sets the AOICollection
        /// </summary>
        public ObservableCollection<AOI> AOICollection
        {
            get { return _AOICollection; }
            set { NotifyIfModified(ref _AOICollection, value); }
        }
        /// <summary>
        /// Gets or sets the PowerMap
        /// </summary>
        public ObservableCollection<PowerMap> PowerMap
        {
            get { return _PowerMap; }
            set { NotifyIfModified(ref _PowerMap, value); }
        }
        /// <summary>
        /// Gets or sets the CameraConfig
        /// </summary>
        public CameraConfiguration CameraConfig
        {
            get { return _CameraConfig; }
            set { NotifyIfModified(ref _CameraConfig, value); }
        }
        /// <summary>
        /// Gets or sets the PixelWidth
        /// </summary>
        public double? PixelWidth
        {
            get { return _PixelWidth; }
            set { NotifyIfModified(ref _PixelWidth, value); }
        }
        /// <summary>
        /// Gets or sets the PixelHeight
        /// </summary>
        public double? PixelHeight
        {
            get { return _PixelHeight; }
            set { NotifyIfModified(ref _PixelHeight, value); }
        }
        /// <summary>
        /// Gets or sets the CameraName
        /// </summary>
        public string CameraName
        {
            get { return _CameraName; }
            set { NotifyIfModified(ref _CameraName, value); }
        }
        /// <summary>
        /// Gets or sets the ModalWavefront
        /// </summary>
        public ModalInfo ModalWavefront
        {
            get { return _ModalWavefront; }
            // Assigning a new ModalWavefront here does not refresh AnalysisCircle, Coefficients or
            // the Seidel values; CopyData derives all of those from data.
            set { NotifyIfModified(ref _ModalWavefront, value); }
        }
        
        /// <summary>
        /// Filled from data by CopyData; no other value in this model is derived from it.
        /// </summary>
        public ZonalInfo ZonalWavefront
        {
            get { return _ZonalWavefront; }
            set { NotifyIfModified(ref _ZonalWavefront, value); }
        }
        /// <summary>
        /// Gets or sets the ReferenceData
        /// </summary>
        public Reference ReferenceData
        {
            get { return _ReferenceData; }
            set { NotifyIfModified(ref _ReferenceData, value); }
        }
        /// <summary>
        /// Gets or set the Modal Type
        /// </summary>
        public string ModalType
        {
            get { return _ModalType; }
            set { NotifyIfModified(ref _ModalType, value); }
        }
        /// <summary>
        /// Gets the Zernike order
        /// </summary>
        public uint? ModalOrder
        {
            get { return _ModalOrder; }
            set { NotifyIfModified(ref _ModalOrder, value); }
        }
        /// <summary>
        /// Gets the image space Zernike radius
        /// </summary>
        public double? ModalRadius
        {
            get { return _ModalRadius; }
            // Holds the radius after MetersToMillimeters. CopyData converts it back with
            // MillimetersToMeters when building DisplayCoefficients, so storing it in another unit
            // here would change every display string.
            set { NotifyIfModified(ref _ModalRadius, value); }
        }
        /// <summary>
        /// Gets the Zernike Center X position
        /// </summary>
        public double? ModalCenterX
        {
            get { return _ModalCenterX; }
            set { NotifyIfModified(ref _ModalCenterX, value); }
        }
        /// <summary>
        /// Gets the Zernike Center Y position
        /// </summary>
        public double? ModalCenterY
        {
            get { return _ModalCenterY; }
            set { NotifyIfModified(ref _ModalCenterY, value); }
        }
        /// <summary>
        /// Gets the Zernike Coefficients
        /// </summary>
        public ObservableCollection<double> Coefficients
        {
            get { return _Coefficients; }
            // Holds the unscaled coefficients in source order. DisplayCoefficients is derived from
            // them entry by entry but is not rebuilt when this property changes.
            set { NotifyIfModified(ref _Coefficients, value); }
        }
        /// <summary>
        /// Gets the Zernike Display Coefficients
        /// </summary>
        public ObservableCollection<string> DisplayCoefficients
        {
            get { return _DisplayCoefficients; }
            set { NotifyIfModified(ref _DisplayCoefficients, value); }
        }
        /// <summary>
        /// Gets the Zernike Analysis Circle
        /// </summary>
        public ModalCircle AnalysisCircle
        {
            get { return _AnalysisCircle; }
            // Keeps the circle exactly as found in ModalWavefront, without the conversions applied
            // to ModalRadius, ModalCenterX and ModalCenterY.
            set { NotifyIfModified(ref _AnalysisCircle, value); }
        }
        /// <summary>
        /// Gets the Zernike Radius of Curvature
        /// </summary>
        public double? RadiusOfCurvature
        {
            get { return _RadiusOfCurvature; }
            // Null whenever the modal result is missing or has fewer than five coefficients; the
            // same holds for the three Seidel properties below.
            set { NotifyIfModified(ref _RadiusOfCurvature, value); }
        }
        /// <summary>
        /// Gets the Zernike Seidel Astigmatism
        /// </summary>
        public double? SeidelAstigmatism
        {
            get { return _SeidelAstigmatism; }
            set { NotifyIfModified(ref _SeidelAstigmatism, value); }
        }
        /// <summary>
        /// Gets the Zernike Seidel Astigmatic Axis
        /// </summary>
        public double? SeidelAxis
        {
            get { return _SeidelAxis; }
            set { NotifyIfModified(ref _SeidelAxis, value); }
        }
        /// <summary>
        /// Gets the Zernike Seidel Coma
        /// </summary>
        public double? SeidelComa
        {
            get { return _SeidelComa; }
            set { NotifyIfModified(ref _SeidelComa, value); }
        }
        #endregion
        #region WFS Data
        /// <summary>
        /// Gets or sets the Wavefront Sensor
        /// </summary>
        public WavefrontSensor WFS
        {
            get { return _WFS; }
            // Setting WFS alone does not update FocalLength, the lenslet values or the image-space
            // size; CopyData reads those from the sensor only when it is not null.
            set { NotifyIfModified(ref _WFS, value); }
        }
        /// <summary>
        /// Gets or sets the FocalLength
        /// </summary>
        public double FocalLength
        {
            get { return _FocalLength; }
            set { NotifyIfModified(ref _FocalLength, value); }
        }
        /// <summary>
        /// Gets or sets the LensletSizeX
        /// </summary>
        public double LensletSizeX
        {
            get { return _LensletSizeX; }
            set { NotifyIfModified(ref _LensletSizeX, value); }
        }
        /// <summary>
        /// Gets or sets the LensletSizeY
        /// </summary>
        public double LensletSizeY
        {
            get { return _LensletSizeY; }
            set { NotifyIfModified(ref _LensletSizeY, value); }
        }
        /// <summary>
        /// Gets or sets the NumLensletsX
        /// </summary>
        public uint NumLensletsX
        {
            get { return _NumLensletsX; }
            set { NotifyIfModified(ref _NumLensletsX, value); }
        }
        /// <summary>
        /// Gets or sets the NumLensletsY
        /// </summary>
        public uint NumLensletsY
        {
            get { return _NumLensletsY; }
            set { NotifyIfModified(ref _NumLensletsY, value); }
        }
        /// <summary>
        /// Gets or sets the Physical Magnification
        /// </summary>
        public double PhysicalMag
        {
            get { return _PhysicalMag; }
            set { NotifyIfModified(ref _PhysicalMag, value); }
        }
        /// <summary>
        /// Gets or sets the ImageSpaceWidth
        /// </summary>
        public double ImageSpaceWidth
        {
            get { return _ImageSpaceWidth; }
            // Holds the output of MetersToMillimeters; see CopyData for how lenslet count, pitch
            // and magnification combine, and likewise for ImageSpaceHeight.
            set { NotifyIfModified(ref _ImageSpaceWidth, value); }
        }
        /// <summary>
        /// Gets or sets the ImageSpaceHeight
        /// </summary>
        public double ImageSpaceHeight
        {
            get { return _ImageSpaceHeight; }
            set { NotifyIfModified(ref _ImageSpaceHeight, value); }
        }
        #endregion
        #region Reference File
        /// <summary>
        /// Gets or sets the ReferenceFileName
        /// </summary>
        public string ReferenceFileName
        {
            get { return _ReferenceFileName; }
            // Holds the combined directory and file path from Path.Combine, not the bare file
            // name.
            set { NotifyIfModified(ref _ReferenceFileName, value); }
        }
        /// <summary>
        /// Gets or sets the ReferenceAOICollection
        /// </summary>
        public ObservableCollection<AOI> ReferenceAOICollection
        {
            get { return _ReferenceAOICollection; }
            set { NotifyIfModified(ref _ReferenceAOICollection, value); }
        }
        /// <summary>
        /// Gets or sets the ReferenceImageSpace
        /// </summary>
        public ObservableCollection<ImageSpace> ReferenceImageSpace
        {
            get { return _ReferenceImageSpace; }
            set { NotifyIfModified(ref _ReferenceImageSpace, value); }
        }
        #endregion
        #region Analyzed Data
        /// <summary>
        /// Gets or sets an flag indicating if this data collection was created from analyzing other data
        /// </summary>
        public bool AnalyzedFromFile
        {
            get { return _AnalyzedFromFile; }
            set { NotifyIfModified(ref _AnalyzedFromFile, value); }
        }
        public string AnalyzedFileName
        {
            get { return _AnalyzedFileName; }
            set { NotifyIfModified(ref _AnalyzedFileName, value); }
        }
        /// <summary>
        /// Gets or sets the ImageTransform
        /// </summary>
        public TransformEnum? ImageTransform
        {
            get { return _ImageTransform; }
            set { NotifyIfModified(ref _ImageTransform, value); }
        }
        /// <summary>
        /// Gets or sets the Noise Algorithm
        /// </summary>
        public string NoiseAlgorithm
        {
            get { return _NoiseAlgorithm; }
            set { NotifyIfModified(ref _NoiseAlgorithm, value); }
        }
        /// <summary>
        /// Gets or sets the NoiseThreshold
        /// </summary>
        public double? NoiseThreshold
        {
            // Comes from the first processed frame rather than from the settings model, as does
            // CentroidThreshold.
            get { return _NoiseThreshold; }
            set { NotifyIfModified(ref _NoiseThreshold, value); }
        }
        /// <summary>
        /// Gets or sets the Centroid Algorithm
        /// </summary>
        public string CentroidAlgorithm
        {
            get { return _CentroidAlgorithm; }
            set { NotifyIfModified(ref _CentroidAlgorithm, value); }
        }
        /// <summary>
        /// Gets or sets the CentroidThreshold
        /// </summary>
        public double? CentroidThreshold
        {
            get { return _CentroidThreshold; }
            set { NotifyIfModified(ref _CentroidThreshold, value); }
        }
        /// <summary>
        /// Gets or sets the DVA Algorithm
        /// </summary>
        public string DVAAlgorithm
        {
            get { return _DVAAlgorithm; }
            set { NotifyIfModified(ref _DVAAlgorithm, value); }
        }
        /// <summary>
        /// Gets or sets the DVAAvgRemoved
        /// </summary>
        public bool? DVAAvgRemoved
        {
            get { return _DVAAvgRemoved; }
            set { NotifyIfModified(ref _DVAAvgRemoved, value); }
        }
        /// <summary>
        /// Gets or sets the Frame Averaging Algorithm
        /// </summary>
        public string FAAlgorithm
        {
            get { return _FAAlgorithm; }
            set { NotifyIfModified(ref _FAAlgorithm, value); }
        }
        /// <summary>
        /// Gets or sets the FAEnabled
        /// </summary>
        public bool? FAEnabled
        {
            get { return _FAEnabled; }
            set { NotifyIfModified(ref _FAEnabled, value); }
        }
        /// <summary>
        /// Gets or sets the FACount
        /// </summary>
        public int? FACount
        {
            get { return _FACount; }
            // Copied from settings.AveragingNumber; CopyData stores it whatever the value of
            // FAEnabled.
            set { NotifyIfModified(ref _FACount, value); }
        }
        /// <summary>
        /// Gets or sets the Second Moment Algorithm
        /// </summary>
        public string SecMomAlgorithm
        {
            get { return _SecMomAlgorithm; }
            set { NotifyIfModified(ref _SecMomAlgorithm, value); }
        }
        /// <summary>
        /// Gets or sets the SecMomEnabled
        /// </summary>
        public bool? SecMomEnabled
        {
            get { return _SecMomEnabled; }
            set { NotifyIfModified(ref _SecMomEnabled, value); }
        }
        /// <summary>
        /// Gets or sets the FilterOn2Mom
        /// </summary>
        public bool? FilterOn2Mom
        {
            get { return _FilterOn2Mom; }
            set { NotifyIfModified(ref _FilterOn2Mom, value); }
        }
        /// <summary>
        /// Gets or sets the SecMomFilterThresh
        /// </summary>
        public Double? SecMomFilterThresh
        {
            get { return _SecMomFilterThresh; }
            // Declared with Double?, the same type as double? used elsewhere.
            set { NotifyIfModified(ref _SecMomFilterThresh, value); }
        }
        /// <summary>
        /// Gets or sets the Modal Algorithm
        /// </summary>
        public string ModalAlgorithm
        {
            get { return _ModalAlgorithm; }
            set { NotifyIfModified(ref _ModalAlgorithm, value); }
        }
        /// <summary>
        /// Gets or sets the ModalEnabled
        /// </summary>
        public bool? ModalEnabled
        {
            get { return _ModalEnabled; }
            set { NotifyIfModified(ref _ModalEnabled, value); }
        }
        /// <summary>
        /// Gets or sets the ModalAutoCenter
        /// </summary>
        public bool? ModalAutoCenter
        {
            get { return _ModalAutoCenter; }
            set { NotifyIfModified(ref _ModalAutoCenter, value); }
        }
        /// <summary>
        /// Gets or sets the ModalAutoRadius
        /// </summary>
        public bool? ModalAutoRadius
        {
            get { return _ModalAutoRadius; }
            set { NotifyIfModified(ref _ModalAutoRadius, value); }
        }
        /// <summary>
        /// Gets or sets the ModalWeightByIrradiance
        /// </summary>
        public bool? ModalWeightByIrradiance
        {
            get { return _ModalWeightByIrradiance; }
            set { NotifyIfModified(ref _ModalWeightByIrradiance, value); }
        }
        /// <summary>
        /// Gets or sets the Zonal Algorithm
        /// </summary>
        public string ZonalAlgorithm
        {
            get { return _ZonalAlgorithm; }
            set { NotifyIfModified(ref _ZonalAlgorithm, value); }
        }
        /// <summary>
        /// Gets or sets the ZonalEnabled
        /// </summary>
        public bool? ZonalEnabled
        {
            get { return _ZonalEnabled; }
            set { NotifyIfModified(ref _ZonalEnabled, value); }
        }
        /// <summary>
        /// Gets or sets the ZonalWeightByIrradiance
        /// </summary>
        public bool? ZonalWeightByIrradiance
        {
            get { return _ZonalWeightByIrradiance; }
            // The last of the settings values that CopyData copies. Each new setting needs a
            // backing field, a property like this one and an assignment in the settings region of
            // CopyData.
            set { NotifyIfModified(ref _ZonalWeightByIrradiance, value); }
        }
        #endregion
        #endregion
    }
}
