using Velvilia.ClasNXLite.ApiInterface;
using Velvilia.ClasNXLite.Exceptions;
using Velvilia.ClasNXLite.Resources;
using Velvilia.WaveFrontAPI;
using Velvilia.WavefrontToolkit.Utility;
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Xml.Serialization;

namespace Velvilia.ClasNXLite.Models
{
    /// <summary>
    /// Model used for Wavefront Analysis settings.
    /// </summary>
    [Serializable]
    public class WavefrontSettingsModel : NotificationObject
    {
        #region Private Members

        // Reference Subtract.
        private string _ReferenceFileLocation;  // File Location (Local WF, Device WF or Network File).
        private string _ReferenceFileName;  // File Name (for UI display).
        private string _ReferenceFilePath;  // Full File Path (to pass to reconstruction operation).

        // Tip/Tilt removal.
        private string _RemoveTipTiltPlugin;
        private bool _RemoveDVATipTilt;

        // Acquisition and filtering settings
        private string _CameraFormat;               // name of camera format plugin
        private string _CameraPlugin;               // name of camera control plugin
        private double _IntegrationTime;             // desired integration time
        private string _NoisePlugin;                // name of noise filtering plugin
        private int _NoiseThreshold;                // threshold for noise filtering in grey levels

        // Centroid settings
        private string _CentroidPlugin;             // name of centroiding plugin
        private double _CentroidThreshold;          // threshold for centroid calculation in grey levels

        // Frame averaging
        private bool _UseFrameAveraging;            // flag to indicate using frame averaging
        private string _AveragingPlugin;            // plugin handling the frame averaging
        private double _AveragingWeight;            // used to weight out post-MLA spots below centroid threshold
        private int _AveragingNumber;               // number of images to average together for each result
        private bool _AcquireUntilFAComplete;       // Flag to indicate that acquisition will process until the number of AveragingNumber cycles are complete.
        // during each frame averaging cycle

        // Second moment calculation
        private bool _UseSecondMoment;              // flag to indicate using second moment calculation
        private string _SecondMomentPlugin;         // plugin computing the 2nd moment values
        private bool _FilterSecondMoments;          // whether to exclude low quality second moments from dynamic range calc
        private double _SecondMomentThreshold;      // cutoff point for accepting a 2nd moment calculation in the dynamic range calc

        // Dynamic Deviation Angle settings
        private string _DeviationAnglePlugin;       // name of dynamic deviation angle plugin
        private string _MaskControllerPlugin;       // name of the mask controller used by the DVA plugin

        // Modal reconstruction
        private bool _UseModalReconstruction;       // flag to indicate using modal reconstruction
        private string _ModalWavefrontPlugin;       // name of modal reconstruction plugin to use
        private string _ZonalWavefrontPlugin;       // name of zonal reconstruction plugin to use (needed for maetric calculations)
        private uint _ModalOrder;                   // order of modal polynomial to fit
        private bool _ModalWeightByIrradiance;      // flag to indicate using irradiance to weight spots
        private bool _ModalCovariant;               // flag to indicate value calculation method
        private double _ModalCircleXCenterMM;       // Center of modal circle in x in mm
        private double _ModalCircleYCenterMM;       // Center of modal circle in y in mm
        private bool _ModalCircleAutoCenter;        // Flag to indicate modal circle to auto center
        private double _ModalCircleThreshold;       // Modal circle radius / sample width threshold
        private double _ModalCircleRadiusMM;        // Radius of modal circle in mm
        private bool _ModalCircleAutoRadius;        // Flag to indicate modal circle to auto select a radius, not limited to min radius
        private bool _ModalCircleUseMinRadius;      // Flag to indicate if modal circle radius can only increase from the set value

        // Zonal reconstruction
        private bool _UseZonalReconstruction;       // flag to indicate using zonal reconstruction
        private uint _ZonalIterations;              // number of iterations to complete the zonal reconstruction
        private bool _ZonalWeightByIrradiance;      // flag to indicate using irradiance to weight spots
        private bool _ZonalCovariant;               // flag to indicate value calculation method

        // User-selected transform type(Cartesian, cylindrical, polar, etc.)
        private TransformEnum _SelectedTransform;

        // FilePath for batch saving optimizations
        private string _FilePath;
        private string _FileExtension;
        private string _FileRefPath;

        // Expanders
        private bool _ThresholdExpanded;
        private bool _RemoveTipTiltExpanded;
        private bool _AveragingExpanded;
        private bool _SecondMomentExpanded;
        private bool _ModalCircleExpanded;
        private bool _ModalExpanded;
        private bool _ZonalExpanded;

        #endregion

        #region Public Members

        /// <summary>
        /// Default constructor
        /// </summary>
        public WavefrontSettingsModel()
        {
            // set defaults using the user settings values
            NoisePlugin = Properties.Settings.Default.DefaultNoisePlugin;
            CentroidPlugin = Properties.Settings.Default.DefaultCentroidPlugin;
            AveragingPlugin = Properties.Settings.Default.DefaultAveragePlugin;
            SecondMomentPlugin = Properties.Settings.Default.DefaultSecMomPlugin;
            DeviationAnglePlugin = Properties.Settings.Default.DefaultDVAPlugin;
            ModalWavefrontPlugin = Properties.Settings.Default.DefaultModalPlugin;
            ZonalWavefrontPlugin = Properties.Settings.Default.DefaultZonalPlugin;
            RemoveTipTiltPlugin = Properties.Settings.Default.DefaultTipTiltPlugin;

            UseModalReconstruction = Properties.Settings.Default.DefaultUseModal;

            IntegrationTime = Properties.Settings.Default.DefaultIntegration;
            AveragingWeight = Properties.Settings.Default.DefaultAveragingWeight;
            ModalOrder = Properties.Settings.Default.DefaultPolynomialOrder;
            NoiseThreshold = Properties.Settings.Default.DefaultNoiseThresh;
            CentroidThreshold = Properties.Settings.Default.DefaultCentThresh;
            AveragingNumber = Properties.Settings.Default.DefaultAvgCount;
            SecondMomentThreshold = Properties.Settings.Default.DefaultSecMomFilterLevel;
            ModalCircleRadiusMM = Properties.Settings.Default.DefaultModalRadius;

            // Optimize Save Functions
            FilePath = null;
            FileExtension = null;
            FileRefPath = null;

            // Boolean Logic: Default Expanded Values
            ThresholdExpanded = true;
            ModalExpanded = true;
            ModalCircleExpanded = true;

            AveragingExpanded = false;
            SecondMomentExpanded = false;
            ZonalExpanded = false;
            RemoveTipTiltExpanded = false;

            Magnification = 1.0;
        }

        /// <summary>
        /// Gets or sets the Reference File Location
        /// </summary>
        public string ReferenceFileLocation
        {
            get { return _ReferenceFileLocation; }
            set { NotifyIfModified(ref _ReferenceFileLocation, value); }
        }

        /// <summary>
        /// Gets or sets the Reference File Name
        /// </summary>
        public string ReferenceFileName
        {
            get { return _ReferenceFileName; }
            set { NotifyIfModified(ref _ReferenceFileName, value); }
        }

        /// <summary>
        /// Gets or sets the Reference File Path
        /// </summary>
        public string ReferenceFilePath
        {
            get { return _ReferenceFilePath; }
            set { NotifyIfModified(ref _ReferenceFilePath, value); }
        }

        /// <summary>
        /// Gets or sets the plugin to use for removing TipTilt from a set of points.
        /// </summary>
        public string RemoveTipTiltPlugin
        {
            get { return _RemoveTipTiltPlugin; }
            set { NotifyIfModified(ref _RemoveTipTiltPlugin, value); }
        }

        /// <summary>
        /// Gets or sets the boolean to indicate whether or not to enable/disable removing TipTilt from DVA calculated points.
        /// </summary>
        public bool RemoveDVATipTilt
        {
            get { return _RemoveDVATipTilt; }
            set { NotifyIfModified(ref _RemoveDVATipTilt, value); }
        }

        /// <summary>
        /// Gets or sets the name of the camera format plugin
        /// </summary>
        public string CameraFormat
        {
            get { return _CameraFormat; }
            set { NotifyIfModified(ref _CameraFormat, value); }
        }

        /// <summary>
        /// Gets or sets the name of the camera control plugin
        /// </summary>
        public string CameraPlugin
        {
            get { return _CameraPlugin; }
            set { NotifyIfModified(ref _CameraPlugin, value); }
        }

        /// <summary>
        /// Gets or sets the desired integration time (in milliseconds)
        /// </summary>
        public double IntegrationTime
        {
            get { return _IntegrationTime; }
            set
            {
                ClasNXLite.ApiInterface.WavefrontClient.Instance.StopRawFrameThread(false);
                ClasNXLite.ApiInterface.WavefrontClient.Instance.SetIntegrationTime(value);
                NotifyIfModified(ref _IntegrationTime, value);
                try
                {
                    ClasNXLite.ApiInterface.WavefrontClient.Instance.StartRawFrameThread(CameraPlugin, CameraFormat, IntegrationTime);
                }
                catch (WavefrontAPIException) { }
            }
        }

        /// <summary>
        /// Gets or sets the noise plugin.
        /// </summary>
        public string NoisePlugin
        {
            get { return _NoisePlugin; }
            set { NotifyIfModified(ref _NoisePlugin, value); }
        }

        /// <summary>
        /// Gets or sets the noise threshold.
        /// </summary>
        public int NoiseThreshold
        {
            get { return _NoiseThreshold; }
            set
            {
                var intVal = value;
                if (intVal < 0)
                {
                    intVal = _NoiseThreshold;
                }

                NotifyIfModified(ref _NoiseThreshold, intVal);
            }
        }

        /// <summary>
        /// Gets or sets the name of the centroiding algorithm plugin.
        /// </summary>
        public string CentroidPlugin
        {
            get { return _CentroidPlugin; }
            set { NotifyIfModified(ref _CentroidPlugin, value); }
        }

        /// <summary>
        /// Gets or sets the centroid threshold.
        /// </summary>
        public double CentroidThreshold
        {
            get { return _CentroidThreshold; }
            set
            {
                var doubleVal = value;
                if (doubleVal < 0)
                {
                    doubleVal = _CentroidThreshold;
                }

                NotifyIfModified(ref _CentroidThreshold, doubleVal);
            }
        }

        /// <summary>
        /// Gets or sets the selected transform type for reconstruction.
        /// </summary>
        public TransformEnum SelectedTransform
        {
            get { return _SelectedTransform; }
            set { NotifyIfModified(ref _SelectedTransform, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use frame averaging
        /// </summary>
        public bool UseFrameAveraging
        {
            get { return _UseFrameAveraging; }
            set { NotifyIfModified(ref _UseFrameAveraging, value); }
        }

        /// <summary>
        /// Gets or sets the frame averaging plugin.
        /// </summary>
        public string AveragingPlugin
        {
            get { return _AveragingPlugin; }
            set { NotifyIfModified(ref _AveragingPlugin, value); }
        }

        // Value to weight post-MLA spots below centroid threshold
        /// <summary>
        /// Gets or sets the value used to remove post-MLA centroids before interpretation
        /// </summary>
        public double AveragingWeight
        {
            get { return _AveragingWeight; }
            set
            {
                var doubleVal = value;
                if (doubleVal < 0)
                {
                    doubleVal = _AveragingWeight;
                }

                NotifyIfModified(ref _AveragingWeight, doubleVal);
            }
        }

        /// <summary>
        /// Gets or sets the number of images to capture
        /// </summary>
        public int AveragingNumber
        {
            get { return _AveragingNumber; }
            set
            {
                var intVal = value;
                if (intVal < 0)
                {
                    intVal = _AveragingNumber;
                }

                NotifyIfModified(ref _AveragingNumber, intVal);
            }
        }

        /// <summary>
        /// Update Frame Averaging to indicate if setting enabled or not.
        /// </summary>
        public bool AcquireUntilFAComplete
        {
            get { return _AcquireUntilFAComplete; }
            set { NotifyIfModified(ref _AcquireUntilFAComplete, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use the second moment
        /// </summary>
        public bool UseSecondMoment
        {
            get { return _UseSecondMoment; }
            set { NotifyIfModified(ref _UseSecondMoment, value); }
        }

        /// <summary>
        /// Gets or sets the second moment plugin string.
        /// </summary>
        public string SecondMomentPlugin
        {
            get { return _SecondMomentPlugin; }
            set { NotifyIfModified(ref _SecondMomentPlugin, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether low quality second moments
        /// should be excluded from the Dynamic Range calculation
        /// </summary>
        public bool FilterSecondMoments
        {
            get { return _FilterSecondMoments; }
            set { NotifyIfModified(ref _FilterSecondMoments, value); }
        }

        /// <summary>
        /// Gets or sets the threshold for low quality second moments
        /// </summary>
        public double SecondMomentThreshold
        {
            get { return _SecondMomentThreshold; }
            set
            {
                var doubleVal = value;
                if (doubleVal < 0)
                {
                    doubleVal = _SecondMomentThreshold;
                }

                NotifyIfModified(ref _SecondMomentThreshold, doubleVal);
            }
        }

        /// <summary>
        /// Gets or sets the dynamic deviation angle plugin.
        /// </summary>
        public string DeviationAnglePlugin
        {
            get { return _DeviationAnglePlugin; }
            set { NotifyIfModified(ref _DeviationAnglePlugin, value); }
        }

        /// <summary>
        /// Gets or sets the mask controller plugin
        /// </summary>
        public string MaskControllerPlugin
        {
            get { return _MaskControllerPlugin; }
            set { NotifyIfModified(ref _MaskControllerPlugin, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use the reconstruction
        /// </summary>
        public bool UseModalReconstruction
        {
            get { return _UseModalReconstruction; }
            set { NotifyIfModified(ref _UseModalReconstruction, value); }
        }

        /// <summary>
        /// Gets or sets the modal wavefront plugin string.
        /// </summary>
        public string ModalWavefrontPlugin
        {
            get { return _ModalWavefrontPlugin; }
            set { NotifyIfModified(ref _ModalWavefrontPlugin, value); }
        }

        /// <summary>
        /// Gets or sets the zonal wavefront plugin string.
        /// </summary>
        public string ZonalWavefrontPlugin
        {
            get { return _ZonalWavefrontPlugin; }
            set { NotifyIfModified(ref _ZonalWavefrontPlugin, value); }
        }

        /// <summary>
        /// Gets or sets the modal reconstruction order
        /// </summary>
        public uint ModalOrder
        {
            get { return _ModalOrder; }
            set { NotifyIfModified(ref _ModalOrder, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use intensity to weight points
        /// </summary>
        public bool ModalWeightByIrradiance
        {
            get { return _ModalWeightByIrradiance; }
            set { NotifyIfModified(ref _ModalWeightByIrradiance, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating the value calculation method to use
        /// </summary>
        public bool ModalCovariant
        {
            get { return _ModalCovariant; }
            set { NotifyIfModified(ref _ModalCovariant, value); }
        }

        /// <summary>
        /// Gets or sets the X-value of the circle center
        /// </summary>
        public double ModalCircleXCenterMM
        {
            get { return _ModalCircleXCenterMM; }
            set { NotifyIfModified(ref _ModalCircleXCenterMM, value); }
        }

        /// <summary>
        /// Gets or sets the Y-value of the circle center
        /// </summary>
        public double ModalCircleYCenterMM
        {
            get { return _ModalCircleYCenterMM; }
            set { NotifyIfModified(ref _ModalCircleYCenterMM, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to auto center the circle
        /// </summary>
        public bool ModalCircleAutoCenter
        {
            get { return _ModalCircleAutoCenter; }
            set { NotifyIfModified(ref _ModalCircleAutoCenter, value); }
        }

        /// <summary>
        /// Gets or sets the amount to threshold the circle
        /// </summary>
        public double ModalCircleThreshold
        {
            get { return _ModalCircleThreshold; }
            set { NotifyIfModified(ref _ModalCircleThreshold, value); }
        }

        /// <summary>
        /// Gets or sets the radius of the circle
        /// </summary>
        public double ModalCircleRadiusMM
        {
            get { return _ModalCircleRadiusMM; }
            set
            {
                var doubleVal = value;
                if (doubleVal < 0.005)
                {
                    doubleVal = _ModalCircleRadiusMM;
                }
                if (doubleVal > 1200)
                {
                    doubleVal = _ModalCircleRadiusMM;
                }

                NotifyIfModified(ref _ModalCircleRadiusMM, doubleVal);
            }
        }

        public double Magnification { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to auto select the circle radius
        /// </summary>
        public bool ModalCircleAutoRadius
        {
            get { return _ModalCircleAutoRadius; }
            set { NotifyIfModified(ref _ModalCircleAutoRadius, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use the minimum radius while calculating
        /// </summary>
        public bool ModalCircleUseMinRadius
        {
            get { return _ModalCircleUseMinRadius; }
            set { NotifyIfModified(ref _ModalCircleUseMinRadius, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use zonal reconstruction
        /// </summary>
        public bool UseZonalReconstruction
        {
            get { return _UseZonalReconstruction; }
            set { NotifyIfModified(ref _UseZonalReconstruction, value); }
        }

        /// <summary>
        /// Gets or sets the number of iterations for the zonal reconstruction
        /// </summary>
        public uint ZonalIterations
        {
            get { return _ZonalIterations; }
            set { NotifyIfModified(ref _ZonalIterations, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use intensity to weight points
        /// </summary>
        public bool ZonalWeightByIrradiance
        {
            get { return _ZonalWeightByIrradiance; }
            set { NotifyIfModified(ref _ZonalWeightByIrradiance, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating the value calculation method to use
        /// </summary>
        public bool ZonalCovariant
        {
            get { return _ZonalCovariant; }
            set { NotifyIfModified(ref _ZonalCovariant, value); }
        }

        /// <summary>
        /// Gets the total number of frames to capture per reconstruction operation.
        /// Accounts for frame averaging if that is being used.
        /// </summary>
        public int FramesToCapture
        {
            get
            {
                if (UseFrameAveraging)
                {
                    return AveragingNumber;
                }

                return 1;
            }
        }

        /// <summary>
        /// This property saves the local file path during operations.
        /// </summary>
        public string FilePath
        {
            get
            {
                return _FilePath;
            }

            set
            {
                NotifyIfModified(ref _FilePath, value);
            }
        }

        /// <summary>
        /// This property saves the local file extention during operations.
        /// </summary>
        public string FileExtension
        {
            get
            {
                return _FileExtension;
            }

            set
            {
                NotifyIfModified(ref _FileExtension, value);
            }
        }

        /// <summary>
        /// This property saves the local file reference path during operations.
        /// </summary>
        public string FileRefPath
        {
            get
            {
                return _FileRefPath;
            }

            set
            {
                NotifyIfModified(ref _FileRefPath, value);
            }
        }

        #region Expandable Settings

        /// <summary>
        /// Gets or sets if the Threshold Setting is expanded or not.
        /// </summary>
        public bool ThresholdExpanded
        {
            get { return _ThresholdExpanded; }
            set { NotifyIfModified(ref _ThresholdExpanded, value); }
        }

        /// <summary>
        /// Gets or sets if the Remove Tip/Tilt setting is expanded or not.
        /// </summary>
        public bool RemoveTipTiltExpanded
        {
            get { return _RemoveTipTiltExpanded; }
            set { NotifyIfModified(ref _RemoveTipTiltExpanded, value); }
        }

        /// <summary>
        /// Gets or sets if the Averaging is expanded or not.
        /// </summary>
        public bool AveragingExpanded
        {
            get { return _AveragingExpanded; }
            set { NotifyIfModified(ref _AveragingExpanded, value); }
        }

        /// <summary>
        /// Gets or sets if the Second Moment is expanded or not.
        /// </summary>
        public bool SecondMomentExpanded
        {
            get { return _SecondMomentExpanded; }
            set { NotifyIfModified(ref _SecondMomentExpanded, value); }
        }

        /// <summary>
        /// Gets or sets if the Modal Circle Settings is expanded or not.
        /// </summary>
        public bool ModalCircleExpanded
        {
            get { return _ModalCircleExpanded; }
            set { NotifyIfModified(ref _ModalCircleExpanded, value); }
        }

        /// <summary>
        /// Gets or sets if the Modal Settings is expanded or not.
        /// </summary>
        public bool ModalExpanded
        {
            get { return _ModalExpanded; }
            set { NotifyIfModified(ref _ModalExpanded, value); }
        }

        /// <summary>
        /// Gets or sets if the Zonal Settings is expanded or not.
        /// </summary>
        public bool ZonalExpanded
        {
            get { return _ZonalExpanded; }
            set { NotifyIfModified(ref _ZonalExpanded, value); }
        }

        #endregion

        #endregion

        #region Functions

        /// <summary>
        /// Saves the settings to the given file and grants everyone read access to it
        /// </summary>
        /// <param name="fileLocation">Path to the save file</param>
        public void SaveSettings(string fileLocation)
        {
            if (!Directory.Exists(Path.GetDirectoryName(fileLocation)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(fileLocation));
            }

            XmlSerializer serializer =
                XmlSerializer.FromTypes(new[] { typeof(WavefrontSettingsModel) })[0];
            using (StreamWriter streamWriter = new StreamWriter(fileLocation, false))
            {
                serializer.Serialize(streamWriter, this);
            }

            DirectoryInfo dInfo = new DirectoryInfo(fileLocation);
            DirectorySecurity dirSec = dInfo.GetAccessControl();

            File.GetAccessControl(fileLocation);

            dirSec.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                                                            FileSystemRights.Read,InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                                                            PropagationFlags.NoPropagateInherit, AccessControlType.Allow));
            
            dInfo.SetAccessControl(dirSec);
        }

        /// <summary>
        /// Creates a new instance of WavefrontSettingsModel from the settings file
        /// </summary>
        /// <param name="fileLocation">File path of the settings file to load</param>
        public static WavefrontSettingsModel LoadSettings(string fileLocation)
        {
            // load defaults
            WavefrontSettingsModel loadedSettings = new WavefrontSettingsModel();

            // check for the save file
            if (!File.Exists(fileLocation))
            {
                throw new CLASNXIOException(FileSaveOptionsResources.ConfigurationNotFound);
            }

            // now read the settings from the save
            using (StreamReader streamReader = new StreamReader(fileLocation))
            {
                XmlSerializer serializer =
                    XmlSerializer.FromTypes(new[] { typeof(WavefrontSettingsModel) })[0];

                try
                {
                    loadedSettings = (WavefrontSettingsModel)serializer.Deserialize(streamReader);
                }
                catch (InvalidOperationException e)
                {
                    throw new CLASNXIOException(e.Message);
                }
            }

            // reconstruction works off of the currently loaded files and not relying on saved data
            loadedSettings.FilePath = null;
            loadedSettings.FileExtension = null;
            loadedSettings.FileRefPath = null;

            // Load Save File
            return loadedSettings;
        }

        #endregion
    }
}
