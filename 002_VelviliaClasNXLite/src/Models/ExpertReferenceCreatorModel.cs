/*
 * Holds the state of an expert reference creator as properties a view can bind to: progress and
 * button texts, readiness flags, the reference being built, figures that describe it, and the
 * settings used to create it. Every property reads a private backing field and writes it by
 * passing that field by reference to NotifyIfModified from the NotificationObject base. The
 * constructor sets five starting values through those same setters, and every other property
 * starts at its type's default. No property checks or limits its value, and none updates another.
 */
using Velvilia.ClasNXLite.Resources;
using Velvilia.ReferenceFileCreationWizard.HelperObjects;
using Velvilia.WavefrontToolkit.Utility;

namespace Velvilia.ClasNXLite.Models
{
    /// <summary>
    /// State of the expert reference creator: progress texts, the reference being built, its statistics and the creation settings.
    /// </summary>
    public class ExpertReferenceCreatorModel : NotificationObject
    {
        /// <summary>
        /// These backing fields are written only through their property setters. A field the
        /// constructor leaves unset starts at null, false or 0.
        /// </summary>
        private string _StatusString;
        private string _CurrentStep;
        private string _CreateReferenceButtonText;
        private bool _CreateReferenceReady;
        private DrawableReference _DrawableReference;
        private bool _FactoryReferenceLoaded;
        private bool _ReferenceReadyToSave;
        private double _NumLensletsX;
        private double _NumLensletsY;
        private double _PeakToValley;
        private string _FirstAOIOffset;
        private double _AVGAOIHeight;
        private double _AVGAOIWidth;
        private double _Mag;
        private bool _IsPercentCentroidThreshold;
        private int _WindowThreshold;
        private int _MinEnergy;
        private int _BoxEnergy;
        private double _CentroidThreshold;
        private bool _MatchLensletsToWindows;
        private bool _RecenterAOIsOnCentroidLocations;
        private bool _TrimEdges;
        private int _NumberOfFrames;

        /// <summary>
        /// The defaults are assigned through the properties rather than the fields, so each one
        /// goes through NotifyIfModified like any later edit.
        /// </summary>
        public ExpertReferenceCreatorModel()
        {
            // The button text starts from the CreateReferenceLabel resource, and any caller may
            // replace it later through the setter.
            CreateReferenceButtonText = ExpertReferenceFileCreatorResources.CreateReferenceLabel;
            Mag = 1.0;
            IsPercentCentroidThreshold = true;
            // CentroidThreshold and IsPercentCentroidThreshold are stored separately, and nothing
            // here changes the threshold when the flag is switched.
            CentroidThreshold = 12.5;
            // Nothing in this class keeps the frame count at 1 or above once a caller sets it.
            NumberOfFrames = 1;
        }

        /// <summary>
        /// StatusString and CurrentStep start as null rather than empty text until they are first
        /// set.
        /// </summary>
        public string StatusString
        {
            get { return _StatusString; }
            set { NotifyIfModified(ref _StatusString, value); }
        }

        public string CurrentStep
        {
            get { return _CurrentStep; }
            set { NotifyIfModified(ref _CurrentStep, value); }
        }

        public string CreateReferenceButtonText
        {
            get { return _CreateReferenceButtonText; }
            set { NotifyIfModified(ref _CreateReferenceButtonText, value); }
        }

        /// <summary>
        /// CreateReferenceReady, FactoryReferenceLoaded and ReferenceReadyToSave all start false,
        /// and none of them is set from another property.
        /// </summary>
        public bool CreateReferenceReady
        {
            get { return _CreateReferenceReady; }
            set { NotifyIfModified(ref _CreateReferenceReady, value); }
        }

        public DrawableReference DrawableReference
        {
            get { return _DrawableReference; }
            set { NotifyIfModified(ref _DrawableReference, value); }
        }

        public bool FactoryReferenceLoaded
        {
            get { return _FactoryReferenceLoaded; }
            set { NotifyIfModified(ref _FactoryReferenceLoaded, value); }
        }

        public bool ReferenceReadyToSave
        {
            get { return _ReferenceReadyToSave; }
            set { NotifyIfModified(ref _ReferenceReadyToSave, value); }
        }

        /// <summary>
        /// The lenslet counts are stored as doubles, so the setter accepts a fractional value as
        /// readily as a whole number.
        /// </summary>
        public double NumLensletsX
        {
            get { return _NumLensletsX; }
            set { NotifyIfModified(ref _NumLensletsX, value); }
        }

        public double NumLensletsY
        {
            get { return _NumLensletsY; }
            set { NotifyIfModified(ref _NumLensletsY, value); }
        }

        public double PeakToValley
        {
            get { return _PeakToValley; }
            set { NotifyIfModified(ref _PeakToValley, value); }
        }

        /// <summary>
        /// FirstAOIOffset is held as text rather than as numbers, so the caller decides how it is
        /// formatted.
        /// </summary>
        public string FirstAOIOffset
        {
            get { return _FirstAOIOffset; }
            set { NotifyIfModified(ref _FirstAOIOffset, value); }
        }

        public double AVGAOIHeight
        {
            get { return _AVGAOIHeight; }
            set { NotifyIfModified(ref _AVGAOIHeight, value); }
        }

        public double AVGAOIWidth
        {
            get { return _AVGAOIWidth; }
            set { NotifyIfModified(ref _AVGAOIWidth, value); }
        }

        public double Mag
        {
            get { return _Mag; }
            set { NotifyIfModified(ref _Mag, value); }
        }

        public bool IsPercentCentroidThreshold
        {
            get { return _IsPercentCentroidThreshold; }
            set { NotifyIfModified(ref _IsPercentCentroidThreshold, value); }
        }

        /// <summary>
        /// WindowThreshold, MinEnergy and BoxEnergy start at 0 because the constructor leaves them
        /// unset.
        /// </summary>
        public int WindowThreshold
        {
            get { return _WindowThreshold; }
            set { NotifyIfModified(ref _WindowThreshold, value); }
        }

        public int MinEnergy
        {
            get { return _MinEnergy; }
            set { NotifyIfModified(ref _MinEnergy, value); }
        }

        public int BoxEnergy
        {
            get { return _BoxEnergy; }
            set { NotifyIfModified(ref _BoxEnergy, value); }
        }

        public double CentroidThreshold
        {
            get { return _CentroidThreshold; }
            set { NotifyIfModified(ref _CentroidThreshold, value); }
        }

        /// <summary>
        /// MatchLensletsToWindows, RecenterAOIsOnCentroidLocations and TrimEdges start false
        /// because the constructor leaves them unset.
        /// </summary>
        public bool MatchLensletsToWindows
        {
            get { return _MatchLensletsToWindows; }
            set { NotifyIfModified(ref _MatchLensletsToWindows, value); }
        }

        public bool RecenterAOIsOnCentroidLocations
        {
            get { return _RecenterAOIsOnCentroidLocations; }
            set { NotifyIfModified(ref _RecenterAOIsOnCentroidLocations, value); }
        }

        public bool TrimEdges
        {
            get { return _TrimEdges; }
            set { NotifyIfModified(ref _TrimEdges, value); }
        }

        public int NumberOfFrames
        {
            get { return _NumberOfFrames; }
            set { NotifyIfModified(ref _NumberOfFrames, value); }
        }
    }
}
