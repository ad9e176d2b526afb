/*
 * Lays out a colour-map graph: a one-pixel black border around the image child, a title centred
 * above it, the minimum and maximum X values under its bottom corners, the Y limits beside its
 * left edge, and the colour scale to its right. DataChanged and TitleChanged copy the data limits
 * and title into text blocks before passing on to the base class. MeasureOverride measures every
 * child, fits the bordered image into the space left while keeping the data's X to Y range ratio,
 * and stores all sizes in fields. ArrangeOverride then places the children from those stored
 * sizes, so it depends on a measure pass having run first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Velvilia.WavefrontToolkit.Graphing
{
    /// <summary>
    /// The image and scale children come from ColorMapControlBase; this class adds the labels and
    /// the border and does all of the positioning.
    /// </summary>
    public class ColorMapControl : ColorMapControlBase
    {
        /// <summary>
        /// Groups thousands and shows one to three decimals, so 1234.5 becomes "1,234.5" and
        /// 0.12345 becomes "0.123"; the separators follow the current culture.
        /// </summary>
        private const string NUMBER_FORMAT = "{0:#,0.0##}";
        /// <summary>
        /// Gaps in device-independent units: between the Y labels and the image, of the Y labels
        /// from the image's top and bottom, of the X labels from the image's sides, and between the
        /// image and the colour scale.
        /// </summary>
        private const double PAD_YLABELS_RIGHT_MARGIN = 4;
        private const double PAD_YLABELS_VERTICAL_MARGIN = 5;
        private const double PAD_XLABELS_HORIZONTAL_MARGIN = 5;
        private const double PAD_MARGIN_BETWEEN_GRAPH_AND_LUT = 3;

        private TextBlock _TitleControl;
        private TextBlock _MinXControl;
        private TextBlock _MaxXControl;
        private TextBlock _MinYControl;
        private TextBlock _MaxYControl;
        private Border _ImageBorderControl;

        /// <summary>
        /// Sizes worked out in MeasureOverride and reused unchanged by ArrangeOverride; they only
        /// hold meaningful values after a measure pass.
        /// </summary>
        private Size _SizeTitleControl;
        private Size _SizeMinXControl;
        private Size _SizeMaxXControl;
        private Size _SizeMinYControl;
        private Size _SizeMaxYControl;
        private Size _SizeImageControl;
        private Size _SizeLutControl;
        private Size _SizeImageBorderControl;
        private Size _SizeTotal;

        public ColorMapControl()
            : base()
        {
            _TitleControl = new TextBlock();
            _MinXControl = new TextBlock();
            _MaxXControl = new TextBlock();
            _MinYControl = new TextBlock();
            _MaxYControl = new TextBlock();

            // The image is not a direct child but sits inside this border, so the border's
            // thickness is subtracted from every space computed for the image.
            _ImageBorderControl = new Border();
            _ImageBorderControl.BorderBrush = Brushes.Black;
            _ImageBorderControl.BorderThickness = new Thickness(1.0);
            _ImageBorderControl.Child = _ImageControl;

            Children.Add(_TitleControl);
            Children.Add(_MinXControl);
            Children.Add(_MaxXControl);
            Children.Add(_MinYControl);
            Children.Add(_MaxYControl);
            Children.Add(_LutControl);
            Children.Add(_ImageBorderControl);

        }

        /// <summary>
        /// With no data the limit labels are emptied; otherwise each limit is formatted with
        /// NUMBER_FORMAT, and only then does the base class handle the change.
        /// </summary>
        protected override void DataChanged()
        {
            if (null == Data)
            {
                _MinXControl.Text = null;
                _MaxXControl.Text = null;
                _MinYControl.Text = null;
                _MaxYControl.Text = null;
            }
            else
            {
                _MinXControl.Text = String.Format(NUMBER_FORMAT, Data.MinX);
                _MaxXControl.Text = String.Format(NUMBER_FORMAT, Data.MaxX);
                _MinYControl.Text = String.Format(NUMBER_FORMAT, Data.MinY);
                _MaxYControl.Text = String.Format(NUMBER_FORMAT, Data.MaxY);
            }

            base.DataChanged();
        }

        protected override void TitleChanged()
        {
            _TitleControl.Text = Title;
            base.TitleChanged();
        }

        /// <summary>
        /// Size per unit of data range, used only when the available space is unbounded; with the
        /// default 5, a RangeX of 20 gives an image 100 wide.
        /// </summary>
        public static readonly DependencyProperty AutoSizeScaleFactorProperty = DependencyProperty.Register("AutoSizeScaleFactor", typeof(Double), typeof(ColorMapControl), new FrameworkPropertyMetadata() { DefaultValue = 5.0 });
        public Double AutoSizeScaleFactor
        {
            get
            {
                return (Double)GetValue(AutoSizeScaleFactorProperty);
            }
            set
            {
                SetValue(AutoSizeScaleFactorProperty, value);
            }
        }

        /// <summary>
        /// Each child is first measured against the whole available size just to learn its natural
        /// size; the image's real size is decided further down.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            _TitleControl.Measure(availableSize);
            _MinXControl.Measure(availableSize);
            _MaxXControl.Measure(availableSize);
            _MinYControl.Measure(availableSize);
            _MaxYControl.Measure(availableSize);
            _ImageControl.Measure(availableSize);
            _LutControl.Measure(availableSize);

            _SizeTitleControl = _TitleControl.DesiredSize;
            _SizeMinXControl = _MinXControl.DesiredSize;
            _SizeMaxXControl = _MaxXControl.DesiredSize;
            _SizeMinYControl = _MinYControl.DesiredSize;
            _SizeMaxYControl = _MaxYControl.DesiredSize;
            _SizeLutControl = _LutControl.DesiredSize;

            // Space left for the bordered image: the width minus the widest Y label, the scale and
            // both gaps; the height minus the taller X label and the title. For example, 400 wide
            // with a 40-wide Y label and a 50-wide scale leaves 400 - 40 - 50 - 4 - 3 = 303.
            double targetImageWidth = availableSize.Width - Math.Max(_SizeMinYControl.Width, _SizeMaxYControl.Width) - _SizeLutControl.Width - PAD_YLABELS_RIGHT_MARGIN - PAD_MARGIN_BETWEEN_GRAPH_AND_LUT;
            double targetImageHeight = availableSize.Height - Math.Max(_SizeMinXControl.Height, _SizeMaxXControl.Height) - _SizeTitleControl.Height;

            //Could target image can even fit? (ie, has to have at least one pixel showing)
            if (targetImageWidth - _ImageBorderControl.BorderThickness.Right - _ImageBorderControl.BorderThickness.Left <= 0.0 ||
                targetImageHeight - _ImageBorderControl.BorderThickness.Top - _ImageBorderControl.BorderThickness.Bottom <= 0.0 ||
                null == Data)
            {
                // Too small, or nothing to draw: the image gets zero size and only the border
                // remains, 2 by 2 with its 1-unit thickness. Null Data is caught here first, so
                // the branches below always have Data to read.
                _SizeImageControl = new Size(0, 0);
                _SizeImageBorderControl = new Size(_SizeImageControl.Width + _ImageBorderControl.BorderThickness.Left + _ImageBorderControl.BorderThickness.Right,
                                                    _SizeImageControl.Height + _ImageBorderControl.BorderThickness.Top + _ImageBorderControl.BorderThickness.Bottom);
                
            }
            else if (Double.IsInfinity(targetImageWidth) || Double.IsInfinity(targetImageHeight))
            {
                // Unbounded space: subtracting from infinity stays infinite, so the size comes
                // from the data ranges times AutoSizeScaleFactor instead of from the space.
                _SizeImageControl = new Size(Data.RangeX * AutoSizeScaleFactor, Data.RangeY * AutoSizeScaleFactor);
                _SizeImageBorderControl = new Size(_SizeImageControl.Width + _ImageBorderControl.BorderThickness.Left + _ImageBorderControl.BorderThickness.Right,
                                                    _SizeImageControl.Height + _ImageBorderControl.BorderThickness.Top + _ImageBorderControl.BorderThickness.Bottom);
            }
            else
            {
                // Fits the image into the inner space while keeping RangeX to RangeY. For example,
                // ranges 10 and 5 give 2.0; a 302 by 202 target leaves 300 by 200 inside the
                // border, ratio 1.5, so width controls: the image becomes 300 by 150 and the
                // bordered control 302 by 152.
                double graphAspectRatio = Data.RangeX / Data.RangeY;
                double availableAspectRatio = (targetImageWidth - _ImageBorderControl.BorderThickness.Left - _ImageBorderControl.BorderThickness.Right) / (targetImageHeight - _ImageBorderControl.BorderThickness.Top - _ImageBorderControl.BorderThickness.Bottom);

                //Controlling dimension is width
                if (graphAspectRatio > availableAspectRatio)
                {
                    double accountedForBorderWidthControl = targetImageWidth;
                    double accountedForBorderWidthImage = targetImageWidth - _ImageBorderControl.BorderThickness.Left - _ImageBorderControl.BorderThickness.Right;
                    double accountedForBorderHeightImage = accountedForBorderWidthImage / graphAspectRatio;
                    double accountedForBorderHeightControl = accountedForBorderHeightImage + _ImageBorderControl.BorderThickness.Top + _ImageBorderControl.BorderThickness.Bottom;
                    _SizeImageControl = new Size(accountedForBorderWidthImage, accountedForBorderHeightImage);
                    _SizeImageBorderControl = new Size(accountedForBorderWidthControl, accountedForBorderHeightControl);
                }
                //Controlling dimension is height
                else
                {
                    double accountedForBorderHeightControl = targetImageHeight;
                    double accountedForBorderHeightImage = targetImageHeight - _ImageBorderControl.BorderThickness.Top - _ImageBorderControl.BorderThickness.Bottom;
                    double accountedForBorderWidthImage = accountedForBorderHeightImage * graphAspectRatio;
                    double accountedForBorderWidthControl = accountedForBorderWidthImage + _ImageBorderControl.BorderThickness.Left + _ImageBorderControl.BorderThickness.Right;
                    _SizeImageControl = new Size(accountedForBorderWidthImage, accountedForBorderHeightImage);
                    _SizeImageBorderControl = new Size(accountedForBorderWidthControl, accountedForBorderHeightControl);
                }
            }

            // The border then measures its image child within this size less its own thickness.
            _ImageBorderControl.Measure(_SizeImageBorderControl);

            // The total adds the same label, title, scale and gap sizes back around the bordered
            // image, so it can come out smaller than the available size when the aspect ratio
            // leaves slack on one side.
            _SizeTotal = new Size();
            _SizeTotal.Height = Math.Max(_SizeMinXControl.Height, _SizeMaxXControl.Height) + _SizeImageBorderControl.Height + _SizeTitleControl.Height;
            _SizeTotal.Width = Math.Max(_SizeMinYControl.Width, _SizeMaxYControl.Width) + _SizeImageBorderControl.Width + _SizeLutControl.Width + PAD_YLABELS_RIGHT_MARGIN + PAD_MARGIN_BETWEEN_GRAPH_AND_LUT;
                
            // The scale is measured again at the full height so it runs from the top of the title
            // to the bottom of the X labels; ArrangeOverride places it at y = 0 with this size.
            _SizeLutControl.Height = _SizeTotal.Height;
            _LutControl.Measure(_SizeLutControl);

            return _SizeTotal;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // With a widest Y label of 40, the image's left edge is at 44 and the Y labels end at
            // 40, leaving the 4-unit gap.
            double yLabelRightEdge = Math.Max(_SizeMinYControl.Width, _SizeMaxYControl.Width) + PAD_YLABELS_RIGHT_MARGIN;
            double imageRightEdge = yLabelRightEdge + _SizeImageBorderControl.Width;
            double imageTopEdge = _SizeTitleControl.Height;
            double imageBottomEdge = _SizeTitleControl.Height + _SizeImageBorderControl.Height;

            // Centres the title over the image's span, not over the whole control.
            Point titleOrigin = new Point(yLabelRightEdge + (imageRightEdge - yLabelRightEdge) / 2.0 - _SizeTitleControl.Width / 2.0, 0);
            Rect titleRect = new Rect(titleOrigin, _SizeTitleControl);

            // X labels sit just below the image, inset 5 from its left and right edges; the Y
            // labels below are right-aligned against the gap, the maximum 5 below the image's top
            // and the minimum 5 above its bottom.
            Point xMin = new Point(yLabelRightEdge + PAD_XLABELS_HORIZONTAL_MARGIN, imageBottomEdge);
            Rect xMinRect = new Rect(xMin, _SizeMinXControl);

            Point xMax = new Point(imageRightEdge - _SizeMaxXControl.Width - PAD_XLABELS_HORIZONTAL_MARGIN, imageBottomEdge);
            Rect xMaxRect = new Rect(xMax, _SizeMaxXControl);

            Point yMin = new Point(yLabelRightEdge - PAD_YLABELS_RIGHT_MARGIN - _SizeMinYControl.Width, imageBottomEdge - _SizeMinYControl.Height - PAD_YLABELS_VERTICAL_MARGIN);
            Rect yMinRect = new Rect(yMin, _SizeMinYControl);

            Point yMax = new Point(yLabelRightEdge - PAD_YLABELS_RIGHT_MARGIN - _SizeMaxYControl.Width, imageTopEdge + PAD_YLABELS_VERTICAL_MARGIN);
            Rect yMaxRect = new Rect(yMax, _SizeMaxYControl);

            Point imageOrigin = new Point(yLabelRightEdge, imageTopEdge);
            Rect imageRect = new Rect(imageOrigin, _SizeImageBorderControl);

            Point lutOrigin = new Point(imageRightEdge + PAD_MARGIN_BETWEEN_GRAPH_AND_LUT, 0);
            Rect lutRect = new Rect(lutOrigin, _SizeLutControl);

            _TitleControl.Arrange(titleRect);
            _MinXControl.Arrange(xMinRect);
            _MaxXControl.Arrange(xMaxRect);
            _MinYControl.Arrange(yMinRect);
            _MaxYControl.Arrange(yMaxRect);
            _ImageBorderControl.Arrange(imageRect);
            _LutControl.Arrange(lutRect);

            // Returns the total from the measure pass rather than finalSize.
            return _SizeTotal;
        }
    }
}
