/*
 * Bindable state for aperture centering: the latest raw camera frame, plus the position and brush
 * of a cursor. Each setter passes through NotifyIfModified under its property name, so views bound
 * to these values are told when they change.
 */
using Velvilia.WaveFrontAPI;
using Velvilia.WavefrontToolkit.Utility;

using System.Windows.Media;


namespace Velvilia.AlignmentWizard.Models
{
    public class ApertureCenteringModel : NotificationObject
    {
        private Frame _RawFrame;
        public Frame RawFrame
        {
            get { return _RawFrame;  }
            set { NotifyIfModified(ref _RawFrame, value, "RawFrame"); }
        }

        /// <summary>
        /// The cursor coordinates are plain doubles, and nothing here limits them to the frame's
        /// size.
        /// </summary>
        private double _CursorX;
        public double CursorX
        {
            get { return _CursorX; }
            set { NotifyIfModified(ref _CursorX, value, "CursorX"); }
        }

        private double _CursorY;
        public double CursorY
        {
            get { return _CursorY; }
            set { NotifyIfModified(ref _CursorY, value, "CursorY"); }
        }


        private Brush _CursorColor;
        public Brush CursorColor
        {
            get { return _CursorColor; }
            set { NotifyIfModified(ref _CursorColor, value, "CursorColor"); }
        }

    }
}
