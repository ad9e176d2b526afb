/*
 * Draws a vertical colour scale: a rectangle filled with the LUT's gradient or stepped brush, and
 * to its right a column of numeric labels from Max at the top to Min at the bottom, each
 * multiplied by WavefrontScale. Changes to Lut, Min, Max or Foreground rebuild the labels through
 * SetupNumbers, and changes to Lut or InterpolationMode refill the bar through SetBrush.
 * MeasureOverride gives each label an equal slice of the height and makes the bar one slice
 * shorter than the whole. ArrangeOverride then moves the bar down by half a slice, so its ends
 * line up with the centres of the first and last labels.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Velvilia.WavefrontToolkit.Graphing
{
    public class LutControl2 : Panel
    {
        private const double PAD_MARGIN_BETWEEN_COLORS_AND_NUMBERS = 5;
        private const double COLOR_BAR_WIDTH = 30;

        /// <summary>
        /// Plain properties: changing NumberFormat or WavefrontScale does not rebuild the labels
        /// until Min, Max, Lut or Foreground changes.
        /// </summary>
        public String NumberFormat { get; set; }
        public Double WavefrontScale { get; set; }

        private Rectangle _ColorBar;
        /// <summary>
        /// Each label is a TextBlock inside a Viewbox; _SizeScaleTextBlocks holds their measured
        /// sizes in the same order for ArrangeOverride.
        /// </summary>
        private List<Viewbox> _ScaleTextBlocks;
        private Size _SizeColorBar;
        private List<Size> _SizeScaleTextBlocks;
        private Size _SizeTotal;

        public static readonly DependencyProperty MinProperty = DependencyProperty.Register("Min", typeof(Double), typeof(LutControl2), new FrameworkPropertyMetadata() { PropertyChangedCallback = OnMinPropertyChanged});
        private static void OnMinPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            LutControl2 control = dependencyObject as LutControl2;
            control.SetupNumbers();
        }
        public Double Min { get { return (Double)GetValue(MinProperty); } set { SetValue(MinProperty, value); } }

        public static readonly DependencyProperty MaxProperty = DependencyProperty.Register("Max", typeof(Double), typeof(LutControl2), new FrameworkPropertyMetadata() { PropertyChangedCallback = OnMaxPropertyChanged });
        private static void OnMaxPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            LutControl2 control = dependencyObject as LutControl2;
            control.SetupNumbers();
        }
        public Double Max { get { return (Double)GetValue(MaxProperty); } set { SetValue(MaxProperty, value); } }

        public static readonly DependencyProperty LutProperty = DependencyProperty.Register("Lut", typeof(LUT), typeof(LutControl2), new FrameworkPropertyMetadata() { PropertyChangedCallback = OnLutPropertyChanged });
        private static void OnLutPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            LutControl2 control = dependencyObject as LutControl2;
            control.SetBrush();
            control.SetupNumbers();
        }
        public LUT Lut { get { return (LUT)GetValue(LutProperty); } set { SetValue(LutProperty, value); } }

        private static readonly DependencyProperty BrushProperty = DependencyProperty.Register("Brush", typeof(Brush), typeof(LutControl2));
        private Brush Brush { get { return (Brush)GetValue(BrushProperty); } set { SetValue(BrushProperty, value); } }

        private void SetBrush()
        {
            if (null == Lut)
                Brush = null;
            else if (LutControl.InterpolationModeOptions.Linear == InterpolationMode)
                Brush = Lut.Brush;
            else if (LutControl.InterpolationModeOptions.Step == InterpolationMode)
                Brush = Lut.StepBrush;
            else
                throw new ArgumentOutOfRangeException("An unsupported interpolation mode is specified.  Mode=[" + InterpolationMode + "]");

            // The fill is assigned directly, so the bar changes whenever a brush is chosen.
            _ColorBar.Fill = Brush;
        }

        public static readonly DependencyProperty InterpolationModeProperty = DependencyProperty.Register("InterpolationMode", typeof(LutControl.InterpolationModeOptions), typeof(LutControl2), new FrameworkPropertyMetadata() { PropertyChangedCallback = OnInterpolationModePropertyChanged });
        private static void OnInterpolationModePropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            LutControl2 control = dependencyObject as LutControl2;
            control.SetBrush();
        }

        public LutControl.InterpolationModeOptions InterpolationMode { get { return (LutControl.InterpolationModeOptions)GetValue(InterpolationModeProperty); } set { SetValue(InterpolationModeProperty, value); } }

        private static void ForegroundPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            LutControl2 control = dependencyObject as LutControl2;
            control.SetupNumbers();
        }
        /// <summary>
        /// Each label copies Foreground when it is created, so a change must rebuild the labels to
        /// reach them.
        /// </summary>
        public static readonly DependencyProperty ForegroundProperty = DependencyProperty.Register("Foreground", typeof(Brush), typeof(LutControl2), new FrameworkPropertyMetadata() { PropertyChangedCallback = ForegroundPropertyChanged, DefaultValue = Brushes.Black });
        public Brush Foreground { get { return (Brush)GetValue(ForegroundProperty); } set { SetValue(ForegroundProperty, value); } }

        public LutControl2()
            : base()
        {
            InterpolationMode = LutControl.InterpolationModeOptions.Linear;
            NumberFormat = "{0:#,0.000}";
            WavefrontScale = 1.0;
            _ColorBar = new Rectangle();
            _ColorBar.Stroke = Brushes.Transparent;
            // Flipped vertically about its centre, so the brush's top, the table's first colour,
            // appears at the bottom beside Min and the last colour at the top beside Max.
            _ColorBar.RenderTransformOrigin = new Point(0.5, 0.5);
            _ColorBar.RenderTransform = new ScaleTransform(1, -1);
            Children.Add(_ColorBar);
        }

        private void SetupNumbers()
        {
            // The old labels leave the panel before anything else, so with a null Lut the scale is
            // left with no numbers.
            if (null != _ScaleTextBlocks)
            {
                foreach (Viewbox textBlock in _ScaleTextBlocks)
                    Children.Remove(textBlock);
                _ScaleTextBlocks = null;
            }

            if (null == Lut)
                return;

            _ScaleTextBlocks = new List<Viewbox>();

            // With 256 colours the step is 10 and i runs 256, 246, ..., 16, 6; at 6, 6 - 10 <= 0,
            // so that label shows Min and the loop stops, giving 26 labels. With 10 colours the
            // step is 1 and i runs from 10 down to 1.
            int step = Math.Max(Lut.NumColors / 25, 1);
            for (int i = Lut.NumColors; i >= 0; i -= step)
            {
                // Position of i within the table applied to the scaled range; i = NumColors gives
                // Max * WavefrontScale for the top label.
                double number = (double)i / Lut.NumColors * (Max * WavefrontScale - Min * WavefrontScale) + Min * WavefrontScale;
                string formattedNumber = String.Format(NumberFormat, number);
                TextBlock textBlock = new TextBlock();
                textBlock.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                textBlock.Margin = new Thickness(PAD_MARGIN_BETWEEN_COLORS_AND_NUMBERS, 0, 0, 0);
                textBlock.Text = formattedNumber;
                textBlock.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                textBlock.TextAlignment = System.Windows.TextAlignment.Right;
                textBlock.Foreground = Foreground;

                // The bottom label is forced to show Min exactly, since i can stop short of 0.
                if (i - step <= 0)
                {
                    textBlock.Text = String.Format(NumberFormat, Min * WavefrontScale);
                    Viewbox viewbox = new Viewbox();
                    viewbox.Child = textBlock;
                    viewbox.Stretch = System.Windows.Media.Stretch.Uniform;
                    _ScaleTextBlocks.Add(viewbox);
                    Children.Add(viewbox);
                    break;
                }
                else
                {
                    Viewbox viewbox = new Viewbox();
                    viewbox.Child = textBlock;
                    viewbox.Stretch = System.Windows.Media.Stretch.Uniform;
                    _ScaleTextBlocks.Add(viewbox);
                    Children.Add(viewbox);
                }
            }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            //All the things we need to divide the real estate between
            double heightPerTextBlock = 0;
            // Height per label; with 260 available and 26 labels, each slice is 10.
            if (null != _ScaleTextBlocks && _ScaleTextBlocks.Count > 0)
                heightPerTextBlock = availableSize.Height / _ScaleTextBlocks.Count;

            // The bar is one slice shorter, 250 in that example, so that it can span from the
            // centre of the first slice to the centre of the last.
            double freeHeightForColors = availableSize.Height - heightPerTextBlock;

            //We have fixed our width, but height can be whatever it wants, resize if necessary
            _SizeColorBar = new Size(COLOR_BAR_WIDTH, freeHeightForColors);
            _ColorBar.Measure(_SizeColorBar);

            double actualTextWidth = 0;
            if (null != _ScaleTextBlocks && _ScaleTextBlocks.Count > 0)
            {
                _SizeScaleTextBlocks = new List<Size>(_ScaleTextBlocks.Count);
                // Each Viewbox gets the width beside the bar and one slice of height, and its
                // Uniform stretch scales the text to fit that slot.
                Size singleSlice = new Size(availableSize.Width - _SizeColorBar.Width, heightPerTextBlock);
                foreach (Viewbox textBlock in _ScaleTextBlocks)
                {
                    textBlock.Measure(singleSlice);
                    Size actualSize = textBlock.DesiredSize;
                    _SizeScaleTextBlocks.Add(actualSize);
                    if (actualSize.Width > actualTextWidth)
                        actualTextWidth = actualSize.Width;
                }
            }

            // The width is the bar plus the widest label; the full available height is always
            // claimed.
            _SizeTotal = new Size(_SizeColorBar.Width + actualTextWidth, availableSize.Height);
            return _SizeTotal;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            double heightPerTextBlock = 0;

            if (null != _ScaleTextBlocks && _ScaleTextBlocks.Count > 0)
            {
                heightPerTextBlock = finalSize.Height / _ScaleTextBlocks.Count;

                for (int i = 0; i < _ScaleTextBlocks.Count; i++)
                {
                    // Label i goes in slice i from the top at its measured size, so it sits at the
                    // top-left of its slot.
                    Point location = new Point(_SizeColorBar.Width, i * heightPerTextBlock);
                    Rect labelRect = new Rect(location, _SizeScaleTextBlocks[i]);
                    _ScaleTextBlocks[i].Arrange(labelRect);
                }
            }

            // Moving the bar down by half a slice, 5 in the example, puts its ends at 5 and 255,
            // the centres of the first and last label slices.
            Point colorBarLocation = new Point(0, heightPerTextBlock / 2);
            Rect colorLocation = new Rect(colorBarLocation, _SizeColorBar);
            _ColorBar.Arrange(colorLocation);

            return _SizeTotal;
        }
    }
}
