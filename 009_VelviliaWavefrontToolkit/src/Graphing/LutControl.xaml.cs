/*
 * Holds a LUT and an interpolation mode, and keeps a Brush property (shown by the XAML) set to the table's
 * gradient brush for Linear or to its stepped brush for Step. Changing either Lut or
 * InterpolationMode calls SetBrush, so the brush always follows the latest pair of values. Min and
 * Max are only stored; this class has no change handling for them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Velvilia.WavefrontToolkit.Graphing
{
    /// <summary>
    /// Interaction logic for LutControl.xaml
    /// </summary>
    public partial class LutControl : UserControl
    {
        public static readonly DependencyProperty MinProperty = DependencyProperty.Register("Min", typeof(Double), typeof(LutControl));
        public Double Min { get { return (Double)GetValue(MinProperty); } set { SetValue(MinProperty, value); } }

        public static readonly DependencyProperty MaxProperty = DependencyProperty.Register("Max", typeof(Double), typeof(LutControl));
        public Double Max { get { return (Double)GetValue(MaxProperty); } set { SetValue(MaxProperty, value); } }

        public static readonly DependencyProperty LutProperty = DependencyProperty.Register("Lut", typeof(LUT), typeof(LutControl), new FrameworkPropertyMetadata() { PropertyChangedCallback = OnLutPropertyChanged });
        private static void OnLutPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            LutControl control = dependencyObject as LutControl;
            control.SetBrush();
        }
        public LUT Lut { get { return (LUT)GetValue(LutProperty); } set { SetValue(LutProperty, value); } }

        public static readonly DependencyProperty BrushProperty = DependencyProperty.Register("Brush", typeof(Brush), typeof(LutControl));
        public Brush Brush { get { return (Brush)GetValue(BrushProperty); } set { SetValue(BrushProperty, value); } }

        /// <summary>
        /// A null table clears the brush; the exception is reached only for an
        /// InterpolationModeOptions value outside the two named members, such as one cast from an
        /// integer.
        /// </summary>
        private void SetBrush()
        {
            if (null == Lut)
                Brush = null;
            else if (InterpolationModeOptions.Linear == InterpolationMode)
                Brush = Lut.Brush;
            else if (InterpolationModeOptions.Step == InterpolationMode)
                Brush = Lut.StepBrush;
            else
                throw new ArgumentOutOfRangeException("An unsupported interpolation mode is specified.  Mode=[" + InterpolationMode + "]");
        }

        /// <summary>
        /// LutControl2 also uses this enum for its own InterpolationMode property.
        /// </summary>
        public enum InterpolationModeOptions { Linear, Step };
        public static readonly DependencyProperty InterpolationModeProperty = DependencyProperty.Register("InterpolationMode", typeof(InterpolationModeOptions), typeof(LutControl), new FrameworkPropertyMetadata() { PropertyChangedCallback = OnInterpolationModePropertyChanged });
        private static void OnInterpolationModePropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            LutControl control = dependencyObject as LutControl;
            control.SetBrush();
        }

        public InterpolationModeOptions InterpolationMode { get { return (InterpolationModeOptions)GetValue(InterpolationModeProperty); } set { SetValue(InterpolationModeProperty, value); } }

        public LutControl()
        {
            // Starts in Linear mode, so setting only Lut yields the smooth gradient.
            InterpolationMode = InterpolationModeOptions.Linear;
            InitializeComponent();
        }
    }
}
