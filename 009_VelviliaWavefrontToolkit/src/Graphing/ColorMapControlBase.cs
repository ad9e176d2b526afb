/*
 * Draws a two-dimensional grid of GraphData samples as a colour image, looking up each normalized
 * sample in a LUT and painting NaN samples in UndefinedColor. The base panel owns the image
 * element and a LutControl2 colour bar, and rebuilds the bitmap whenever Data, Lut or
 * UndefinedColor changes. ClearwaveColorMap adds an axes frame, major and minor ticks, numeric
 * labels and axis titles. When Data or a tick count changes, it first recomputes tick positions in
 * data units and then rebuilds the child elements to match. Its measure pass fits the image to the
 * data's aspect ratio and builds a data-to-panel matrix, which both measure and arrange use to
 * place ticks and labels.
 */
#region Using

using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Imaging;

#endregion

namespace Velvilia.WavefrontToolkit.Graphing
{
	/// <summary>
	/// Creates the image and colour-bar elements once, as fields; derived panels choose which of
	/// them become children and where they go.
	/// </summary>
	public class ColorMapControlBase : Panel
	{
		/// <summary>
		/// A change calls the virtual DataChanged, so a derived class can recompute its layout
		/// before the base redraws.
		/// </summary>
		public static readonly DependencyProperty DataProperty = DependencyProperty.Register("Data", typeof(GraphData), typeof(ColorMapControlBase), new FrameworkPropertyMetadata { PropertyChangedCallback = OnDataPropertyChanged });
		protected static void OnDataPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
		{
			var o = (ColorMapControlBase)dependencyObject;
			o.DataChanged();
		}
		protected virtual void DataChanged()
		{
			// A null grid or a single sample gives the colour bar a 0 to 0 range and shows the
			// rendering placeholder. Otherwise the bar spans the data's MinValue to MaxValue and
			// the placeholder is collapsed.
			if (Data == null || Data.TotalSamples == 1)
			{
				_LutControl.Max = 0;
				_LutControl.Min = 0;
				_RenderingViewBox.Visibility = Visibility.Visible;
			}
			else
			{
				_LutControl.Max = Data.MaxValue;
				_LutControl.Min = Data.MinValue;
				_RenderingViewBox.Visibility = Visibility.Collapsed;
			}
			// PrepareImage handles a null Data itself by clearing the image source.
			PrepareImage();
		}
		public GraphData Data
		{
			get { return (GraphData)GetValue(DataProperty); }
			set { SetValue(DataProperty, value); }
		}

		protected Image _ImageControl;
		protected TextBlock _RenderingTextBlock;
		protected Viewbox _RenderingViewBox;
		protected LutControl2 _LutControl;
		/// <summary>
		/// The elements are created before ScaleMode is applied and UndefinedColor is set, because
		/// both steps reach _ImageControl and the UndefinedColor callback runs PrepareImage.
		/// </summary>
		public ColorMapControlBase()
		{
			_ImageControl = new Image();
			_ImageControl.Stretch = Stretch.Fill;
			_ImageControl.StretchDirection = StretchDirection.Both;
			_RenderingTextBlock = new TextBlock();
			_RenderingTextBlock.Text = "(RENDERING)";
			_RenderingTextBlock.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
			_RenderingTextBlock.VerticalAlignment = System.Windows.VerticalAlignment.Center;
			_RenderingViewBox = new Viewbox();
			_RenderingViewBox.Stretch = Stretch.Fill;
			_RenderingViewBox.StretchDirection = StretchDirection.Both;
			_RenderingViewBox.Child = _RenderingTextBlock;
			_LutControl = new LutControl2();

			UseLayoutRounding = true;
			SnapsToDevicePixels = false;
			// A registered default does not raise the ScaleMode callback, so the default
			// NearestNeighbor mode is applied to the image here by hand.
			RenderOptions.SetBitmapScalingMode(_ImageControl, ScaleMode);
			// Setting this runs PrepareImage, which with no Data yet only clears the image source.
			UndefinedColor = Colors.Black;
		}

		#region Lut
		public static readonly DependencyProperty LutProperty = DependencyProperty.Register("Lut", typeof(LUT), typeof(ColorMapControlBase), new FrameworkPropertyMetadata { PropertyChangedCallback = OnLutPropertyChanged });
		private static void OnLutPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
		{
			var o = (ColorMapControlBase)dependencyObject;
			o.LutChanged();
		}
		/// <summary>
		/// A new LUT is passed to the colour bar and recolours the whole image.
		/// </summary>
		protected virtual void LutChanged()
		{
			_LutControl.Lut = Lut;

			PrepareImage();
		}
		public LUT Lut
		{
			get { return (LUT)GetValue(LutProperty); }
			set { SetValue(LutProperty, value); }
		}
		#endregion

		#region ScaleMode
		public static readonly DependencyProperty ScaleModeProperty = DependencyProperty.Register("ScaleMode", typeof(BitmapScalingMode), typeof(ColorMapControlBase), new FrameworkPropertyMetadata { PropertyChangedCallback = OnScaleModePropertyChanged, DefaultValue = BitmapScalingMode.NearestNeighbor });
		public BitmapScalingMode ScaleMode
		{
			get { return (BitmapScalingMode)GetValue(ScaleModeProperty); }
			set { SetValue(ScaleModeProperty, value); }
		}
		/// <summary>
		/// Only the image element's bitmap scaling mode changes; the pixels are not rebuilt.
		/// </summary>
		private static void OnScaleModePropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
		{
			var o = (ColorMapControlBase)dependencyObject;
			RenderOptions.SetBitmapScalingMode(o._ImageControl, o.ScaleMode);
		}
		#endregion

		#region Title
		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(ColorMapControlBase), new FrameworkPropertyMetadata { PropertyChangedCallback = OnTitlePropertyChanged });
		private static void OnTitlePropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
		{
			var o = (ColorMapControlBase)dependencyObject;
			o.TitleChanged();
		}
		/// <summary>
		/// Empty hook: ClearwaveColorMap does not override it, and neither class draws Title.
		/// </summary>
		protected virtual void TitleChanged()
		{
		}
		public string Title
		{
			get { return (string)GetValue(TitleProperty); }
			set { SetValue(TitleProperty, value); }
		}
		#endregion
		#region AxisLabelX
		public static readonly DependencyProperty AxisLabelXProperty = DependencyProperty.Register("AxisLabelX", typeof(string), typeof(ColorMapControlBase), new FrameworkPropertyMetadata { PropertyChangedCallback = OnAxisLabelXPropertyChanged });
		private static void OnAxisLabelXPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
		{
			var o = (ColorMapControlBase)dependencyObject;
			o.AxisLabelXChanged();
		}
		protected virtual void AxisLabelXChanged()
		{
		}
		public string AxisLabelX
		{
			get { return (string)GetValue(AxisLabelXProperty); }
			set { SetValue(AxisLabelXProperty, value); }
		}
		#endregion
		#region AxisLabelY
		public static readonly DependencyProperty AxisLabelYProperty = DependencyProperty.Register("AxisLabelY", typeof(string), typeof(ColorMapControlBase), new FrameworkPropertyMetadata { PropertyChangedCallback = OnAxisLabelYPropertyChanged });
		private static void OnAxisLabelYPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
		{
			var o = (ColorMapControlBase)dependencyObject;
			o.AxisLabelYChanged();
		}
		protected virtual void AxisLabelYChanged()
		{
		}
		public string AxisLabelY
		{
			get { return (string)GetValue(AxisLabelYProperty); }
			set { SetValue(AxisLabelYProperty, value); }
		}
		#endregion

		/// <summary>
		/// Colour for samples whose value or normalized value is NaN; any change redraws the image.
		/// </summary>
		public static readonly DependencyProperty UndefinedColorProperty = DependencyProperty.Register("UndefinedColor", typeof(Color), typeof(ColorMapControlBase), new FrameworkPropertyMetadata { PropertyChangedCallback = OnUndefinedColorPropertyChanged });
		private static void OnUndefinedColorPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
		{
			var o = (ColorMapControlBase)dependencyObject;
			o.PrepareImage();
		}
		public Color UndefinedColor
		{
			get { return (Color)GetValue(UndefinedColorProperty); }
			set { SetValue(UndefinedColorProperty, value); }
		}

		/// <summary>
		/// Builds a Bgr24 bitmap with one pixel per sample, 3 bytes each, in rows of SamplesX * 3
		/// bytes, then replaces the image source. Nothing is drawn unless both Data and Lut are
		/// set.
		/// </summary>
		private void PrepareImage()
		{
			if (Data == null || Lut == null)
			{
				_ImageControl.Source = null;
				return;
			}
			byte[] pixels = new byte[Data.TotalSamples * 3];
			var pitch = Data.SamplesX * 3;
			for (int y = 0; y < Data.SamplesY; y++)
			{
				for (int x = 0; x < Data.SamplesX; x++)
				{
					var v = Data[x, y];
					Color c = UndefinedColor;
					// A NaN sample is painted in UndefinedColor. A finite sample is normalized
					// first, and a NaN normalized value is painted the same way.
					if (double.IsNaN(v))
					{
						c = UndefinedColor;
					}
					else
					{
						var n = Data.NormalizedValue(x, y);
						if (!double.IsNaN(n))
						{
							c = Lut.Get(n);
						}
						else
						{
							c = UndefinedColor;
						}
					}
					// Bgr24 stores blue, green and red in that order, hence offsets 2, 1 and 0 for
					// R, G and B. For SamplesX = 4, sample (1, 2) starts at byte 2 * 12 + 1 * 3 =
					// 27: blue at 27, green at 28, red at 29.
					pixels[y * pitch + x * 3 + 2] = c.R;
					pixels[y * pitch + x * 3 + 1] = c.G;
					pixels[y * pitch + x * 3 + 0] = c.B;
				}
			}
			// The stride matches the pitch used to fill the array, and data row y becomes bitmap
			// row y counted from the top.
			_ImageControl.Source = BitmapSource.Create(Data.SamplesX, Data.SamplesY, 96, 96, PixelFormats.Bgr24, null, pixels, 3 * Data.SamplesX);
		}
	}

	/// <summary>
	/// Adds an axes frame, major and minor ticks, numeric tick labels, axis titles and a step-mode
	/// colour bar on the right, all in green on a black background.
	/// </summary>
	public class ClearwaveColorMap : ColorMapControlBase
	{
		private readonly Brush FOREGROUND_COLOR = new SolidColorBrush(Color.FromRgb(50, 128, 50));
		private readonly Brush BACKGROUND_COLOR = Brushes.Black;

		public ClearwaveColorMap()
		{
			Background = BACKGROUND_COLOR;
			// Data is still null here, so the tick arrays come out empty and SetupChildren adds
			// only the image, colour bar, axes frame and titles. Creating the titles now also lets
			// the axis-label callbacks use them from the start.
			FindTickLocations();
			SetupChildren();
		}
		/// <summary>
		/// Layout constants in device-independent pixels: tick lengths, the gaps between ticks,
		/// labels and titles, the 5-pixel gap around the image, the colour-bar margin and the outer
		/// padding.
		/// </summary>
		const double MAJOR_TICK_LENGTH = 7.0;
		const double MINOR_TICK_LENGTH = 3.5;
		const double HORIZONTAL_NUMBER_TICK_PAD = 3.0;
		const double TITLE_SCALE_PAD = 0.0;
		const double GRAPH_EDGE_PAD = 5.0;
		const double PAD_MARGIN_BETWEEN_GRAPH_AND_LUT = 5.0;
		const double LUT_HEIGHT_SCALE_FACTOR = 1.0;
		const double TOP_PADDING = 10;
		const double RIGHT_PADDING = 5;
		/// <summary>
		/// Uses the current culture with group separators and at most two decimals, so under en-US
		/// 1234.567 becomes 1,234.57 and 0.5 stays 0.5.
		/// </summary>
		const string SCALE_NUMBER_FORMAT = "{0:#,0.##}";

		#region AutoSizeScaleFactor
		/// <summary>
		/// Pixels per data unit, used only when the panel is measured with unlimited space; with
		/// the default 5, a range of 10 by 6 gives a 50 by 30 image.
		/// </summary>
		public static readonly DependencyProperty AutoSizeScaleFactorProperty = DependencyProperty.Register("AutoSizeScaleFactor", typeof(double), typeof(ClearwaveColorMap), new FrameworkPropertyMetadata { DefaultValue = 5.0 });
		public double AutoSizeScaleFactor
		{
			get { return (double)GetValue(AutoSizeScaleFactorProperty); }
			set { SetValue(AutoSizeScaleFactorProperty, value); }
		}
		#endregion

		#region MajorTickCountXAxis

		/// <summary>
		/// Number of major ticks on the axis, both ends included; a change recomputes the tick
		/// positions and rebuilds the children.
		/// </summary>
		public static readonly DependencyProperty MajorTickCountXAxisProperty = DependencyProperty.Register("MajorTickCountXAxis", typeof(int), typeof(ClearwaveColorMap), new FrameworkPropertyMetadata { DefaultValue = 11, PropertyChangedCallback = OnMajorTickCountXAxisPropertyChanged });
		public int MajorTickCountXAxis
		{
			get { return (int)GetValue(MajorTickCountXAxisProperty); }
			set { SetValue(MajorTickCountXAxisProperty, value); }
		}
		protected static void OnMajorTickCountXAxisPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
		{
			var o = (ClearwaveColorMap)dependencyObject;
			o.FindTickLocations();
			o.SetupChildren();
		}
		#endregion
		#region MajorTickCountYAxis
		public static readonly DependencyProperty MajorTickCountYAxisProperty = DependencyProperty.Register("MajorTickCountYAxis", typeof(int), typeof(ClearwaveColorMap), new FrameworkPropertyMetadata { DefaultValue = 11, PropertyChangedCallback = OnMajorTickCountYAxisPropertyChanged });
		public int MajorTickCountYAxis
		{
			get { return (int)GetValue(MajorTickCountYAxisProperty); }
			set { SetValue(MajorTickCountYAxisProperty, value); }
		}
		protected static void OnMajorTickCountYAxisPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
		{
			var o = (ClearwaveColorMap)dependencyObject;
			o.FindTickLocations();
			o.SetupChildren();
		}

		#endregion

		/// <summary>
		/// Ticks and children are rebuilt before the base updates the colour-bar range and the
		/// bitmap, so the next measure pass finds line arrays that match the new ticks.
		/// </summary>
		protected override void DataChanged()
		{
			this.FindTickLocations();
			this.SetupChildren();
			base.DataChanged();
		}

		/// <summary>
		/// _XTitle exists from the constructor on, so the label can be copied straight in;
		/// SetupChildren also recreates both titles with the current labels.
		/// </summary>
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

		#region Calculate Tick locations
		/// <summary>
		/// Determines where the ticks will be placed along the X and Y axes.  Does not include placement along the LUT.
		/// </summary>
		double[] X_MAJOR_TICKS;
		double[] X_MINOR_TICKS;
		double[] Y_MAJOR_TICKS;
		double[] Y_MINOR_TICKS;
		/// <summary>
		/// Major ticks split each range into count - 1 equal intervals, and minor ticks sit at the
		/// middle of each interval. With 11 ticks, MinX = 0 and RangeX = 10, the spacing is 1:
		/// majors fall at 0, 1, ..., 10 and minors at 0.5, 1.5, ..., 9.5. Because the spacing
		/// divides by count - 1, counts are expected to be at least 2.
		/// </summary>
		void FindTickLocations()
		{
			// With no data every tick array is empty, and the tick loops in MeasureOverride and
			// ArrangeOverride rely on this because they read Data without checking it.
			if (Data == null)
			{
				X_MAJOR_TICKS = new double[0];
				X_MINOR_TICKS = new double[0];
				Y_MAJOR_TICKS = new double[0];
				Y_MINOR_TICKS = new double[0];
				return;
			}
			int Xintervals = MajorTickCountXAxis - 1;
			int Yintervals = MajorTickCountYAxis - 1;
			double spacingXmajor = Data.RangeX / (MajorTickCountXAxis - 1);
			double spacingYmajor = Data.RangeY / (MajorTickCountYAxis - 1);
			X_MAJOR_TICKS = new double[MajorTickCountXAxis];
			for (int i = 0; i < MajorTickCountXAxis; i++)
				X_MAJOR_TICKS[i] = Data.MinX + i * spacingXmajor;
			Y_MAJOR_TICKS = new double[MajorTickCountYAxis];
			for (int i = 0; i < MajorTickCountYAxis; i++)
				Y_MAJOR_TICKS[i] = Data.MinY + i * spacingYmajor;

			X_MINOR_TICKS = new double[Xintervals];
			for (int i = 0; i < Xintervals; i++)
				X_MINOR_TICKS[i] = Data.MinX + i * spacingXmajor + spacingXmajor / 2;
			Y_MINOR_TICKS = new double[Yintervals];
			for (int i = 0; i < Yintervals; i++)
				Y_MINOR_TICKS[i] = Data.MinY + i * spacingYmajor + spacingYmajor / 2;
		}
		#endregion

		/// <summary>
		/// Based on X_Ticks and Y_Ticks, this will initialize a bunch of stuff so that it's actually populated
		/// </summary>
		void SetupChildren()
		{
			// Each call starts from an empty child list, so no old lines or labels remain. The
			// image and colour bar objects are reused, while the frame, ticks, labels and titles
			// are created anew. This must run after FindTickLocations, because the line and label
			// arrays take their lengths from the tick arrays and the layout passes index both with
			// the same i.
			Children.Clear();
			Children.Add(_ImageControl);
			_LutControl.InterpolationMode = LutControl.InterpolationModeOptions.Step;
			_LutControl.Foreground = FOREGROUND_COLOR;
			Children.Add(_LutControl);

			_Axes = new Rectangle();
			_Axes.StrokeThickness = 1;
			_Axes.Stroke = FOREGROUND_COLOR;
			Children.Add(_Axes);
			_XTickMajor = new Line[X_MAJOR_TICKS.Length];
			_XLabels = new TextBlock[X_MAJOR_TICKS.Length];
			for (int i = 0; i < X_MAJOR_TICKS.Length; i++)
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
			for (int i = 0; i < X_MINOR_TICKS.Length; i++)
			{
				_XTickMinor[i] = new Line();
				_XTickMinor[i].StrokeThickness = 1;
				_XTickMinor[i].Stroke = FOREGROUND_COLOR;
				Children.Add(_XTickMinor[i]);
			}
			_YTickMajor = new Line[Y_MAJOR_TICKS.Length];
			_YLabels = new TextBlock[Y_MAJOR_TICKS.Length];
			for (int i = 0; i < Y_MAJOR_TICKS.Length; i++)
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
			for (int i = 0; i < Y_MINOR_TICKS.Length; i++)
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
			// A LayoutTransform, unlike a RenderTransform, makes the measured size already
			// rotated, so the title's Width is its text height, which the left padding uses.
			_YTitle.LayoutTransform = new RotateTransform(-90);
			Children.Add(_YTitle);
		}

		#region These are for drawing stuff
		Rectangle _Axes;
		Line[] _XTickMinor;
		Line[] _XTickMajor;
		Line[] _YTickMinor;
		Line[] _YTickMajor;
		TextBlock[] _XLabels;
		TextBlock[] _YLabels;
		TextBlock _XTitle;
		TextBlock _YTitle;
		#endregion

		#region These will hold the calculated sizes for everything
		/// <summary>
		/// These sizes are filled by MeasureOverride and read by ArrangeOverride, so a measure pass
		/// must run first.
		/// </summary>
		Size _SizeImage;
		Size _SizeLut;
		Size _SizeAxes;
		Size[] _SizeXTickMinor;
		Size[] _SizeXTickMajor;
		Size[] _SizeYTickMinor;
		Size[] _SizeYTickMajor;
		Size[] _SizeXLabels;
		Size[] _SizeYLabels;
		Size _SizeXTitle;
		Size _SizeYTitle;
		Size _SizeTotal;
		#endregion

		/// <summary>
		/// Space around the image for labels, ticks, titles and the colour bar; MeasureOverride
		/// sets it and ArrangeOverride reuses it.
		/// </summary>
		Thickness _GraphPadding;
		/// <summary>
		/// Measures the text and the colour bar to find the padding, fits the image into the space
		/// left over, then builds WtoD and sets each tick line's end points from it.
		/// </summary>
		protected override Size MeasureOverride(Size availableSize)
		{
			_XTitle.Measure(availableSize);
			_SizeXTitle = _XTitle.DesiredSize;
			_YTitle.Measure(availableSize);
			_SizeYTitle = _YTitle.DesiredSize;

			double maxXlabelheight = 0;
			double maxYlabelwidth = 0;
			_SizeXLabels = new Size[_XLabels.Length];
			for (int i = 0; i < _XLabels.Length; i++)
			{
				_XLabels[i].Measure(availableSize);
				_SizeXLabels[i] = _XLabels[i].DesiredSize;
				if (_SizeXLabels[i].Height > maxXlabelheight)
				{
					maxXlabelheight = _SizeXLabels[i].Height;
				}
			}
			_SizeYLabels = new Size[_YLabels.Length];
			for (int i = 0; i < _YLabels.Length; i++)
			{
				_YLabels[i].Measure(availableSize);
				_SizeYLabels[i] = _YLabels[i].DesiredSize;
				if (_SizeYLabels[i].Width > maxYlabelwidth)
				{
					maxYlabelwidth = _SizeYLabels[i].Width;
				}
			}

			_LutControl.Measure(availableSize);
			_SizeLut = _LutControl.DesiredSize;

			_GraphPadding = new Thickness(0);
			// Left holds the widest Y label, a major tick, the label gap, the rotated Y title's
			// width and the edge gap. Bottom holds the tallest X label, a major tick, the X
			// title's height and the edge gap. Right holds the edge gap, the colour bar's width,
			// the bar margin and the right padding. Top is fixed at 15.
			_GraphPadding.Left = maxYlabelwidth + MAJOR_TICK_LENGTH + HORIZONTAL_NUMBER_TICK_PAD + _SizeYTitle.Width + TITLE_SCALE_PAD + GRAPH_EDGE_PAD;
			_GraphPadding.Bottom = maxXlabelheight + MAJOR_TICK_LENGTH + _SizeXTitle.Height + TITLE_SCALE_PAD + GRAPH_EDGE_PAD;
			_GraphPadding.Right = GRAPH_EDGE_PAD + _SizeLut.Width + PAD_MARGIN_BETWEEN_GRAPH_AND_LUT + RIGHT_PADDING;
			_GraphPadding.Top = TOP_PADDING + GRAPH_EDGE_PAD;


			double XSizeAvailable = availableSize.Width - _GraphPadding.Left - _GraphPadding.Right;
			double YSizeAvailable = availableSize.Height - _GraphPadding.Top - _GraphPadding.Bottom;

			// A null Data is caught in this first branch, so the branches below can read
			// Data.RangeX and RangeY. Too little room also gives a zero-size image.
			if (XSizeAvailable <= 0 || YSizeAvailable <= 0 || Data == null)
			{
				_SizeImage = new Size(0, 0);
			}
			else if (double.IsInfinity(XSizeAvailable) || double.IsInfinity(YSizeAvailable))
			{
				// Unlimited space, as inside a ScrollViewer or StackPanel, sizes the image from
				// the data range instead.
				_SizeImage = new Size(Data.RangeX * AutoSizeScaleFactor, Data.RangeY * AutoSizeScaleFactor);
			}
			else
			{
				// Otherwise the image keeps the data's aspect ratio and fills the limiting side.
				// Ranges of 10 by 10 (ratio 1) in 400 by 200 space (ratio 2) are limited by
				// height, giving 200 by 200. Ranges of 20 by 5 (ratio 4) are limited by width,
				// giving 400 by 100.
				double imageRatio = Data.RangeX / Data.RangeY;
				double sizeAvailableRatio = XSizeAvailable / YSizeAvailable;
				if (imageRatio > sizeAvailableRatio)
				{
					double width = XSizeAvailable;
					double height = width / imageRatio;
					_SizeImage = new Size(width, height);
				}
				else
				{
					double height = YSizeAvailable;
					double width = height * imageRatio;
					_SizeImage = new Size(width, height);
				}
			}
			_ImageControl.Measure(_SizeImage);

			// WtoD maps data coordinates to panel coordinates. Matrix.Translate and Scale append,
			// so a point is shifted by -Min, scaled to pixels with Y flipped, then offset by the
			// padding. With MinX = 0, RangeX = 10, image width 200 and Left 60, x = 5 lands at
			// 160. With MinY = 0, RangeY = 10, height 200 and Top 15, y = 0 lands at 215 and y =
			// 10 at 15.
			WtoD = Matrix.Identity;
			if (Data != null)
			{
				WtoD.Translate(-Data.MinX, -Data.MinY);
				WtoD.Scale(_SizeImage.Width / Data.RangeX, -_SizeImage.Height / Data.RangeY);
				WtoD.Translate(_GraphPadding.Left, _GraphPadding.Top + _SizeImage.Height);
			}

			// Adding 10 to each side, together with the 5-pixel offset in ArrangeOverride, leaves
			// a 5-pixel gap between the image and the frame on every side.
			_Axes.Width = _SizeImage.Width + TOP_PADDING;
			_Axes.Height = _SizeImage.Height + TOP_PADDING;
			_Axes.Measure(availableSize);
			_SizeAxes = _Axes.DesiredSize;
			_SizeXTickMajor = new Size[_XTickMajor.Length];
			// Each X tick runs downward from the image's bottom edge, as mapped through WtoD,
			// starting GRAPH_EDGE_PAD below it. The lines hold panel coordinates, so
			// ArrangeOverride places them at the origin.
			for (int i = 0; i < _XTickMajor.Length; i++)
			{
				Point dataPoint = new Point(X_MAJOR_TICKS[i], Data.MinY);
				Point devicePoint = WtoD.Transform(dataPoint);
				_XTickMajor[i].X1 = devicePoint.X;
				_XTickMajor[i].Y1 = devicePoint.Y + GRAPH_EDGE_PAD;
				_XTickMajor[i].X2 = devicePoint.X;
				_XTickMajor[i].Y2 = devicePoint.Y + MAJOR_TICK_LENGTH + GRAPH_EDGE_PAD;
				_XTickMajor[i].Measure(availableSize);
				_SizeXTickMajor[i] = _XTickMajor[i].DesiredSize;
			}
			_SizeXTickMinor = new Size[_XTickMinor.Length];
			for (int i = 0; i < _XTickMinor.Length; i++)
			{
				Point dataPoint = new Point(X_MINOR_TICKS[i], Data.MinY);
				Point devicePoint = WtoD.Transform(dataPoint);
				_XTickMinor[i].X1 = devicePoint.X;
				_XTickMinor[i].Y1 = devicePoint.Y + GRAPH_EDGE_PAD;
				_XTickMinor[i].X2 = devicePoint.X;
				_XTickMinor[i].Y2 = devicePoint.Y + MINOR_TICK_LENGTH + GRAPH_EDGE_PAD;
				_XTickMinor[i].Measure(availableSize);
				_SizeXTickMinor[i] = _XTickMinor[i].DesiredSize;
			}
			_SizeYTickMajor = new Size[_YTickMajor.Length];
			for (int i = 0; i < _YTickMajor.Length; i++)
			{
				Point dataPoint = new Point(Data.MinX, Y_MAJOR_TICKS[i]);
				Point devicePoint = WtoD.Transform(dataPoint);
				// Y ticks run leftward from the image's left edge in the same way.
				_YTickMajor[i].X1 = devicePoint.X - GRAPH_EDGE_PAD;
				_YTickMajor[i].Y1 = devicePoint.Y;
				_YTickMajor[i].X2 = devicePoint.X - MAJOR_TICK_LENGTH - GRAPH_EDGE_PAD;
				_YTickMajor[i].Y2 = devicePoint.Y;
				_YTickMajor[i].Measure(availableSize);
				_SizeYTickMajor[i] = _YTickMajor[i].DesiredSize;
			}
			_SizeYTickMinor = new Size[_YTickMinor.Length];
			for (int i = 0; i < _YTickMinor.Length; i++)
			{
				Point dataPoint = new Point(Data.MinX, Y_MINOR_TICKS[i]);
				Point devicePoint = WtoD.Transform(dataPoint);
				_YTickMinor[i].X1 = devicePoint.X - GRAPH_EDGE_PAD;
				_YTickMinor[i].Y1 = devicePoint.Y;
				_YTickMinor[i].X2 = devicePoint.X - MINOR_TICK_LENGTH - GRAPH_EDGE_PAD;
				_YTickMinor[i].Y2 = devicePoint.Y;
				_YTickMinor[i].Measure(availableSize);
				_SizeYTickMinor[i] = _YTickMinor[i].DesiredSize;
			}
			// The colour bar keeps the width it asked for and is measured again at the image's
			// height.
			_SizeLut.Height = _SizeImage.Height * LUT_HEIGHT_SCALE_FACTOR;
			_LutControl.Measure(_SizeLut);

			_SizeTotal = new Size();
			// The desired size is the image plus padding, not the available size, so any extra
			// space stays unused.
			_SizeTotal.Height = _SizeImage.Height + _GraphPadding.Bottom + _GraphPadding.Top;
			_SizeTotal.Width = _SizeImage.Width + _GraphPadding.Left + _GraphPadding.Right;
			return _SizeTotal;
		}

		/// <summary>
		/// Uses the sizes, padding and WtoD from the last measure pass, and returns that pass's
		/// total size.
		/// </summary>
		protected override Size ArrangeOverride(Size finalSize)
		{
			Point posImage = new Point(_GraphPadding.Left, _GraphPadding.Top);
			Rect recImage = new Rect(posImage, _SizeImage);
			_ImageControl.Arrange(recImage);

			// This works out to Left + image width + GRAPH_EDGE_PAD +
			// PAD_MARGIN_BETWEEN_GRAPH_AND_LUT, a 10-pixel gap to the right of the image, with the
			// bar centred vertically on the image.
			Point posLut = new Point(_GraphPadding.Left + _SizeImage.Width + _GraphPadding.Right - _SizeLut.Width - RIGHT_PADDING, _GraphPadding.Top + _SizeImage.Height / 2 - _SizeLut.Height / 2);
			Rect recLut = new Rect(posLut, _SizeLut);
			_LutControl.Arrange(recLut);

			// The X title is centred under the image against the bottom of the padded area.
			Point posXtitle = new Point(_GraphPadding.Left + _SizeImage.Width / 2 - _SizeXTitle.Width / 2, _GraphPadding.Top + _SizeImage.Height + _GraphPadding.Bottom - _SizeXTitle.Height);
			Rect recXtitle = new Rect(posXtitle, _SizeXTitle);
			_XTitle.Arrange(recXtitle);

			// The Y title sits at the left edge, centred on the image's height.
			Point posYtitle = new Point(0, _GraphPadding.Top + _SizeImage.Height / 2 - _SizeYTitle.Height / 2);
			Rect recYtitle = new Rect(posYtitle, _SizeYTitle);
			_YTitle.Arrange(recYtitle);

			if (Data != null)
			{
				// The frame's top-left corner is the data point (MinX, MaxY) mapped through WtoD,
				// moved up and left by GRAPH_EDGE_PAD.
				Point dataPoint = new Point(Data.MinX, Data.MaxY);
				Point devicePoint = WtoD.Transform(dataPoint);
				Point location = new Point(devicePoint.X - GRAPH_EDGE_PAD, devicePoint.Y - GRAPH_EDGE_PAD);
				Rect bounds = new Rect(location, _SizeAxes);
				_Axes.Arrange(bounds);
			}
			for (int i = 0; i < _XLabels.Length; i++)
			{
				// Each X label is centred under its tick, just past the tick's outer end.
				Point dataPoint = new Point(X_MAJOR_TICKS[i], Data.MinY);
				Point devicePoint = WtoD.Transform(dataPoint);
				Point location = new Point(devicePoint.X - _SizeXLabels[i].Width / 2, devicePoint.Y + GRAPH_EDGE_PAD + MAJOR_TICK_LENGTH);
				Rect bounds = new Rect(location, _SizeXLabels[i]);
				_XLabels[i].Arrange(bounds);
			}
			for (int i = 0; i < _YLabels.Length; i++)
			{
				Point dataPoint = new Point(Data.MinX, Y_MAJOR_TICKS[i]);
				Point devicePoint = WtoD.Transform(dataPoint);
				// Each Y label ends HORIZONTAL_NUMBER_TICK_PAD beyond its tick's outer end and is
				// centred on the tick vertically.
				Point location = new Point(devicePoint.X - _SizeYLabels[i].Width - HORIZONTAL_NUMBER_TICK_PAD - MAJOR_TICK_LENGTH - GRAPH_EDGE_PAD, devicePoint.Y - _SizeYLabels[i].Height / 2);
				Rect bounds = new Rect(location, _SizeYLabels[i]);
				_YLabels[i].Arrange(bounds);
			}
			// The lines already hold panel coordinates from MeasureOverride, so each is arranged
			// at (0, 0) with its measured size.
			for (int i = 0; i < _XTickMajor.Length; i++)
			{
				Point location = new Point(0, 0);
				Rect bounds = new Rect(location, _SizeXTickMajor[i]);
				_XTickMajor[i].Arrange(bounds);
			}
			for (int i = 0; i < _XTickMinor.Length; i++)
			{
				Point location = new Point(0, 0);
				Rect bounds = new Rect(location, _SizeXTickMinor[i]);
				_XTickMinor[i].Arrange(bounds);
			}
			for (int i = 0; i < _YTickMajor.Length; i++)
			{
				Point location = new Point(0, 0);
				Rect bounds = new Rect(location, _SizeYTickMajor[i]);
				_YTickMajor[i].Arrange(bounds);
			}
			for (int i = 0; i < _YTickMinor.Length; i++)
			{
				Point location = new Point(0, 0);
				Rect bounds = new Rect(location, _SizeYTickMinor[i]);
				_YTickMinor[i].Arrange(bounds);
			}
			return _SizeTotal;
		}
		/// <summary>
		/// Data-to-panel transform, rebuilt on every measure pass and reused by ArrangeOverride.
		/// </summary>
		Matrix WtoD;
	}
}
