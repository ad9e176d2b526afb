/*
 * Holds the window's bindable state: view toggles, acquire and recalculate button texts and flags,
 * the colour-bar range, camera status text and brushes, lenslet values, the mask type and one
 * option list per plugin kind. Every property except FrameAvgChanged sends its setter through the
 * inherited NotifyIfModified, passing the backing field by reference, so the write and any change
 * notice are handled there. The constructor runs in a fixed order: LoadDefaultSettings seeds
 * toggles, texts and brushes, LoadPluginLists fills the combo-box lists from the shared client
 * instance, and then the title bar text is built from the entry assembly's version plus, near
 * evaluation expiry, the days left. Properties that no step sets keep their type defaults: false,
 * zero, null or the enum's zero value.
 */
using Velvilia.ClasNXLite.Enums;
using Velvilia.WaveFrontAPI;
using Velvilia.WavefrontToolkit.Utility;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;

namespace Velvilia.ClasNXLite.Models
{
    public class UIStateModel : NotificationObject
    {
        /// <summary>
        /// Neither AOI flag is set by the constructor, so both start false.
        /// </summary>
        private bool _ShowAOIBoundaries;
        public bool ShowAOIBoundaries
        {
            get { return _ShowAOIBoundaries; }
            set { NotifyIfModified(ref _ShowAOIBoundaries, value); }
        }

        private bool _ShowSaturatedAOIs;
        public bool ShowSaturatedAOIs
        {
            get { return _ShowSaturatedAOIs; }
            set { NotifyIfModified(ref _ShowSaturatedAOIs, value); }
        }

        /// <summary>
        /// Starts false; nothing in this class sets it.
        /// </summary>
        private bool _RefLoaded;
        /// <summary>
        /// Stores whether reference file is loaded
        /// </summary>
        public bool RefLoaded
        {
            get { return _RefLoaded; }
            set { NotifyIfModified(ref _RefLoaded, value); }
        }

        /// <summary>
        /// Stays null until assigned, so anything bound to it sees null at startup.
        /// </summary>
        private Frame _RawFrame; // Outputs of processing, calculations, etc
        /// <summary>
        /// Latest Frame object that is wavefront-generated. If frame has been modified, this will be different from the frame object that the Client is maintaining.
        /// Binds to CameraDisplay
        /// </summary>
        public Frame RawFrame
        {
            get { return _RawFrame; }
            set { NotifyIfModified(ref _RawFrame, value); }
        }

        /// <summary>
        /// LoadDefaultSettings turns both maps on, so each starts visible.
        /// </summary>
        private bool _ShowModalMap;
        public bool ShowModalMap
        {
            get { return _ShowModalMap; }
            set { NotifyIfModified(ref _ShowModalMap, value); }
        }

        private bool _ShowZonalMap;
        public bool ShowZonalMap
        {
            get { return _ShowZonalMap; }
            set { NotifyIfModified(ref _ShowZonalMap, value); }
        }

        /// <summary>
        /// LoadDefaultSettings sets this to 1.0, meaning 100%; a value of 0.5 would mean half size.
        /// </summary>
        private double _ScaleFactor; // Scale factor as proportion (i.e. 1 == 100%)
        /// <summary>
        /// Binds to Camera Display
        /// </summary>
        public double ScaleFactor
        {
            get { return _ScaleFactor; }
            set { NotifyIfModified(ref _ScaleFactor, value); }
        }

        /// <summary>
        /// LoadDefaultSettings sets this to true, so analysis is on by default.
        /// </summary>
        private bool _AutoAnalyze; // Flag for automatically running analysis after acquire
        /// <summary>
        /// Binds to Acquire Tab
        /// </summary>
        public bool AutoAnalyze
        {
            get { return _AutoAnalyze; }
            set { NotifyIfModified(ref _AutoAnalyze, value); }
        }

        /// <summary>
        /// LoadDefaultSettings sets this to false, so the first acquire is a single measurement.
        /// </summary>
        private bool _AcquireContinuous; // Flag for continuous acquistion vs. single measurement
        /// <summary>
        /// Binds to Acquire Tab
        /// Whether to perform a single acquire or start continuous acquiring
        /// </summary>
        public bool AcquireContinuous
        {
            get { return _AcquireContinuous; }
            set { NotifyIfModified(ref _AcquireContinuous, value); }
        }

        /// <summary>
        /// Starts as the start-acquire resource text; this class never changes it after that.
        /// </summary>
        private string _AcquireText;
        public string AcquireText
        {
            get { return _AcquireText; }
            set { NotifyIfModified(ref _AcquireText, value); }
        }

        /// <summary>
        /// Starts as the recalculate resource text from LoadDefaultSettings.
        /// </summary>
        private string _RecalcText;
        public string RecalcText
        {
            get { return _RecalcText; }
            set { NotifyIfModified(ref _RecalcText, value); }
        }

        /// <summary>
        /// Starts as the measurement-idle resource text.
        /// </summary>
        private string _StatusText;
        public string StatusText
        {
            get { return _StatusText; }
            set { NotifyIfModified(ref _StatusText, value); }
        }

        /// <summary>
        /// No default is assigned here, so both MinValue and MaxValue start at 0 until set from
        /// outside.
        /// </summary>
        private int _MinValue; // Min and Max of colorbar
        public int MinValue
        {
            get { return _MinValue; }
            set { NotifyIfModified(ref _MinValue, value); }
        }

        private int _MaxValue;
        public int MaxValue
        {
            get { return _MaxValue; }
            set { NotifyIfModified(ref _MaxValue, value); }
        }

        /// <summary>
        /// Starts at 0 until a frame average is assigned.
        /// </summary>
        private double _AvgValue; // Average frame value --> used for recalc functionality
        public double AvgValue
        {
            get { return _AvgValue; }
            set { NotifyIfModified(ref _AvgValue, value); }
        }

        /// <summary>
        /// Starts true from LoadDefaultSettings, and FrameAvgChanged also sets it true; nothing in
        /// this class sets it back to false.
        /// </summary>
        private bool _RecalcDisabled; // Flag for whether new parameters invalidate the current measurement frame --> set to true when FrameAvg or Bitmap setting is changed
        /// <summary>
        /// Binds to Acquire Tab
        /// Whether or not the recalculate button is enabled.
        /// </summary>
        public bool RecalcDisabled
        {
            get { return _RecalcDisabled; }
            set { NotifyIfModified(ref _RecalcDisabled, value); }
        }

        /// <summary>
        /// Starts false, as does RecalculateInProgress; this class never sets either one.
        /// </summary>
        private bool _MeasurementInProgress; // Flag for if measurement is running --> used to disable other functionality
        public bool MeasurementInProgress
        {
            get { return _MeasurementInProgress; }
            set { NotifyIfModified(ref _MeasurementInProgress, value); }
        }

        private bool _RecalculateInProgress; // Separate from above flag so recalc can happen separately from measurement
        public bool RecalculateInProgress
        {
            get { return _RecalculateInProgress; }
            set { NotifyIfModified(ref _RecalculateInProgress, value); }
        }

        /// <summary>
        /// The field starts false and LoadDefaultSettings writes false again, so it is false either
        /// way after construction.
        /// </summary>
        private bool _CopyToClipboard = false; // Flag to indicate that bitmap output should be copied to clipboard

        public bool CopyToClipboard
        {
            get { return _CopyToClipboard; }
            set { NotifyIfModified(ref _CopyToClipboard, value); }
        }

        /// <summary>
        /// Nullable and null until assigned, as is MaxScanLines, so a binding can tell "not yet
        /// known" apart from 0.
        /// </summary>
        private uint? _MaxHorPixels;
        /// <summary>
        /// Bound to UI value display index.
        /// </summary>
        public uint? MaxHorPixels
        {
            get { return _MaxHorPixels; }
            set { NotifyIfModified(ref _MaxHorPixels, value); }
        }

        private uint? _MaxScanLines;
        /// <summary>
        /// Bound to UI value display index.
        /// </summary>
        public uint? MaxScanLines
        {
            get { return _MaxScanLines; }
            set { NotifyIfModified(ref _MaxScanLines, value); }
        }

        /// <summary>
        /// Both pixel sizes start null; this class never sets them.
        /// </summary>
        private double? _PixelSizeX;
        public double? PixelSizeX
        {
            get { return _PixelSizeX; }
            set { NotifyIfModified(ref _PixelSizeX, value); }
        }

        private double? _PixelSizeY;
        public double? PixelSizeY
        {
            get { return _PixelSizeY; }
            set { NotifyIfModified(ref _PixelSizeY, value); }
        }

        /// <summary>
        /// Starts false; nothing in this class sets it to true.
        /// </summary>
        private bool _InitializeFailed = false;
        public bool InitializeFailed
        {
            get { return _InitializeFailed; }
            set { NotifyIfModified(ref _InitializeFailed, value); }
        }

        /// <summary>
        /// Starts as an empty string, with a transparent background and a black foreground from
        /// LoadDefaultSettings.
        /// </summary>
        private string _CameraStatus;
        public string CameraStatus
        {
            get { return _CameraStatus; }
            set { NotifyIfModified(ref _CameraStatus, value); }
        }

        private Brush _CameraStatusBackground;
        public Brush CameraStatusBackground
        {
            get { return _CameraStatusBackground; }
            set { NotifyIfModified(ref _CameraStatusBackground, value); }
        }

        private Brush _CameraStatusForeground;
        public Brush CameraStatusForeground
        {
            get { return _CameraStatusForeground; }
            set { NotifyIfModified(ref _CameraStatusForeground, value); }
        }

        /// <summary>
        /// LoadPluginLists assigns each plugin list a new collection built from the sequence the
        /// client returns, so a binding receives a new instance rather than edits to an old one.
        /// </summary>
        private ObservableCollection<string> _AveragingPlugins;
        public ObservableCollection<string> AveragingPlugins
        {
            get
            {
                return _AveragingPlugins;
            }
            set
            {
                NotifyIfModified(ref _AveragingPlugins, value);
            }
        }

        private ObservableCollection<string> _CameraPlugins;
        public ObservableCollection<string> CameraPlugins
        {
            get
            {
                return _CameraPlugins;
            }
            set
            {
                NotifyIfModified(ref _CameraPlugins, value);
            }
        }

        /// <summary>
        /// The only list whose loading is guarded; if the client throws at startup, this stays null
        /// until it is assigned later.
        /// </summary>
        private ObservableCollection<string> _CameraFormats;
        public ObservableCollection<string> CameraFormats
        {
            get
            {
                return _CameraFormats;
            }
            set
            {
                NotifyIfModified(ref _CameraFormats, value);
            }
        }

        private ObservableCollection<string> _CentroidPlugins;
        public ObservableCollection<string> CentroidPlugins
        {
            get
            {
                return _CentroidPlugins;
            }
            set
            {
                NotifyIfModified(ref _CentroidPlugins, value);
            }
        }
        private ObservableCollection<string> _DeviationAnglePlugins;
        public ObservableCollection<string> DeviationAnglePlugins
        {
            get
            {
                return _DeviationAnglePlugins;
            }
            set
            {
                NotifyIfModified(ref _DeviationAnglePlugins, value);
            }
        }
        private ObservableCollection<string> _ModalPlugins;
        public ObservableCollection<string> ModalPlugins
        {
            get
            {
                return _ModalPlugins;
            }
            set
            {
                NotifyIfModified(ref _ModalPlugins, value);
            }
        }
        private ObservableCollection<string> _NoisePlugins;
        public ObservableCollection<string> NoisePlugins
        {
            get
            {
                return _NoisePlugins;
            }
            set
            {
                NotifyIfModified(ref _NoisePlugins, value);
            }
        }
        private ObservableCollection<string> _SecondMomentPlugins;
        public ObservableCollection<string> SecondMomentPlugins
        {
            get
            {
                return _SecondMomentPlugins;
            }
            set
            {
                NotifyIfModified(ref _SecondMomentPlugins, value);
            }
        }
        private ObservableCollection<string> _ZonalPlugins;
        public ObservableCollection<string> ZonalPlugins
        {
            get
            {
                return _ZonalPlugins;
            }
            set
            {
                NotifyIfModified(ref _ZonalPlugins, value);
            }
        }

        /// <summary>
        /// Write-only: any assignment, true or false, sets RecalcDisabled to true, and the assigned
        /// value itself is not stored anywhere.
        /// </summary>
        public bool FrameAvgChanged
        {
            set
            {
                RecalcDisabled = true;
            }
        }

        #region Default Setting properties

        /// <summary>
        /// None of this region's values is filled by LoadDefaultSettings, so each lenslet and
        /// optics value stays null until assigned.
        /// </summary>
        private int? _NumLensletsX;

        public int? NumLensletsX
        {
            get { return _NumLensletsX; }
            set { NotifyIfModified(ref _NumLensletsX, value); }
        }

        private int? _NumLensletsY;

        public int? NumLensletsY
        {
            get { return _NumLensletsY; }
            set { NotifyIfModified(ref _NumLensletsY, value); }
        }

        private double? _LensletHeight;

        public double? LensletHeight
        {
            get { return _LensletHeight; }
            set { NotifyIfModified(ref _LensletHeight, value); }
        }

        private double? _LensletWidth;

        public double? LensletWidth
        {
            get { return _LensletWidth; }
            set { NotifyIfModified(ref _LensletWidth, value); }
        }

        private double? _Magnification;

        public double? Magnification
        {
            get { return _Magnification; }
            set { NotifyIfModified(ref _Magnification, value); }
        }

        private double? _FocalLength;

        public double? FocalLength
        {
            get { return _FocalLength; }
            set { NotifyIfModified(ref _FocalLength, value); }
        }

        #endregion

        #region Basic Mask Definition Properties

        /// <summary>
        /// Exposed as MaskType although the field is _BasicMaskType; it starts at the enum's zero
        /// value because nothing here assigns it.
        /// </summary>
        private BasicMaskType _BasicMaskType;
        public BasicMaskType MaskType
        {
            get { return _BasicMaskType; }
            set { NotifyIfModified(ref _BasicMaskType, value); }
        }

        #endregion

        /// <summary>
        /// Assigned only in the constructor, after the defaults and plugin lists have loaded.
        /// </summary>
        private string _TitleBarText; // Application window title text
        public string TitleBarText
        {
            get { return _TitleBarText; }
            set { NotifyIfModified(ref _TitleBarText, value); }
        }


        /// <summary>
        /// Constructor
        /// </summary>
        public UIStateModel() : base()
        {
            // Defaults are set before the plugin lists load; if an unguarded plugin query throws,
            // the exception leaves the constructor and the title text is never built.
            LoadDefaultSettings(); // Load default AppConfig settings
            LoadPluginLists(); // Load plugins to feed to combo boxes, etc.

            // Title bar includes version and evaluation expiration information.
            var version = System.Reflection.Assembly.GetEntryAssembly().GetName().Version;
            TitleBarText = String.Format(Resources.ApplicationResources.TitleBarText, version.Major.ToString(), version.Minor.ToString(), version.Build.ToString());

            // The licence result decides whether an expiry notice is appended to the base title.
            var licInfo = Utility.Licensing.CheckForLicense();

            // A notice is added only when all three hold; a valid evaluation licence with 12 days
            // left adds nothing, and a non-evaluation licence adds nothing whatever its days.
            if (licInfo.LicenseValid && licInfo.EvaluationLicense && licInfo.DaysRemaining <= 10)
            {
                // Exactly 1 day uses the singular text; any other count up to ten, such as 5, uses
                // the plural text with that number.
                if (licInfo.DaysRemaining == 1)
                {
                    TitleBarText += String.Format(Resources.ApplicationResources.License1DayTitleText, licInfo.DaysRemaining);
                }
                else
                {
                    TitleBarText += String.Format(Resources.ApplicationResources.LicenseTitleText, licInfo.DaysRemaining);
                }
            }
        }

        /// <summary>
        /// Initialize defaults
        /// </summary>
        private void LoadDefaultSettings()
        {
            // These assignments go through the property setters, so each one passes through
            // NotifyIfModified just as a later change would.
            ShowModalMap = true;
            ShowZonalMap = true;
            CameraStatus = string.Empty;
            CameraStatusBackground = Brushes.Transparent;
            CameraStatusForeground = Brushes.Black;
            AcquireText = Resources.AcquireResources.StartAcquireText;
            RecalcText = Resources.AcquireResources.RecalculateText;
            StatusText = Resources.ApplicationResources.MeasurementIdleText;
            AcquireContinuous = false;
            AutoAnalyze = true;
            CopyToClipboard = false;
            // The recalculate button starts disabled before any measurement exists.
            RecalcDisabled = true;
            // 1.0 is shown at 100%.
            ScaleFactor = 1.0;
        }

        /// <summary>
        /// Load plugin lists from API
        /// </summary>
        private void LoadPluginLists()
        {
            // This query is not wrapped in a try block, so an exception here propagates out of the
            // constructor.
            AveragingPlugins = new ObservableCollection<String>(ApiInterface.WavefrontClient.Instance.GetAveragingPlugins());
            CameraPlugins = new ObservableCollection<String>(ApiInterface.WavefrontClient.Instance.GetCameraPlugins());

            try
            {
                // Only this call is guarded, and only against WavefrontAPIException; on that
                // exception CameraFormats keeps its null default and the remaining lists still
                // load.
                CameraFormats = new ObservableCollection<String>(ApiInterface.WavefrontClient.Instance.GetCameraFormats());
            }
            catch (WavefrontAPIException)
            {
                // Camera not connected at startup, main app will update from camera when it connects.
            }
            
            // These remaining queries are not guarded either; each list is built from whatever
            // sequence the client returns.
            CentroidPlugins = new ObservableCollection<String>(ApiInterface.WavefrontClient.Instance.GetCentroidPlugins());
            DeviationAnglePlugins = new ObservableCollection<String>(ApiInterface.WavefrontClient.Instance.GetDeviationAnglePlugins());
            ModalPlugins = new ObservableCollection<String>(ApiInterface.WavefrontClient.Instance.GetModalPlugins());
            NoisePlugins = new ObservableCollection<String>(ApiInterface.WavefrontClient.Instance.GetNoisePlugins());
            SecondMomentPlugins = new ObservableCollection<String>(ApiInterface.WavefrontClient.Instance.GetSecondMomentPlugins());
            ZonalPlugins = new ObservableCollection<String>(ApiInterface.WavefrontClient.Instance.GetZonalPlugins());
        }
    }
}
