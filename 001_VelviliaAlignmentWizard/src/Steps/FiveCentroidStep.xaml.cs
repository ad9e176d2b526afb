/*
 * Stores a raw Frame and five AOI values, four corners and a centre, as bindable dependency
 * properties, with no processing of its own. These are registered with FiveCentroidStep as owner,
 * separate from FiveCentroidControl's identically named properties, so values reach one from the
 * other only through bindings or code that copies them.
 */
using System.Windows;
using System.Windows.Controls;
using Velvilia.WaveFrontAPI;
using Frame = Velvilia.WaveFrontAPI.Frame;

namespace Velvilia.AlignmentWizard.Steps
{
    public partial class FiveCentroidStep : UserControl
    {
        /// <summary>
        /// Registered without metadata, so every property here starts as null and no callback runs
        /// when a value changes.
        /// </summary>
        public static readonly DependencyProperty RawFrameProperty = DependencyProperty.Register(
            "RawFrame", typeof(Frame), typeof(FiveCentroidStep));
        public static readonly DependencyProperty UpperLeftProperty = DependencyProperty.Register(
            "UpperLeft", typeof(AOI), typeof(FiveCentroidStep));
        public static readonly DependencyProperty UpperRightProperty = DependencyProperty.Register(
            "UpperRight", typeof(AOI), typeof(FiveCentroidStep));
        public static readonly DependencyProperty LowerLeftProperty = DependencyProperty.Register(
            "LowerLeft", typeof(AOI), typeof(FiveCentroidStep));
        public static readonly DependencyProperty LowerRightProperty = DependencyProperty.Register(
            "LowerRight", typeof(AOI), typeof(FiveCentroidStep));
        public static readonly DependencyProperty CenterProperty = DependencyProperty.Register(
            "Center", typeof(AOI), typeof(FiveCentroidStep));

        public Frame RawFrame
        {
            get { return (Frame)GetValue(RawFrameProperty); }
            set { SetValue(RawFrameProperty, value); }
        }

        /// <summary>
        /// Each getter returns the stored AOI as is; a null result means nothing has been assigned
        /// yet.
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

        public FiveCentroidStep()
        {
            InitializeComponent();
        }
    }
}
