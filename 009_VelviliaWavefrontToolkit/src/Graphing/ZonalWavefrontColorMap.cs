using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Data;
using Velvilia.WaveFrontAPI;
using Velvilia.WavefrontToolkit.Utility.Converters;
using System.Windows.Controls.Primitives;

namespace Velvilia.WavefrontToolkit.Graphing
{
    /// <summary>
    /// This holds a picture of a wavefront and the marks needed to outline its shape, and lets it be referenced as a whole and sized according to given dimentions.
    /// </summary>
    public class ZonalWavefrontColorMap : ColorMapControlBase
    {
        /// <summary>
        /// Brush used for forground elements (rectangles etc.).
        /// </summary>
        private readonly Brush FOREGROUND_COLOR = new SolidColorBrush(Color.FromRgb(50, 128, 50));

        /// <summary>
        /// Brush used for the background.
        /// </summary>
        private readonly Brush BACKGROUND_COLOR = Brushes.Black;

        /// <summary>
        /// Length of the major tick marks.
        /// </summary>
        private const double MAJOR_TICK_LENGTH = 7;

        /// <summary>
        /// Length of the minor tick marks.
        /// </summary>
        private const double MINOR_TICK_LENGTH = 3.5;

        /// <summary>
        /// The padding in between each tick mark and its associated horizontal axis label.
        /// </summary>
        private const double HORIZONTAL_NUMBER_TICK_PAD = 3;

        /// <summary>
        /// The pading in between an axis label and its associated graph edge.
        /// </summary>
        private const double TITLE_SCALE_PAD = 0;

        /// <summary>
        /// The pading in between a graph label and the edge of the control.
        /// </summary>
        private const double GRAPH_EDGE_PAD = 5;

        /// <summary>
        /// The padading in betewten the min and max of the power color map and the edge of the graph area.
        /// </summary>
        private const double PAD_MARGIN_BETWEEN_GRAPH_AND_LUT = 5;

        /// <summary>
        /// Scare factor for the lut height, (makes it smaller than the graph size).
        /// </summary>
        private const double LUT_HEIGHT_SCALE_FACTOR = 1;

        /// <summary>
        /// The number format to be used as a string for the axis labels.
        /// </summary>
        private const string SCALE_NUMBER_FORMAT = "{0:#,0.##}";

        /// <summary>
        /// The padding in between the top of the axes rectangle and the top of the control.
        /// </summary>
        private const double TOP_PADDING = 10;

        /// <summary>
        /// The padding in between the right side of the axes and the power color map.
        /// </summary>
        private const double RIGHT_PADDING = 5;

        /// <summary>
        /// The axes outline box.
        /// </summary>
        Rectangle _Axes;

        /// <summary>
        /// Array of minor horizontal axis tick marks.
        /// </summary>
        Line[] _XTickMinor;

        /// <summary>
        /// Array of major horizontal axis tick marks.
        /// </summary>
        Line[] _XTickMajor;

        /// <summary>
        /// Array of minor vertical axis tick marks.
        /// </summary>
        Line[] _YTickMinor;

        /// <summary>
        /// Array of major vertical axis tick marks.
        /// </summary>
        Line[] _YTickMajor;

        /// <summary>
        /// Array of horizontal axis labels for major tick marks.
        /// </summary>
        TextBlock[] _XLabels;

        /// <summary>
        /// Array of vertical axis labels for  major tick marks.
        /// </summary>
        TextBlock[] _YLabels;

        /// <summary>
        /// Horizontal axis title.
        /// </summary>
        TextBlock _XTitle;

        /// <summary>
        /// Vertical axis title.
        /// </summary>
        TextBlock _YTitle;

        /// <summary>
        /// The size of the image needed.
        /// </summary>
        Size _SizeImage;

        /// <summary>
        /// The size of the lut needed.
        /// </summary>
        Size _SizeLut;

        /// <summary>
        /// The size of the axes needed.
        /// </summary>
        Size _SizeAxes;

        /// <summary>
        /// The size of the minor horizontal axis tick marks.
        /// </summary>
        Size[] _SizeXTickMinor;

        /// <summary>
        /// The size of the major horizontal axis tick marks.
        /// </summary>
        Size[] _SizeXTickMajor;

        /// <summary>
        /// The size of the minor vertical axis tick masrs.
        /// </summary>
        Size[] _SizeYTickMinor;

        /// <summary>
        /// The size of the major vertical axis tick marks.
        /// </summary>
        Size[] _SizeYTickMajor;

        /// <summary>
        /// The siez of the major horizontal axis labels.
        /// </summary>
        Size[] _SizeXLabels;

        /// <summary>
        /// The size of the major vertical axis labels.
        /// </summary>
        Size[] _SizeYLabels;

        /// <summary>
        /// The size of the horizontal axis title.
        /// </summary>
        Size _SizeXTitle;

        /// <summary>
        /// The size of the vertical axis title.
        /// </summary>
        Size _SizeYTitle;

        /// <summary>
        /// The total size needed for the control.
        /// </summary>
        Size _SizeTotal;

        /// <summary>
        /// The padding needed to draw the graph.
        /// </summary>
        Thickness _GraphPadding;

        /// <summary>
        /// The location of the major ticks in wavefront.
        /// </summary>
        double[] X_MAJOR_TICKS;

        /// <summary>
        /// The location of the minor ticks in wavefront.
        /// </summary>
        double[] X_MINOR_TICKS;

        /// <summary>
        /// The location of the major ticks in wavefront.
        /// </summary>
        double[] Y_MAJOR_TICKS;

        /// <summary>
        /// The location of the minor ticks in wavefront.
        /// </summary>
        double[] Y_MINOR_TICKS;

        /// <summary>
        /// The matrix used to transform from wavefront data to drawing coordinates.
        /// </summary>
        Matrix WtoD;

        #region constructor

        /// <summary>
        /// Creates the control and binds the wavefront to its graph data property.
        /// </summary>
        public ZonalWavefrontColorMap()
        {
            this.Background = BACKGROUND_COLOR;
            
            this.SetBinding(DataProperty, new Binding("WFData") { RelativeSource = RelativeSource.Self, Converter = new WavefrontDataToGraphDataConverter() } );
            FindTickLocations();
            SetupChildren();
        }

        #endregion

        #region properties

        #region dependancy

        /// <summary>
        /// Number format used in format string.
        /// </summary>
        public string NumberFormat
        {
            get { return (string)GetValue(NumberFormatProperty); }
            set { SetValue(NumberFormatProperty, value); }
        }
        /// <summary>
        /// Dependancy propery associated with NumberFormat.
        /// </summary>
        public static readonly DependencyProperty NumberFormatProperty = DependencyProperty.Register("NumberFormat", typeof(string), typeof(ZonalWavefrontColorMap), new FrameworkPropertyMetadata() { PropertyChangedCallback = NumberFormatPropertyChanged });
        /// <summary>
        /// Generic callback function for numberformat dependency property changed.
        /// </summary>
        /// <param name="d">Control.</param>
        /// <param name="e">Args.</param>
        static void NumberFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ZonalWavefrontColorMap sender = (ZonalWavefrontColorMap)d;
            sender.NumberFormatChanged();
        }
        /// <summary>
        /// Callback function for numberformat dependency property changed.
        /// </summary>
        private void NumberFormatChanged()
        {
            _LutControl.NumberFormat = NumberFormat;

            DataChanged();
        }

        /// <summary>
        /// WavefrontScale used to compute Pupil power range..
        /// </summary>
        public double WavefrontScale
        {
            get { return (double)GetValue(WavefrontScaleProperty); }
            set { SetValue(WavefrontScaleProperty, value); }
        }
        /// <summary>
        /// Dependancy propery associated with WavefrontScale.
        /// </summary>
        public static readonly DependencyProperty WavefrontScaleProperty = DependencyProperty.Register("WavefrontScale", typeof(double), typeof(ZonalWavefrontColorMap), new FrameworkPropertyMetadata() { PropertyChangedCallback = WavefrontScalePropertyChanged });
        /// <summary>
        /// Generic callback function for wavefrontscale dependency property changed.
        /// </summary>
        /// <param name="d">Control.</param>
        /// <param name="e">Args.</param>
        static void WavefrontScalePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ZonalWavefrontColorMap sender = (ZonalWavefrontColorMap)d;
            sender.WavefrontScaleChanged();
        }
        /// <summary>
        /// Callback function for wavefrontscale dependency property changed.
        /// </summary>
        private void WavefrontScaleChanged()
        {
            _LutControl.WavefrontScale = WavefrontScale;

            DataChanged();
        }

        /// <summary>
        /// Wavefront data source.
        /// </summary>
        public WavefrontData WFData
        {
            get { return (WavefrontData)GetValue(WavefrontDataProperty); }
            set { SetValue(WavefrontDataProperty, value); }
        }
        /// <summary>
        /// Dependancy propery associated with WavefrontData.
        /// </summary>
        public static readonly DependencyProperty WavefrontDataProperty = DependencyProperty.Register("WFData", typeof(WavefrontData), typeof(ZonalWavefrontColorMap));

        /// <summary>
        /// Scale factor used for the auto size of the image.
        /// Only used when Width or Height is autosize.
        /// value / RangeX will give width of control in pixels.
        /// value / RangeY will give height of cotrol in pixels.
        /// </summary>
        public double AutoSizeScaleFactor
        {
            get { return (double)GetValue(AutoSizeScaleFactorProperty); }
            set { SetValue(AutoSizeScaleFactorProperty, value); }
        }
        /// <summary>
        /// Dependancy propery associated with AutoSizeScaleFactor.
        /// </summary>
        public static readonly DependencyProperty AutoSizeScaleFactorProperty =
            DependencyProperty.Register("AutoSizeScaleFactor", typeof(double), typeof(ZonalWavefrontColorMap), new FrameworkPropertyMetadata
            {
                DefaultValue = 5.0D,
            });

        /// <summary>
        /// Number of major tick marks used in horizontal axis.
        /// </summary>
        public int MajorTickCountXAxis
        {
            get { return (int)GetValue(MajorTickCountXAxisProperty); }
            set { SetValue(MajorTickCountXAxisProperty, value); }
        }
        /// <summary>
        /// Dependancy propery associated with MajorTickCountXAxis.
        /// </summary>
        public static readonly DependencyProperty MajorTickCountXAxisProperty = DependencyProperty.Register("MajorTickCountXAxis", typeof(int), typeof(ZonalWavefrontColorMap), new FrameworkPropertyMetadata() { DefaultValue = 11, PropertyChangedCallback = OnMajorTickCountXAxisPropertyChanged });
        /// <summary>
        /// Generic callback function for MajorTickCountXAxisProperty dependency property changed.
        /// </summary>
        /// <param name="dependencyObject">Control.</param>
        /// <param name="args">Args.</param>
        protected static void OnMajorTickCountXAxisPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            ZonalWavefrontColorMap sender = (ZonalWavefrontColorMap)dependencyObject;
            sender.FindTickLocations();
            sender.SetupChildren();
        }

        /// <summary>
        /// Number of major tick marks used in vertical axis.
        /// </summary>
        public int MajorTickCountYAxis
        {
            get { return (int)GetValue(MajorTickCountYAxisProperty); }
            set { SetValue(MajorTickCountYAxisProperty, value); }
        }
        /// <summary>
        /// Dependancy propery associated with MajorTickCountYAxis.
        /// </summary>
        public static readonly DependencyProperty MajorTickCountYAxisProperty = DependencyProperty.Register("MajorTickCountYAxis", typeof(int), typeof(ZonalWavefrontColorMap), new FrameworkPropertyMetadata() { DefaultValue = 11, PropertyChangedCallback = OnMajorTickCountYAxisPropertyChanged });
        /// <summary>
        /// Generic callback function for OnMajorTickCountYAxisPropertyChanged dependency property changed.
        /// </summary>
        /// <param name="dependencyObject">Control.</param>
        /// <param name="args">Args.</param>
        protected static void OnMajorTickCountYAxisPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            ZonalWavefrontColorMap sender = (ZonalWavefrontColorMap)dependencyObject;
            sender.FindTickLocations();
            sender.SetupChildren();
        }

        #endregion

        #endregion

        #region overrides

        protected override void DataChanged()
        {
            FindTickLocations();
            SetupChildren();
            base.DataChanged();
        }

        protected override void AxisLabelXChanged()
        {
            _XTitle.Text = AxisLabelX;

            base.AxisLabelXChanged();
        }

        protected override void AxisLabelYChanged()
        {
            _YTitle.Text = AxisLabelY;

            base.AxisLabelYChanged();
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            _XTitle.Measure(availableSize);
            _SizeXTitle = _XTitle.DesiredSize;

            _YTitle.Measure(availableSize);
            _SizeYTitle = _YTitle.DesiredSize;

            double MaxXHeight = 0;
            double MaxYWidth = 0;

            _SizeXLabels = new Size[_XLabels.Length];
            for (int i = 0; i < _XLabels.Length; ++i)
            {
                _XLabels[i].Measure(availableSize);
                _SizeXLabels[i] = _XLabels[i].DesiredSize;
                if (_SizeXLabels[i].Height > MaxXHeight)
                    MaxXHeight = _SizeXLabels[i].Height;
            }

            _SizeYLabels = new Size[_YLabels.Length];
            for (int i = 0; i < _YLabels.Length; ++i)
            {
                _YLabels[i].Measure(availableSize);
                _SizeYLabels[i] = _YLabels[i].DesiredSize;
                if (_SizeYLabels[i].Width > MaxYWidth)
                    MaxYWidth = _SizeYLabels[i].Width;
            }

            _LutControl.Measure(availableSize);
            _SizeLut = _LutControl.DesiredSize;

            _GraphPadding = new Thickness(0);
            _GraphPadding.Left = MaxYWidth + MAJOR_TICK_LENGTH + HORIZONTAL_NUMBER_TICK_PAD + _SizeYTitle.Width + TITLE_SCALE_PAD + GRAPH_EDGE_PAD;
            _GraphPadding.Bottom = MaxXHeight + MAJOR_TICK_LENGTH + _SizeXTitle.Height + TITLE_SCALE_PAD + GRAPH_EDGE_PAD;
            _GraphPadding.Right = GRAPH_EDGE_PAD + _SizeLut.Width + PAD_MARGIN_BETWEEN_GRAPH_AND_LUT + RIGHT_PADDING;
            _GraphPadding.Top = TOP_PADDING + GRAPH_EDGE_PAD;

            double ImageWidth = availableSize.Width - _GraphPadding.Left - _GraphPadding.Right;
            double ImageHeight = availableSize.Height - _GraphPadding.Top - _GraphPadding.Bottom;
            if (ImageWidth <= 0 || ImageHeight <= 0 || Data == null)
            {
                _SizeImage = new Size(0, 0);
            }
            else if (double.IsInfinity(ImageWidth) || double.IsInfinity(ImageHeight))
            {
                _SizeImage = new Size(Data.RangeX * AutoSizeScaleFactor, Data.RangeY * AutoSizeScaleFactor);
            }
            else
            {
                double AR_Required = Data.RangeX / Data.RangeY;
                double AR_AvailableSpace = (ImageWidth / ImageHeight);
                if (AR_Required > AR_AvailableSpace)
                {
                    double ImageW = ImageWidth;
                    double ImageH = ImageW / AR_Required;
                    _SizeImage = new Size(ImageW, ImageH);
                }
                else
                {
                    double ImageH = ImageHeight;
                    double ImageW = ImageH * AR_Required;
                    _SizeImage = new Size(ImageW, ImageH);
                }
            }
            _ImageControl.Measure(_SizeImage);

            WtoD = Matrix.Identity;
            if (Data != null)
            {
                WtoD.Translate(-Data.MinX, -Data.MinY);
                WtoD.Scale(_SizeImage.Width / Data.RangeX, -_SizeImage.Height / Data.RangeY);
                WtoD.Translate(_GraphPadding.Left, _GraphPadding.Top + _SizeImage.Height);
            }

            _Axes.Width = _SizeImage.Width + TOP_PADDING;
            _Axes.Height = _SizeImage.Height + TOP_PADDING;
            _Axes.Measure(availableSize);
            _SizeAxes = _Axes.DesiredSize;

            _SizeXTickMajor = new Size[_XTickMajor.Length];
            for (int i = 0; i < _XTickMajor.Length; ++i)
            {
                Point p = new Point(X_MAJOR_TICKS[i], Data.MinY);
                Point dp = WtoD.Transform(p);
                _XTickMajor[i].X1 = dp.X;
                _XTickMajor[i].Y1 = dp.Y + GRAPH_EDGE_PAD;
                _XTickMajor[i].X2 = dp.X;
                _XTickMajor[i].Y2 = dp.Y + MAJOR_TICK_LENGTH + GRAPH_EDGE_PAD;
                _XTickMajor[i].Measure(availableSize);
                _SizeXTickMajor[i] = _XTickMajor[i].DesiredSize;
            }

            _SizeXTickMinor = new Size[_XTickMinor.Length];
            for (int i = 0; i < _XTickMinor.Length; ++i)
            {
                Point p = new Point(X_MINOR_TICKS[i], Data.MinY);
                Point dp = WtoD.Transform(p);
                _XTickMinor[i].X1 = dp.X;
                _XTickMinor[i].Y1 = dp.Y + GRAPH_EDGE_PAD;
                _XTickMinor[i].X2 = dp.X;
                _XTickMinor[i].Y2 = dp.Y + MINOR_TICK_LENGTH + GRAPH_EDGE_PAD;
                _XTickMinor[i].Measure(availableSize);
                _SizeXTickMinor[i] = _XTickMinor[i].DesiredSize;
            }

            _SizeYTickMajor = new Size[_YTickMajor.Length];
            for (int i = 0; i < _YTickMajor.Length; ++i)
            {
                Point p = new Point(Data.MinX, Y_MAJOR_TICKS[i]);
                Point dp = WtoD.Transform(p);
                _YTickMajor[i].X1 = dp.X - GRAPH_EDGE_PAD;
                _YTickMajor[i].Y1 = dp.Y;
                _YTickMajor[i].X2 = dp.X - MAJOR_TICK_LENGTH - GRAPH_EDGE_PAD;
                _YTickMajor[i].Y2 = dp.Y;
                _YTickMajor[i].Measure(availableSize);
                _SizeYTickMajor[i] = _YTickMajor[i].DesiredSize;
            }

            _SizeYTickMinor = new Size[_YTickMinor.Length];
            for (int i = 0; i < _YTickMinor.Length; ++i)
            {
                Point p = new Point(Data.MinX, Y_MINOR_TICKS[i]);
                Point dp = WtoD.Transform(p);
                _YTickMinor[i].X1 = dp.X - GRAPH_EDGE_PAD;
                _YTickMinor[i].Y1 = dp.Y;
                _YTickMinor[i].X2 = dp.X - MINOR_TICK_LENGTH - GRAPH_EDGE_PAD;
                _YTickMinor[i].Y2 = dp.Y;
                _YTickMinor[i].Measure(availableSize);
                _SizeYTickMinor[i] = _YTickMinor[i].DesiredSize;
            }

            _SizeLut.Height = _SizeImage.Height * LUT_HEIGHT_SCALE_FACTOR;
            _LutControl.Measure(_SizeLut);

            _SizeTotal = new Size();
            _SizeTotal.Height = _SizeImage.Height + _GraphPadding.Bottom + _GraphPadding.Top;
            _SizeTotal.Width = _SizeImage.Width + _GraphPadding.Left + _GraphPadding.Right;
            return _SizeTotal;
        }
        protected override Size ArrangeOverride(Size finalSize)
        {
            Point ImagePos = new Point(_GraphPadding.Left, _GraphPadding.Top);
            Rect ImageRect = new Rect(ImagePos, _SizeImage);
            _ImageControl.Arrange(ImageRect);

            Point LutPos = new Point(_GraphPadding.Left + _SizeImage.Width + _GraphPadding.Right - _SizeLut.Width - PAD_MARGIN_BETWEEN_GRAPH_AND_LUT, _GraphPadding.Top + _SizeImage.Height / 2 - _SizeLut.Height / 2);
            Rect LutRect = new Rect(LutPos, _SizeLut);
            _LutControl.Arrange(LutRect);

            Point XTitlePos = new Point(_GraphPadding.Left + _SizeImage.Width / 2 - _SizeXTitle.Width / 2, _GraphPadding.Top + _SizeImage.Height + _GraphPadding.Bottom - _SizeXTitle.Height);
            Rect XTitleRect = new Rect(XTitlePos, _SizeXTitle);
            _XTitle.Arrange(XTitleRect);

            Point YTitlePos = new Point(0, _GraphPadding.Top + _SizeImage.Height / 2 - _SizeYTitle.Height / 2);
            Rect YTitleRect = new Rect(YTitlePos, _SizeYTitle);
            _YTitle.Arrange(YTitleRect);

            if (Data != null)
            {
                Point p = new Point(Data.MinX, Data.MaxY);
                Point dp = WtoD.Transform(p);
                Point AxesPos = new Point(dp.X - RIGHT_PADDING, dp.Y - GRAPH_EDGE_PAD);
                Rect AxesRect = new Rect(AxesPos, _SizeAxes);
                _Axes.Arrange(AxesRect);
            }

            for (int i = 0; i < _XLabels.Length; ++i)
            {
                Point p1 = new Point(X_MAJOR_TICKS[i], Data.MinY);
                Point dp1 = WtoD.Transform(p1);
                Point LabelPos = new Point(dp1.X - _SizeXLabels[i].Width / 2, dp1.Y + MAJOR_TICK_LENGTH + GRAPH_EDGE_PAD);
                Rect LabelRect = new Rect(LabelPos, _SizeXLabels[i]);
                _XLabels[i].Arrange(LabelRect);
            }

            for (int i = 0; i < _YLabels.Length; ++i)
            {
                Point p1 = new Point(Data.MinX, Y_MAJOR_TICKS[i]);
                Point dp1 = WtoD.Transform(p1);
                Point LabelPos = new Point(dp1.X - _SizeYLabels[i].Width - HORIZONTAL_NUMBER_TICK_PAD - MAJOR_TICK_LENGTH - GRAPH_EDGE_PAD, dp1.Y - _SizeYLabels[i].Height / 2);
                Rect LabelRect = new Rect(LabelPos, _SizeYLabels[i]);
                _YLabels[i].Arrange(LabelRect);
            }

            for (int i = 0; i < _XTickMajor.Length; ++i)
            {
                Point p = new Point(0, 0);
                Rect TickRect = new Rect(p, _SizeXTickMajor[i]);
                _XTickMajor[i].Arrange(TickRect);
            }

            for (int i = 0; i < _XTickMinor.Length; ++i)
            {
                Point p = new Point(0, 0);
                Rect TickRect = new Rect(p, _SizeXTickMinor[i]);
                _XTickMinor[i].Arrange(TickRect);
            }

            for (int i = 0; i < _YTickMajor.Length; ++i)
            {
                Point p = new Point(0, 0);
                Rect TickRect = new Rect(p, _SizeYTickMajor[i]);
                _YTickMajor[i].Arrange(TickRect);
            }

            for (int i = 0; i < _YTickMinor.Length; ++i)
            {
                Point p = new Point(0, 0);
                Rect TickRect = new Rect(p, _SizeYTickMinor[i]);
                _YTickMinor[i].Arrange(TickRect);
            }

            return _SizeTotal;
        }
        #endregion

        #region supporting methods

        /// <summary>
        /// Finds the locations of the ticks relative to the wavefront data.
        /// </summary>
        private void FindTickLocations()
        {
            // if no data, have no ticks.
            if (Data == null)
            {
                X_MAJOR_TICKS = new double[0];
                X_MINOR_TICKS = new double[0];
                Y_MAJOR_TICKS = new double[0];
                Y_MINOR_TICKS = new double[0];
                return;
            }

            // number of ticks of each type
            int XTickCount = MajorTickCountXAxis - 1;
            int YTickCount = MajorTickCountYAxis - 1;

            // the stride between ticks of each type
            double XStride = Data.RangeX / (MajorTickCountXAxis - 1);
            double YStride = Data.RangeY / (MajorTickCountYAxis - 1);

            // create and fill out major x ticks
            X_MAJOR_TICKS = new double[MajorTickCountXAxis];
            for (int i = 0; i < MajorTickCountXAxis; ++i)
            {
                X_MAJOR_TICKS[i] = Data.MinX + i * XStride;
            }

            Y_MAJOR_TICKS = new double[MajorTickCountYAxis];
            for (int i = 0; i < MajorTickCountYAxis; ++i)
            {
                Y_MAJOR_TICKS[i] = Data.MinY + i * YStride;
            }

            X_MINOR_TICKS = new double[XTickCount];
            for (int i = 0; i < XTickCount; ++i)
            {
                X_MINOR_TICKS[i] = Data.MinX + i * XStride + XStride / 2;
            }

            Y_MINOR_TICKS = new double[YTickCount];
            for (int i = 0; i < YTickCount; ++i)
            {
                Y_MINOR_TICKS[i] = Data.MinY + i * YStride + YStride / 2;
            }
        }

        private void SetupChildren()
        {
            Children.Clear();

            Children.Add(_ImageControl);

            _LutControl.InterpolationMode = LutControl.InterpolationModeOptions.Step;
            _LutControl.Foreground = FOREGROUND_COLOR;
            Children.Add(_LutControl);

            _Axes = new Rectangle();
            _Axes.StrokeThickness = 1;
            _Axes.Stroke = FOREGROUND_COLOR;
            Children.Add(_Axes);

            // large X numbers
            _XTickMajor = new Line[X_MAJOR_TICKS.Length];
            _XLabels = new TextBlock[X_MAJOR_TICKS.Length];
            for (int i = 0; i < X_MAJOR_TICKS.Length; ++i)
            {
                _XTickMajor[i] = new Line();
                _XTickMajor[i].StrokeThickness = 1;
                _XTickMajor[i].Stroke = FOREGROUND_COLOR;

                _XLabels[i] = new TextBlock();
                _XLabels[i].Text = string.Format(SCALE_NUMBER_FORMAT, X_MAJOR_TICKS[i]);
                _XLabels[i].Foreground = FOREGROUND_COLOR;

                Children.Add(_XTickMajor[i]);
                Children.Add(_XLabels[i]);
            }

            _XTickMinor = new Line[X_MINOR_TICKS.Length];
            for (int i = 0; i < X_MINOR_TICKS.Length; ++i)
            {
                _XTickMinor[i] = new Line();
                _XTickMinor[i].StrokeThickness = 1;
                _XTickMinor[i].Stroke = FOREGROUND_COLOR;

                Children.Add(_XTickMinor[i]);
            }

            _YTickMajor = new Line[Y_MAJOR_TICKS.Length];
            _YLabels = new TextBlock[Y_MAJOR_TICKS.Length];
            for (int i = 0; i < Y_MAJOR_TICKS.Length; ++i)
            {
                _YTickMajor[i] = new Line();
                _YTickMajor[i].StrokeThickness = 1;
                _YTickMajor[i].Stroke = FOREGROUND_COLOR;

                _YLabels[i] = new TextBlock();
                _YLabels[i].Text = string.Format(SCALE_NUMBER_FORMAT, Y_MAJOR_TICKS[i]);
                _YLabels[i].Foreground = FOREGROUND_COLOR;

                Children.Add(_YTickMajor[i]);
                Children.Add(_YLabels[i]);
            }

            _YTickMinor = new Line[Y_MINOR_TICKS.Length];
            for (int i = 0; i < Y_MINOR_TICKS.Length; ++i)
            {
                _YTickMinor[i] = new Line();
                _YTickMinor[i].StrokeThickness = 1;
                _YTickMinor[i].Stroke = FOREGROUND_COLOR;

                Children.Add(_YTickMinor[i]);
            }
            
            _XTitle = new TextBlock();
            _XTitle.Foreground = FOREGROUND_COLOR;
            _XTitle.Text = AxisLabelX;
            Children.Add(_XTitle);

            _YTitle = new TextBlock();
            _YTitle.Foreground = FOREGROUND_COLOR;
            _YTitle.Text = AxisLabelY;
            _YTitle.LayoutTransform = new RotateTransform(-90);
            Children.Add(_YTitle);
        }

        #endregion
    }
}
