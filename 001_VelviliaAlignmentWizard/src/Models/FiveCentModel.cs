/*
 * Bindable state for a five-area check: a PVOPD value, a raw frame, and five AOIs placed at the
 * four corners and the center. Frame and AOI are the two types that AOIToImage takes, so each AOI
 * here can be paired with RawFrame to produce a cropped image. Every setter notifies under its own
 * property name when the value changes.
 */
using Velvilia.WaveFrontAPI;
using Velvilia.WavefrontToolkit.Utility;

namespace Velvilia.AlignmentWizard.Models
{
    public class FiveCentModel : NotificationObject
    {
        private double _PVOPD;
        public double PVOPD
        {
            get { return _PVOPD; }
            set { NotifyIfModified(ref _PVOPD, value, "PVOPD"); }
        }

        private Frame _RawFrame;
        public Frame RawFrame
        {
            get { return _RawFrame; }
            set { NotifyIfModified(ref _RawFrame, value, "RawFrame"); }
        }

        /// <summary>
        /// The five AOIs are set independently, and nothing here checks that they lie inside
        /// RawFrame.
        /// </summary>
        private AOI _UpperLeft;
        public AOI UpperLeft
        {
            get { return _UpperLeft; }
            set { NotifyIfModified(ref _UpperLeft, value, "UpperLeft"); }
        }

        private AOI _UpperRight;
        public AOI UpperRight
        {
            get { return _UpperRight; }
            set { NotifyIfModified(ref _UpperRight, value, "UpperRight"); }
        }

        private AOI _LowerLeft;
        public AOI LowerLeft
        {
            get { return _LowerLeft; }
            set { NotifyIfModified(ref _LowerLeft, value, "LowerLeft"); }
        }

        private AOI _LowerRight;
        public AOI LowerRight
        {
            get { return _LowerRight; }
            set { NotifyIfModified(ref _LowerRight, value, "LowerRight"); }
        }

        private AOI _Center;
        public AOI Center
        {
            get { return _Center; }
            set { NotifyIfModified(ref _Center, value, "Center"); }
        }

    }
}
