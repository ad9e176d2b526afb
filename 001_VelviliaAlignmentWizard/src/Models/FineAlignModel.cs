/*
 * Values of the fine-alignment step: beam centre, pointing, spot radii, peak-to-valley, power and the X/Y
 * ranges of the sensor, as the view model computes them from each measurement. ScaleFactor divides the pointing
 * into the overlay's marker offset, so it starts at 1.
 */
using Velvilia.WavefrontToolkit.Utility;

namespace Velvilia.AlignmentWizard.Models
{
    /// <summary>
    /// Holds values only and computes none of them: each property pairs a private field with a
    /// getter and a setter, and the setter hands that field by reference to NotifyIfModified from
    /// the base class, along with the property's name as a string literal.
    /// </summary>
    public class FineAlignModel : NotificationObject
    {
        /// <summary>
        /// Starts false, and the other doubles start at 0, so the model holds zeros until the first
        /// measurement writes them.
        /// </summary>
        private bool _InThreshold;
        public bool InThreshold
        {
            get { return _InThreshold; }
            // The literal must stay equal to the property's name, because renaming the property
            // does not change the string; observers listening for the new name would then hear
            // nothing. The same holds for every setter below.
            set { NotifyIfModified(ref _InThreshold, value, "InThreshold"); }
        }

        private double _XOrigin;
        public double XOrigin
        {
            get { return _XOrigin; }
            set { NotifyIfModified(ref _XOrigin, value, "XOrigin"); }
        }

        private double _YOrigin;
        public double YOrigin
        {
            get { return _YOrigin; }
            set { NotifyIfModified(ref _YOrigin, value, "YOrigin"); }
        }

        private double _XStretch;
        public double XStretch
        {
            get { return _XStretch; }
            set { NotifyIfModified(ref _XStretch, value, "XStretch"); }
        }

        private double _YStretch;
        public double YStretch
        {
            get { return _YStretch; }
            set { NotifyIfModified(ref _YStretch, value, "YStretch"); }
        }

        private double _BeamCenterX;
        public double BeamCenterX
        {
            get { return _BeamCenterX; }
            set { NotifyIfModified(ref _BeamCenterX, value, "BeamCenterX"); }
        }

        private double _BeamCenterY;
        public double BeamCenterY
        {
            get { return _BeamCenterY; }
            set { NotifyIfModified(ref _BeamCenterY, value, "BeamCenterY"); }
        }

        private double _PointingX;
        public double PointingX
        {
            get { return _PointingX; }
            set { NotifyIfModified(ref _PointingX, value, "PointingX"); }
        }

        private double _PointingY;
        public double PointingY
        {
            get { return _PointingY; }
            set { NotifyIfModified(ref _PointingY, value, "PointingY"); }
        }

        private double _SpotRadMax;
        public double SpotRadMax
        {
            get { return _SpotRadMax; }
            set { NotifyIfModified(ref _SpotRadMax, value, "SpotRadMax"); }
        }

        private double _SpotRadMin;
        public double SpotRadMin
        {
            get { return _SpotRadMin; }
            set { NotifyIfModified(ref _SpotRadMin, value, "SpotRadMin"); }
        }

        private double _SpotRadAng;
        public double SpotRadAng
        {
            get { return _SpotRadAng; }
            set { NotifyIfModified(ref _SpotRadAng, value, "SpotRadAng"); }
        }

        /// <summary>
        /// This is the only field here with an explicit starting value; every other field keeps its
        /// type's default.
        /// </summary>
        private double _ScaleFactor = 1.0;
        public double ScaleFactor
        {
            get { return _ScaleFactor; }
            set { NotifyIfModified(ref _ScaleFactor, value, "ScaleFactor"); }
        }

        private double _PeakValleyX;
        public double PeakValleyX
        {
            get { return _PeakValleyX; }
            set { NotifyIfModified(ref _PeakValleyX, value, "PeakValleyX"); }
        }

        /// <summary>
        /// The four range properties are independent. Nothing here keeps RangeXMin below RangeXMax,
        /// or checks the Y pair, so whatever values the writer sets are stored as given.
        /// </summary>
        private double _RangeXMax;
        public double RangeXMax
        {
            get { return _RangeXMax; }
            set { NotifyIfModified(ref _RangeXMax, value, "RangeXMax"); }
        }

        private double _RangeXMin;
        public double RangeXMin
        {
            get { return _RangeXMin; }
            set { NotifyIfModified(ref _RangeXMin, value, "RangeXMin"); }
        }

        private double _RangeYMax;
        public double RangeYMax
        {
            get { return _RangeYMax; }
            set { NotifyIfModified(ref _RangeYMax, value, "RangeYMax"); }
        }

        private double _RangeYMin;
        public double RangeYMin
        {
            get { return _RangeYMin; }
            set { NotifyIfModified(ref _RangeYMin, value, "RangeYMin"); }
        }

        /// <summary>
        /// Like every other value in this class, it is stored exactly as given, with no scaling,
        /// conversion or range check.
        /// </summary>
        private double _Powerx2;
        public double Powerx2
        {
            get { return _Powerx2; }
            set { NotifyIfModified(ref _Powerx2, value, "Powerx2"); }
        }
    }
}
