/*
 * Holds one raw Frame and five AOI values as dependency properties, so they can be set by binding
 * or code. The AOI values are named for the four corners and the centre. The class does no
 * computation; each property returns exactly what was last set through it or through a binding.
 */
using System.Windows;
using System.Windows.Controls;
using Velvilia.WaveFrontAPI;
using Frame = Velvilia.WaveFrontAPI.Frame;

namespace Velvilia.AlignmentWizard.Steps
{
    /// <summary>
    /// Interaction logic for FiveCentroidControl.xaml
    /// </summary>
    public partial class FiveCentroidControl : UserControl
    {
        /// <summary>
        /// Registered without metadata, so RawFrame and every AOI start as null until assigned, and
        /// no change callback reacts to new values.
        /// </summary>
        public static readonly DependencyProperty RawFrameProperty = DependencyProperty.Register(
            "RawFrame", typeof(Frame), typeof(FiveCentroidControl));
        public static readonly DependencyProperty UpperLeftProperty = DependencyProperty.Register(
            "UpperLeft", typeof(AOI), typeof(FiveCentroidControl));
        public static readonly DependencyProperty UpperRightProperty = DependencyProperty.Register(
            "UpperRight", typeof(AOI), typeof(FiveCentroidControl));
        public static readonly DependencyProperty LowerLeftProperty = DependencyProperty.Register(
            "LowerLeft", typeof(AOI), typeof(FiveCentroidControl));
        public static readonly DependencyProperty LowerRightProperty = DependencyProperty.Register(
            "LowerRight", typeof(AOI), typeof(FiveCentroidControl));
        public static readonly DependencyProperty CenterProperty = DependencyProperty.Register(
            "Center", typeof(AOI), typeof(FiveCentroidControl));

        public Frame RawFrame
        {
            get { return (Frame)GetValue(RawFrameProperty); }
            set { SetValue(RawFrameProperty, value); }
        }

        /// <summary>
        /// The four corner regions and Center are independent slots; nothing here checks that they
        /// differ or that they lie inside RawFrame.
        /// </summary>
        public AOI UpperLeft
        {
            get { return (AOI)GetValue(UpperLeftProperty); }
            set { SetValue(UpperLeftProperty, value); }
        }

        public AOI UpperRight
        {
            get { return (AOI)GetValue(UpperRightProperty); }
            set { SetValue(UpperRightProperty, value); }
        }

        public AOI LowerLeft
        {
            get { return (AOI)GetValue(LowerLeftProperty); }
            set { SetValue(LowerLeftProperty, value); }
        }

        public AOI LowerRight
        {
            get { return (AOI)GetValue(LowerRightProperty); }
            set { SetValue(LowerRightProperty, value); }
        }

        public AOI Center
        {
            get { return (AOI)GetValue(CenterProperty); }
            set { SetValue(CenterProperty, value); }
        }

        /// <summary>
        /// Only loads the XAML layout; no property is given a value here.
        /// </summary>
        public FiveCentroidControl()
        {
            InitializeComponent();
        }
    }
}
