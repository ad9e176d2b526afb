using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Velvilia.WavefrontToolkit.Graphing
{
    /// <summary>
    /// ColorMapControlBase which displays a Wavefront ASCII Map
    /// </summary>
    public class WavefrontMap : ColorMapControlBase
    {
        private readonly Brush FOREGROUND_COLOR = new SolidColorBrush(Color.FromRgb(50, 128, 50));
        private readonly Brush BACKGROUND_COLOR = Brushes.Black;

        /// <summary>
        /// Length of the major tick marks (in device-independent units, 1/96th inch)
        /// </summary>
        private const double MAJOR_TICK_LENGTH = 7.0;

        /// <summary>
        /// Length of the minor tick marks (in device-independent units, 1/96th inch)
        /// </summary>
        private const double MINOR_TICK_LENGTH = 3.5;

        /// <summary>
        /// Amount of padding between the left of the graph and the axis number labels
        /// Device independent units (1/96th inch)
        /// </summary>
        private const double HORIZONTAL_NUMBER_TICK_PAD = 3.0;

        /// <summary>
        /// Scale factor for the amount of padding between the axis number labels and the title scale bar
        /// </summary>
        private const double TITLE_SCALE_PAD = 0.0;

        /// <summary>
        /// Amount of padding between the edge of the graph control and the closest object inside of it(left, bottom, or upper right axis number labels)
        /// </summary>
        private const double GRAPH_EDGE_PAD = 5.0;

        /// <summary>
        /// Amount of padding to place between the graph and the LUT
        /// </summary>
        private const double PAD_MARGIN_BETWEEN_GRAPH_AND_LUT = 5.0;

        /// <summary>
        /// LUT final display image height = _SizeImage.Height*LUT_HEIGHT_SCALE_FACTOR
        /// If LUT_HEIGHT_SCALE_FACTOR is greater than 1, the LUT display image height
        /// will be larger than the height of the graph
        /// </summary>
        private const double LUT_HEIGHT_SCALE_FACTOR = 1.0;

        /// <summary>
        /// Extra space between the image texture and the surrounding axes rectangle and ticks
        /// </summary>
        private const double TOP_PADDING = 10.0;

        /// <summary>
        /// Extra space on the right between the image texture and the LUT or the rest of the internal controls
        /// </summary>
        private const double EXTRA_RIGHT_PADDING = 5.0;

        /// <summary>
        /// Format used for the axis number labels
        /// </summary>
        private const string SCALE_NUMBER_FORMAT = "{0:#,0.##}";

        private Rectangle _Axes; //Displays the rectangle around the graph
        private Line[] _XTickMinor; //Array of all minor tick marks on the x axis
        private Line[] _XTickMajor; //Array of all major tick marks on the x axis
        private Line[] _YTickMinor; //Array of all minor tick marks on the y axis
        private Line[] _YTickMajor; //Array of all major tick marks on the y axis
        private TextBlock[] _XLabels; //Array of all tick labels on the x axis
        private TextBlock[] _YLabels; //Array of all tick labels on the y axis
        private TextBlock _XTitle; //Title of the x-axis
        private TextBlock _YTitle; //Title of the y-axis

        //The following regions store sizes of individual controls contained within WavefrontMap as well as the total size
        private Size _SizeImage; //Size of the display image (needed for graphing)
        private Size _SizeLut; //Size of the LUT
        private Size _SizeAxes; //Size of the axes rectangle
        private Size[] _SizeXTickMinor; //Sizes of minor tick marks
        private Size[] _SizeXTickMajor; //Sizes of major tick marks
        private Size[] _SizeYTickMinor; //Sizes of minor tick marks
        private Size[] _SizeYTickMajor; //Sizes of major tick marks
        private Size[] _SizeXLabels; //Sizes of x-axis tick labels
        private Size[] _SizeYLabels; //Sizes of y-axis tick labels
        private Size _SizeXTitle; //Size of x-axis title
        private Size _SizeYTitle; //Size of y-axis title
        private Size _SizeTotal; //Total size of WavefrontMap; reported via MeasureOverride
        private Thickness _GraphPadding; //Set in MeasureOverride; Thickness statement of the amount to pad the graph image from the edges of the whole WavefrontMap control

        private Matrix WtoD; //Transform from data (world) coordinates to device coordinates
        private double[] X_MAJOR_TICKS; //Data locations of the major ticks on the x axis
        private double[] X_MINOR_TICKS; //Data locations of the minor ticks on the x axis
        private double[] Y_MAJOR_TICKS; //Data locations of the major ticks on the y axis
        private double[] Y_MINOR_TICKS; //Data locations of the minor ticks on the y axis

        #region NumberFormat Dependency Property
        public static readonly DependencyProperty NumberFormatProperty = DependencyProperty.Register(
            "NumberFormat", typeof(string), typeof(WavefrontMap), new FrameworkPropertyMetadata { PropertyChangedCallback = NumberFormatPropertyChanged });
        public string NumberFormat
        {
            get { return (string)GetValue(NumberFormatProperty); }
            set { SetValue(NumberFormatProperty, value); }
        }
        private static void NumberFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            WavefrontMap me = (WavefrontMap)d;
            me.NumberFormatChanged();
        }
        private void NumberFormatChanged()
        {
            _LutControl.NumberFormat = NumberFormat;
            DataChanged(); //Redraw everything
        }
        #endregion

        #region WavefrontScale Dependency Property
        public static readonly DependencyProperty WavefrontScaleProperty = DependencyProperty.Register(
            "WavefrontScale", typeof(double), typeof(WavefrontMap), new FrameworkPropertyMetadata {PropertyChangedCallback = WavefrontScalePropertyChanged});
        public double WavefrontScale
        {
            get { return (double)GetValue(WavefrontScaleProperty); }
            set { SetValue(WavefrontScaleProperty, value); }
        }
        private static void WavefrontScalePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            WavefrontMap me = (WavefrontMap)d;
            me.WavefrontScaleChanged();
        }
        private void WavefrontScaleChanged()
        {
            _LutControl.WavefrontScale = WavefrontScale;
            DataChanged(); //Redraw everything
        }
        #endregion

        #region AutoSizeScaleFactor Dependency Property

        /// <summary>
        /// This factor must be greater than or equal to 1.0
        /// when in AutoSize mode, WavefrontMap automatically sizes to the data provided
        /// to it. Howver, sometimes you may not want the objects within WavefrontMap to be so small.
        /// Increasing this factor allows you to increase the pixel resolution of the image texture imposed
        /// on each datum within the data texture. Think of it as a magnifying glass
        /// </summary>
        public static readonly DependencyProperty AutoSizeScaleFactorProperty = DependencyProperty.Register(
            "AutoSizeScaleFactor", typeof (double), typeof (WavefrontMap), new FrameworkPropertyMetadata(){DefaultValue = 5.0, AffectsMeasure = true});
        public double AutoSizeScaleFactor
        {
            get { return (double) GetValue(AutoSizeScaleFactorProperty); }
            set { SetValue(AutoSizeScaleFactorProperty, value); }
        }

        #endregion

        #region MajorTickCountXAxis Dependency Property

        public static readonly DependencyProperty MajorTickCountXAxisProperty = DependencyProperty.Register(
            "MajorTickCountXAxis", typeof (int), typeof (WavefrontMap), new FrameworkPropertyMetadata(){DefaultValue = 11, PropertyChangedCallback = OnMajorTickCountXAxisPropertyChanged});
        /// <summary>
        /// Number of major tick marks found on the x-axis including the two at the left and right edges
        /// WavefrontMaps will need some profiling to determine the number of ticks suited for the task at hand.
        /// The tick labelling will scale to max(labelwidthpx,spacingintick)*(#ticklabels+1)<graphwidth. Since #labels=#ticks,
        /// at the minimum you can fit ticklabelwidth*(#ticks+1)<graphwidth. So either adjust this value down
        /// or widen the control containing the WavefrontMap
        /// </summary>
        public int MajorTickCountXAxis
        {
            get { return (int)GetValue(MajorTickCountXAxisProperty); }
            set { SetValue(MajorTickCountXAxisProperty, value); }
        }
        protected static void OnMajorTickCountXAxisPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            WavefrontMap wobj = (WavefrontMap) dependencyObject;
            wobj.FindTickLocations(); //Can adjust calculated locations without a new call to DataChanged
            wobj.SetupChildren(); //Delete all controls and reallocate
        }

        #endregion

        #region MajorTickCountYAxix Dependency Property

        public static readonly DependencyProperty MajorTickCountYAxisProperty = DependencyProperty.Register(
            "MajorTickCountYAxis", typeof (int), typeof (WavefrontMap), new FrameworkPropertyMetadata(){DefaultValue = 11, PropertyChangedCallback = OnMajorTickCountYAxisPropertyChanged});

        /// <summary>
        /// Number of major tick marks found on the y-axis including the two at the top and bottom edges
        /// WavefrontMaps will need some profiling to determine the number of ticks suited for the task at hand.
        /// The tick labelling will scale to max(labelheightpx,spacingintick)*(#ticklabels+1)<graphheight.
        /// Thus at the minimum you can fit ticklabelheight*(#ticks+1)<graphheight.
        /// So either adjust this value down or heighten the control containing the WavefrontMap
        /// </summary>
        public int MajorTickCountYAxis
        {
            get { return (int) GetValue(MajorTickCountYAxisProperty); }
            set { SetValue(MajorTickCountYAxisProperty, value); }
        }
        protected static void OnMajorTickCountYAxisPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            WavefrontMap wobj = (WavefrontMap) dependencyObject;
            wobj.FindTickLocations(); //Can adjust calculated locations without a new call to DataChanged
            wobj.SetupChildren(); //Delete all controls and reallocate
        }

        #endregion

        /// <summary>
        /// Total control constructor
        /// </summary>
        public WavefrontMap()
        {
            //Set the background color to black
            Background = BACKGROUND_COLOR;

            //Find the tick locations on the x and y axis
            FindTickLocations();
            //Setup the controls
            SetupChildren();
        }

        /// <summary>
        /// Calculates the data locations of the major and minor tick marks on the x and y axes.
        /// With no data, all tick arrays are empty
        /// </summary>
        private void FindTickLocations()
        {
            if (Data == null)
            {
                X_MAJOR_TICKS = new double[]{};
                X_MINOR_TICKS = new double[]{};
                Y_MAJOR_TICKS = new double[]{};
                Y_MINOR_TICKS = new double[]{};

                return;
            }

            int MINOR_TICKS_X = MajorTickCountXAxis - 1;
            int MINOR_TICKS_Y = MajorTickCountYAxis - 1;
            double spacingBetweenTicksX = Data.RangeX / (MajorTickCountXAxis - 1);
            double spacingBetweenTicksY = Data.RangeY / (MajorTickCountYAxis - 1);

            //Calculate major tick positions
            X_MAJOR_TICKS = new double[MajorTickCountXAxis];
            for (int i = 0; i < MajorTickCountXAxis; ++i)
            {
                X_MAJOR_TICKS[i] = Data.MinX + i * (spacingBetweenTicksX);
            }
            Y_MAJOR_TICKS = new double[MajorTickCountYAxis];
            for (int i = 0; i < MajorTickCountYAxis; ++i)
            {
                Y_MAJOR_TICKS[i] = Data.MinY + i * (spacingBetweenTicksY);
            }

            //Calculate minor tick positions (between the major ticks)
            X_MINOR_TICKS = new double[MINOR_TICKS_X];
            for (int i = 0; i < MINOR_TICKS_X; ++i)
            {
                X_MINOR_TICKS[i] = Data.MinX + i * (spacingBetweenTicksX) + (spacingBetweenTicksX / 2.0);
            }
            Y_MINOR_TICKS = new double[MINOR_TICKS_Y];
            for (int i = 0; i < MINOR_TICKS_Y; ++i)
            {
                Y_MINOR_TICKS[i] = Data.MinY + i * (spacingBetweenTicksY) + (spacingBetweenTicksY / 2.0);
            }
        }

        /// <summary>
        /// Custom code to build all control elements internal to WavefrontMap (ticks, labels, numbers, image texture, etc)
        /// This WILL wreak havoc with Visual Trees which have already been formed. Don't call this unless you understand 
        /// the consequences. It is used in other functions to set the colors of all controls for instance. If you call
        /// it somewhere else you can get runtime errors
        /// </summary>
        private void SetupChildren()
        {
            Children.Clear();

            //Add the image texture
            Children.Add(_ImageControl);

            //Add the LUT
            _LutControl.InterpolationMode = LutControl.InterpolationModeOptions.Step;
            _LutControl.Foreground = FOREGROUND_COLOR;
            Children.Add(_LutControl);
            
            //Initialize Lines for axes
            _Axes = new Rectangle();
            _Axes.StrokeThickness = 1.0;
            _Axes.Stroke = FOREGROUND_COLOR;
            Children.Add(_Axes);

            //Initialize Lines for X-Axis Major Ticks
            _XTickMajor = new Line[X_MAJOR_TICKS.Length];
            _XLabels = new TextBlock[X_MAJOR_TICKS.Length];
            for (int i = 0; i < X_MAJOR_TICKS.Length; ++i)
            {
                _XTickMajor[i] = new Line();
                _XTickMajor[i].StrokeThickness = 1.0;
                _XTickMajor[i].Stroke = FOREGROUND_COLOR;
                _XLabels[i] = new TextBlock();
                _XLabels[i].Text = string.Format(SCALE_NUMBER_FORMAT, X_MAJOR_TICKS[i]);
                _XLabels[i].Foreground = FOREGROUND_COLOR;

                Children.Add(_XTickMajor[i]);
                Children.Add(_XLabels[i]);
            }

            //Initialize Lines for X-Axis Minor Ticks
            _XTickMinor = new Line[X_MINOR_TICKS.Length];
            for (int i = 0; i < X_MINOR_TICKS.Length; ++i)
            {
                _XTickMinor[i] = new Line();
                _XTickMinor[i].StrokeThickness = 1.0;
                _XTickMinor[i].Stroke = FOREGROUND_COLOR;
                Children.Add(_XTickMinor[i]);
            }

            //Initialize Lines for Y-Axis Major Ticks
            _YTickMajor = new Line[Y_MAJOR_TICKS.Length];
            _YLabels = new TextBlock[Y_MAJOR_TICKS.Length];
            for (int i = 0; i < Y_MAJOR_TICKS.Length; ++i)
            {
                _YTickMajor[i] = new Line();
                _YTickMajor[i].StrokeThickness = 1.0;
                _YTickMajor[i].Stroke = FOREGROUND_COLOR;
                _YLabels[i] = new TextBlock();
                _YLabels[i].Text = string.Format(SCALE_NUMBER_FORMAT, Y_MAJOR_TICKS[i]);
                _YLabels[i].Foreground = FOREGROUND_COLOR;

                Children.Add(_YTickMajor[i]);
                Children.Add(_YLabels[i]);
            }

            //Initialize lInes for Y-Axis Minor Ticks
            _YTickMinor = new Line[Y_MINOR_TICKS.Length]; 
            for (int i = 0; i < Y_MINOR_TICKS.Length; ++i)
            {
                _YTickMinor[i] = new Line();
                _YTickMinor[i].StrokeThickness = 1.0;
                _YTickMinor[i].Stroke = FOREGROUND_COLOR;
                Children.Add(_YTickMinor[i]);
            }

            //Initialize Text for x-axis label
            _XTitle = new TextBlock();
            _XTitle.Foreground = FOREGROUND_COLOR;
            _XTitle.Text = AxisLabelX; //Add the AxisLabel to the TextBlock from the setter value
            Children.Add(_XTitle);

            //Initialize Text for y-axis label
            _YTitle = new TextBlock();
            _YTitle.Foreground = FOREGROUND_COLOR;
            _YTitle.Text = AxisLabelY; //Add the AxisLabel to the TextBlock from the setter value
            _YTitle.LayoutTransform = new RotateTransform(-90);
            Children.Add(_YTitle);

            //Add the RenderingTextblock (within the RenderingViewbox)
            Children.Add(_RenderingViewBox);
        }

        /// <summary>
        /// This function will be fired when the underlying Data changes in the Dependency Property
        /// _Data field.
        /// DataChanged will redraw the entire control. It is more efficient to make changes in DataChanged
        /// than individual properties if multiple data sets are being passed
        /// </summary>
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

        /// <summary>
        /// MeasureOverride is a WPF method which is part of the layout process. The container providing availableSize calls all contained children Measure methods
        /// with a set of available constraints to determine the minimum area required by the children controls. On call to Measure, each child control returns
        /// their DesiredSize. After all children have returned DesiredSize, they are all arranged by the container calling ArrangeOverride
        /// 
        /// In this control we will replace each internal controles DesiredSize with our own DesiredSizes to force fit the graph. All controls will
        /// be scaled versions of their internal selves. We will place them so that no overlap occurs. We will return the total size and hope the
        /// container adequately sizes to our own needs
        /// </summary>
        /// <param name="availableSize"></param>
        /// <returns></returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            //Call measure on title textboxes first
            _XTitle.Measure(availableSize);
            _SizeXTitle = _XTitle.DesiredSize;
            _YTitle.Measure(availableSize);
            _SizeYTitle = _YTitle.DesiredSize;

            //Call measure on axes or their textboxs to capture the amount of space needed (minimum constraints allowed by WavefrontMap outside this area are sizes of X/YTitle, X/YTicks(bigger), Lut
            double maximumHeightOfXLabel = 0;
            double maximumWidthOfYLabel = 0;

            _SizeXLabels = new Size[_XLabels.Length];
            for (int i = 0; i < _XLabels.Length; ++i)
            {
                _XLabels[i].Measure(availableSize);
                _SizeXLabels[i] = _XLabels[i].DesiredSize;
                if (_SizeXLabels[i].Height > maximumHeightOfXLabel)
                {
                    maximumHeightOfXLabel = _SizeXLabels[i].Height;
                }
            }

            _SizeYLabels = new Size[_YLabels.Length];
            for (int i = 0; i < _YLabels.Length; ++i)
            {
                _YLabels[i].Measure(availableSize);
                _SizeYLabels[i] = _YLabels[i].DesiredSize;
                if (_SizeYLabels[i].Width > maximumWidthOfYLabel)
                {
                    maximumWidthOfYLabel = _SizeYLabels[i].Width;
                }
            }

            _LutControl.Measure(availableSize);
            _SizeLut = _LutControl.DesiredSize;

            _GraphPadding = new Thickness(0);
            _GraphPadding.Left = HORIZONTAL_NUMBER_TICK_PAD + MAJOR_TICK_LENGTH + maximumWidthOfYLabel + TITLE_SCALE_PAD + _SizeYTitle.Width + TITLE_SCALE_PAD + GRAPH_EDGE_PAD;
            _GraphPadding.Bottom = MAJOR_TICK_LENGTH + maximumHeightOfXLabel + TITLE_SCALE_PAD + _SizeXTitle.Height + TITLE_SCALE_PAD + GRAPH_EDGE_PAD;
            _GraphPadding.Right = GRAPH_EDGE_PAD + _SizeLut.Width + PAD_MARGIN_BETWEEN_GRAPH_AND_LUT + EXTRA_RIGHT_PADDING;
            _GraphPadding.Top = GRAPH_EDGE_PAD + TOP_PADDING;

            double widthAvailableForGraph = availableSize.Width - _GraphPadding.Left - _GraphPadding.Right;
            double heightAvailableForGraph = availableSize.Height - _GraphPadding.Top - _GraphPadding.Bottom;

            //Find the size of the image. If the available size is finite, we will use the full
            //size allowed by the containing control (minus the paddings). If it is infinite, then we will size the image to our
            //suggested data size
            if (widthAvailableForGraph <= 0 || heightAvailableForGraph <= 0 || Data == null)
            {
                _SizeImage = new Size(0.0, 0.0);
            }
            else if (double.IsInfinity(widthAvailableForGraph) || double.IsInfinity(heightAvailableForGraph))
            {
                _SizeImage = new Size(Data.RangeX * AutoSizeScaleFactor, Data.RangeY * AutoSizeScaleFactor);
            }
            else
            {
                double texture_ratio = Data.RangeX / Data.RangeY;
                double control_ratio = widthAvailableForGraph / heightAvailableForGraph;
                if (texture_ratio > control_ratio) //Then the width of the texture will fill up all of the width of the control and only part of the height
                {
                    double w = widthAvailableForGraph;
                    double h = w / texture_ratio;
                    _SizeImage = new Size(w, h);
                }
                else //The height of the texture will fill up all of the height of the control and only part of the width
                {
                    double h = heightAvailableForGraph;
                    double w = h * texture_ratio;
                    _SizeImage = new Size(w, h);
                }
            }
            _ImageControl.Measure(_SizeImage);

            //Calculate graph transform
            WtoD = Matrix.Identity;
            if (Data != null)
            {
                WtoD.Translate(-Data.MinX, -Data.MinY);
                WtoD.Scale(_SizeImage.Width / Data.RangeX, -_SizeImage.Height / Data.RangeY); //Note the sign flip for on the Y axis!
                WtoD.Translate(_GraphPadding.Left, _GraphPadding.Top + _SizeImage.Height);
            }

            //Now that you know image size, you can call measure on the Axes
            _Axes.Width = _SizeImage.Width + TOP_PADDING;
            _Axes.Height = _SizeImage.Height + TOP_PADDING;
            _Axes.Measure(availableSize);
            _SizeAxes = _Axes.DesiredSize;

            //Call Measure on tick marks
            _SizeXTickMajor = new Size[_XTickMajor.Length];
            for (int i = 0; i < _XTickMajor.Length; ++i)
            {
                //Find the effective X/Y locations of the points
                Point physical_location = new Point(X_MAJOR_TICKS[i], Data.MinY);
                Point logical_location = WtoD.Transform(physical_location);

                //Place tick below the reference point
                _XTickMajor[i].X1 = logical_location.X; //1/96th inches assumption
                _XTickMajor[i].Y1 = logical_location.Y + TOP_PADDING / 2.0;
                _XTickMajor[i].X2 = logical_location.X;
                _XTickMajor[i].Y2 = logical_location.Y + MAJOR_TICK_LENGTH + TOP_PADDING / 2.0; //Drawn below image as it is assumed that the lower left of the graph is the reference point

                //Measure the tick and cache its results
                _XTickMajor[i].Measure(availableSize);
                _SizeXTickMajor[i] = _XTickMajor[i].DesiredSize;
            }
            _SizeXTickMinor = new Size[_XTickMinor.Length];
            for (int i = 0; i < _XTickMinor.Length; ++i)
            {
                //Find the effective X/Y locations of the points
                Point physical_location = new Point(X_MINOR_TICKS[i], Data.MinY);
                Point logical_location = WtoD.Transform(physical_location);

                //Place tick below the reference point
                _XTickMinor[i].X1 = logical_location.X; //1/96th inches assumption
                _XTickMinor[i].Y1 = logical_location.Y + TOP_PADDING / 2.0;
                _XTickMinor[i].X2 = logical_location.X;
                _XTickMinor[i].Y2 = logical_location.Y + MINOR_TICK_LENGTH + TOP_PADDING / 2.0; //Drawn below image as it is assumed that the lower left of the graph is the reference point

                //Measure the tick and cache its results
                _XTickMinor[i].Measure(availableSize);
                _SizeXTickMinor[i] = _XTickMinor[i].DesiredSize;
            }
            _SizeYTickMajor = new Size[_YTickMajor.Length];
            for (int i = 0; i < _YTickMajor.Length; ++i)
            {
                //Find the effective X/Y locations of the points
                Point physical_location = new Point(Data.MinX, Y_MAJOR_TICKS[i]);
                Point logical_location = WtoD.Transform(physical_location);

                //Place tick to the left of the reference point
                _YTickMajor[i].X1 = logical_location.X - TOP_PADDING / 2.0; //1/96th inches assumption
                _YTickMajor[i].Y1 = logical_location.Y;
                _YTickMajor[i].X2 = logical_location.X - MAJOR_TICK_LENGTH - TOP_PADDING / 2.0;
                _YTickMajor[i].Y2 = logical_location.Y; //Drawn to the left of the graph image

                //Measure the tick and cahce its results
                _YTickMajor[i].Measure(availableSize);
                _SizeYTickMajor[i] = _YTickMajor[i].DesiredSize;
            }
            _SizeYTickMinor = new Size[_YTickMinor.Length];
            for (int i = 0; i < _YTickMinor.Length; ++i)
            {
                //Find the effective X/Y locations of the points
                Point physical_location = new Point(Data.MinX, Y_MINOR_TICKS[i]);
                Point logical_location = WtoD.Transform(physical_location);

                //Place tick to the left of the reference point
                _YTickMinor[i].X1 = logical_location.X - TOP_PADDING / 2.0; //1/96th inches assumption
                _YTickMinor[i].Y1 = logical_location.Y;
                _YTickMinor[i].X2 = logical_location.X - MINOR_TICK_LENGTH - TOP_PADDING / 2.0;
                _YTickMinor[i].Y2 = logical_location.Y; //Drawn to the left of the graph image

                //Measure the tick and cahce its results
                _YTickMinor[i].Measure(availableSize);
                _SizeYTickMinor[i] = _YTickMinor[i].DesiredSize;
            }

            //Call Measure on the LUT now that you know the height of the image
            _SizeLut.Height = _SizeImage.Height * LUT_HEIGHT_SCALE_FACTOR;
            _LutControl.Measure(_SizeLut);

            //Calculate the total size requirements as seen by the container
            _SizeTotal.Width = _SizeImage.Width + _GraphPadding.Left + _GraphPadding.Right;
            _SizeTotal.Height = _SizeImage.Height + _GraphPadding.Bottom + _GraphPadding.Top;

            //Return our _SizeTotal to container
            return _SizeTotal; //Note we can never return Infinity since Infinity is not supported. If you do, WPF will just throw a fit
        }

        /// <summary>
        /// WPF method which arranges child controls (that is places them in their correct slots) as per the control size we decided on in MeasureOverride
        /// </summary>
        /// <param name="finalSize"></param>
        /// <returns></returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            //Let the rendering boxes begin at _GraphPadding.Left, _GraphPadding.Top since its the same size of
            //the image. The rendering text block will never be visible
            Point imageLocation = new Point(_GraphPadding.Left, _GraphPadding.Top);
            Rect imageLocRect = new Rect(imageLocation, _SizeImage);
            _ImageControl.Arrange(imageLocRect);
            _RenderingTextBlock.Arrange(imageLocRect);

            //LUT is placed at the right, vertically centered on the image
            Point lutLocation = new Point(_GraphPadding.Left + _SizeImage.Width + _GraphPadding.Right - _SizeLut.Width - GRAPH_EDGE_PAD, _GraphPadding.Top + _SizeImage.Height / 2.0 - _SizeLut.Height / 2.0);
            Rect lutLocRect = new Rect(lutLocation, _SizeLut);
            _LutControl.Arrange(lutLocRect);

            //Start X-axis title textbox at the center bottom
            Point xTitleLocation = new Point(_GraphPadding.Left + _SizeImage.Width / 2.0 - _SizeXTitle.Width / 2.0, _GraphPadding.Top + _SizeImage.Height + _GraphPadding.Bottom - _SizeXTitle.Height);
            Rect xTitleLocRect = new Rect(xTitleLocation, _SizeXTitle);
            _XTitle.Arrange(xTitleLocRect);

            //The Y-axis title is placed at the left edge, vertically centered on the image
            Point yTitleLocation = new Point(0, _GraphPadding.Top + _SizeImage.Height / 2.0 - _SizeYTitle.Height / 2.0);
            Rect yTitleLocRect = new Rect(yTitleLocation, _SizeYTitle);
            _YTitle.Arrange(yTitleLocRect);

            //Arrange the Axes behind the image
            if (Data != null)
            {
                Point graphOriginMinMin = new Point(Data.MinX, Data.MaxY);
                Point logicalPoint = WtoD.Transform(graphOriginMinMin);
                Point axesLocation = new Point(logicalPoint.X - GRAPH_EDGE_PAD, logicalPoint.Y - GRAPH_EDGE_PAD);
                Rect axesLocRect = new Rect(axesLocation, _SizeAxes);
                _Axes.Arrange(axesLocRect);
            }

            //Arrange the labels on the image
            //X-Axis Labels are arranged below the image
            for (int i = 0; i < _XLabels.Length; ++i)
            {
                //Find the effective X/Y locations of the points
                Point physical_location = new Point(X_MAJOR_TICKS[i], Data.MinY);
                Point logical_location = WtoD.Transform(physical_location);

                //Center label box in tick
                Point Location = new Point(logical_location.X - _SizeXLabels[i].Width / 2.0, logical_location.Y + MAJOR_TICK_LENGTH + TOP_PADDING / 2.0);
                Rect Bounds = new Rect(Location, _SizeXLabels[i]);
                _XLabels[i].Arrange(Bounds);
            }
            //Y-Axis labels are arranged to the left of the image
            for (int i = 0; i < _YLabels.Length; ++i)
            {
                //Find the effective X/Y locations of the points
                Point physical_location = new Point(Data.MinX, Y_MAJOR_TICKS[i]);
                Point logical_location = WtoD.Transform(physical_location);

                //Offset to the left by a tick length + half the height of the label and + the tick and a little horizontal padding
                Point Location = new Point(logical_location.X - _SizeYLabels[i].Width - HORIZONTAL_NUMBER_TICK_PAD - MAJOR_TICK_LENGTH - TOP_PADDING/2.0, logical_location.Y - _SizeYLabels[i].Height / 2.0);
                Rect Bounds = new Rect(Location, _SizeYLabels[i]);
                _YLabels[i].Arrange(Bounds);
            }

            //The tick lines carry their own coordinates, so they are arranged at the origin
            for (int i = 0; i < _XTickMajor.Length; ++i)
            {
                Point Location = new Point(0, 0);
                Rect Bounds = new Rect(Location, _SizeXTickMajor[i]);
                _XTickMajor[i].Arrange(Bounds);
            }
            for (int i = 0; i < _XTickMinor.Length; ++i)
            {
                Point Location = new Point(0, 0);
                Rect Bounds = new Rect(Location, _SizeXTickMinor[i]);
                _XTickMinor[i].Arrange(Bounds);
            }
            for (int i = 0; i < _YTickMajor.Length; ++i)
            {
                Point Location = new Point(0, 0);
                Rect Bounds = new Rect(Location, _SizeYTickMajor[i]);
                _YTickMajor[i].Arrange(Bounds);
            }
            for (int i = 0; i < _YTickMinor.Length; ++i)
            {
                Point Location = new Point(0, 0);
                Rect Bounds = new Rect(Location, _SizeYTickMinor[i]);
                _YTickMinor[i].Arrange(Bounds);
            }

            //Return the size of the space we took
            return _SizeTotal;
        }
    }
}
