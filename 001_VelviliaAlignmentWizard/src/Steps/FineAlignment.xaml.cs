/*
 * Draws a 300-by-300 alignment target as a System.Drawing bitmap and shows it in the Overlay
 * image, rebuilding it from scratch on each redraw. Measurement values arrive as dependency
 * properties, and most of them are plain storage for bindings. DrawOverlay reads the beam centre,
 * the X and Y ranges and the XStretch/YStretch offsets, then places a grid, two circles, four
 * ticks, a pointing marker and a line from centre to marker. Redraws happen on Loaded, on every
 * PointingY change and when ScaleFactor is assigned through its property. BitmapToBitMapSource
 * turns each bitmap into a frozen BitmapSource and releases the GDI handle used on the way.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Velvilia.AlignmentWizard.Steps
{
    /// <summary>
    /// Interaction logic for FineAlignment.xaml
    /// </summary>
    public partial class FineAlignment : UserControl
    {
        /// <summary>
        /// Apart from PointingY and ScaleFactor, these registrations supply no metadata, so each
        /// value starts at its type's default: 0 for doubles, false for InThreshold and null for
        /// PeakValleyX and MeasureCommand.
        /// </summary>
        public static readonly DependencyProperty XOriginProperty = DependencyProperty.Register("XOrigin", typeof(double), typeof(FineAlignment));
        public static readonly DependencyProperty YOriginProperty = DependencyProperty.Register("YOrigin", typeof(double), typeof(FineAlignment));
        public static readonly DependencyProperty XStretchProperty = DependencyProperty.Register("XStretch", typeof(double), typeof(FineAlignment));
        public static readonly DependencyProperty YStretchProperty = DependencyProperty.Register("YStretch", typeof(double), typeof(FineAlignment));
        public static readonly DependencyProperty BeamCenterXProperty = DependencyProperty.Register("BeamCenterX", typeof(double), typeof(FineAlignment));
        public static readonly DependencyProperty BeamCenterYProperty = DependencyProperty.Register("BeamCenterY", typeof(double), typeof(FineAlignment));
        public static readonly DependencyProperty PointingXProperty = DependencyProperty.Register("PointingX", typeof(double), typeof(FineAlignment));
        /// <summary>
        /// PointingX has no callback, so only a change of PointingY triggers a redraw through this
        /// path.
        /// </summary>
        public static readonly DependencyProperty PointingYProperty = DependencyProperty.Register("PointingY", typeof(double), typeof(FineAlignment),
            new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPointingYChanged)));
        public static readonly DependencyProperty SpotRadMaxProperty = DependencyProperty.Register("SpotRadMax", typeof(double), typeof(FineAlignment));
        public static readonly DependencyProperty SpotRadMinProperty = DependencyProperty.Register("SpotRadMin", typeof(double), typeof(FineAlignment));
        public static readonly DependencyProperty SpotRadAngProperty = DependencyProperty.Register("SpotRadAng", typeof(double), typeof(FineAlignment));
        /// <summary>
        /// Two-way by default, so a plain binding on ScaleFactor also writes values set on the
        /// control back to its source.
        /// </summary>
        public static readonly DependencyProperty ScaleFactorProperty = DependencyProperty.Register("ScaleFactor", typeof(double), typeof(FineAlignment),
            new FrameworkPropertyMetadata { BindsTwoWayByDefault = true });
        public static readonly DependencyProperty PeakValleyXProperty = DependencyProperty.Register("PeakValleyX", typeof(string), typeof(FineAlignment));
        public static readonly DependencyProperty RangeXMaxProperty = DependencyProperty.Register("RangeXMax", typeof(double), typeof(FineAlignment));
        public static readonly DependencyProperty RangeXMinProperty = DependencyProperty.Register("RangeXMin", typeof(double), typeof(FineAlignment));
        public static readonly DependencyProperty RangeYMaxProperty = DependencyProperty.Register("RangeYMax", typeof(double), typeof(FineAlignment));
        public static readonly DependencyProperty RangeYMinProperty = DependencyProperty.Register("RangeYMin", typeof(double), typeof(FineAlignment));
        public static readonly DependencyProperty Powerx2Property = DependencyProperty.Register("Powerx2", typeof(double), typeof(FineAlignment));
        public static readonly DependencyProperty LgEllipseOffsetXProperty = DependencyProperty.Register("LgEllipseOffsetX", typeof(double), typeof(FineAlignment));
        public static readonly DependencyProperty LgEllipseOffsetYProperty = DependencyProperty.Register("LgEllipseOffsetY", typeof(double), typeof(FineAlignment));
        public static readonly DependencyProperty SmEllipseOffsetXProperty = DependencyProperty.Register("SmEllipseOffsetX", typeof(double), typeof(FineAlignment));
        public static readonly DependencyProperty SmEllipseOffsetYProperty = DependencyProperty.Register("SmEllipseOffsetY", typeof(double), typeof(FineAlignment));
        public static readonly DependencyProperty PtEllipseOffsetXProperty = DependencyProperty.Register("PtEllipseOffsetX", typeof(double), typeof(FineAlignment));
        public static readonly DependencyProperty PtEllipseOffsetYProperty = DependencyProperty.Register("PtEllipseOffsetY", typeof(double), typeof(FineAlignment));
        public static readonly DependencyProperty MeasureCommandProperty = DependencyProperty.Register("MeasureCommand", typeof(System.Windows.Input.ICommand), typeof(FineAlignment));
        public static readonly DependencyProperty CrossVXProperty = DependencyProperty.Register("CrossVX", typeof(double), typeof(FineAlignment));
        public static readonly DependencyProperty CrossNY1Property = DependencyProperty.Register("CrossNY1", typeof(double), typeof(FineAlignment));
        public static readonly DependencyProperty CrossNY2Property = DependencyProperty.Register("CrossNY2", typeof(double), typeof(FineAlignment));
        public static readonly DependencyProperty CrossSY1Property = DependencyProperty.Register("CrossSY1", typeof(double), typeof(FineAlignment));
        public static readonly DependencyProperty CrossSY2Property = DependencyProperty.Register("CrossSY2", typeof(double), typeof(FineAlignment));
        public static readonly DependencyProperty CrossHYProperty = DependencyProperty.Register("CrossHY", typeof(double), typeof(FineAlignment));
        public static readonly DependencyProperty CrossEX1Property = DependencyProperty.Register("CrossEX1", typeof(double), typeof(FineAlignment));
        public static readonly DependencyProperty CrossEX2Property = DependencyProperty.Register("CrossEX2", typeof(double), typeof(FineAlignment));
        public static readonly DependencyProperty CrossWX1Property = DependencyProperty.Register("CrossWX1", typeof(double), typeof(FineAlignment));
        public static readonly DependencyProperty CrossWX2Property = DependencyProperty.Register("CrossWX2", typeof(double), typeof(FineAlignment));
        public static readonly DependencyProperty InThresholdProperty = DependencyProperty.Register("InThreshold", typeof(bool), typeof(FineAlignment));
        public static readonly DependencyProperty PToVProperty = DependencyProperty.Register("PToV", typeof(double), typeof(FineAlignment));

        /// <summary>
        /// Win32 DeleteObject from gdi32, used by BitmapToBitMapSource to free the HBITMAP that
        /// Bitmap.GetHbitmap allocates.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        public static extern bool DeleteObject(IntPtr hObject);

        public double XOrigin
        {
            get { return (double)GetValue(XOriginProperty); }
            set { SetValue(XOriginProperty, value); }
        }

        public double YOrigin
        {
            get { return (double)GetValue(YOriginProperty); }
            set { SetValue(YOriginProperty, value); }
        }

        public double XStretch
        {
            get { return (double)GetValue(XStretchProperty); }
            set { SetValue(XStretchProperty, value); }
        }

        public double YStretch
        {
            get { return (double)GetValue(YStretchProperty); }
            set { SetValue(YStretchProperty, value); }
        }

        public double BeamCenterX
        {
            get { return (double)GetValue(BeamCenterXProperty); }
            set { SetValue(BeamCenterXProperty, value); }
        }

        public double BeamCenterY
        {
            get { return (double)GetValue(BeamCenterYProperty); }
            set { SetValue(BeamCenterYProperty, value); }
        }

        public double PointingX
        {
            get { return (double)GetValue(PointingXProperty); }
            set { SetValue(PointingXProperty, value); }
        }

        public double PointingY
        {
            get { return (double)GetValue(PointingYProperty); }
            set { SetValue(PointingYProperty, value); }
        }

        /// <summary>
        /// The property is registered with FineAlignment as owner, so d is the control whose
        /// PointingY changed, and the redraw happens on that instance.
        /// </summary>
        public static void OnPointingYChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FineAlignment alignment = d as FineAlignment;
            alignment.DrawOverlay();
        }

        public double SpotRadMax
        {
            get { return (double)GetValue(SpotRadMaxProperty); }
            set { SetValue(SpotRadMaxProperty, value); }
        }

        public double SpotRadMin
        {
            get { return (double)GetValue(SpotRadMinProperty); }
            set { SetValue(SpotRadMinProperty, value); }
        }

        public double SpotRadAng
        {
            get { return (double)GetValue(SpotRadAngProperty); }
            set { SetValue(SpotRadAngProperty, value); }
        }

        public double ScaleFactor
        {
            get { return (double)GetValue(ScaleFactorProperty); }
            // Bindings and styles set the value through SetValue without calling this setter, so
            // only direct assignments in code redraw from here.
            set { SetValue(ScaleFactorProperty, value); DrawOverlay(); }
        }

        public string PeakValleyX
        {
            get { return (string)GetValue(PeakValleyXProperty); }
            set { SetValue(PeakValleyXProperty, value); }
        }

        /// <summary>
        /// Read back rounded to a whole number with Math.Round's default, which sends halves to the
        /// even neighbour, so 2.5 reads as 2. DrawOverlay sees the rounded value, not the stored
        /// one.
        /// </summary>
        public double RangeXMax
        {
            get { return Math.Round((double)GetValue(RangeXMaxProperty)); }
            set { SetValue(RangeXMaxProperty, value); }
        }

        /// <summary>
        /// This getter keeps three decimals instead, so 0.12345 reads as 0.123.
        /// </summary>
        public double RangeXMin
        {
            get { return Math.Round((double)GetValue(RangeXMinProperty), 3); }
            set { SetValue(RangeXMinProperty, value); }
        }

        public double RangeYMax
        {
            get { return Math.Round((double)GetValue(RangeYMaxProperty)); }
            set { SetValue(RangeYMaxProperty, value); }
        }

        public double RangeYMin
        {
            get { return Math.Round((double)GetValue(RangeYMinProperty)); }
            set { SetValue(RangeYMinProperty, value); }
        }

        public double Powerx2
        {
            get { return (double)GetValue(Powerx2Property); }
            set { SetValue(Powerx2Property, value); }
        }

        public double LgEllipseOffsetX
        {
            get { return (double)GetValue(LgEllipseOffsetXProperty); }
            set { SetValue(LgEllipseOffsetXProperty, value); }
        }

        public double LgEllipseOffsetY
        {
            get { return (double)GetValue(LgEllipseOffsetYProperty); }
            set { SetValue(LgEllipseOffsetYProperty, value); }
        }

        public double SmEllipseOffsetX
        {
            get { return (double)GetValue(SmEllipseOffsetXProperty); }
            set { SetValue(SmEllipseOffsetXProperty, value); }
        }

        public double SmEllipseOffsetY
        {
            get { return (double)GetValue(SmEllipseOffsetYProperty); }
            set { SetValue(SmEllipseOffsetYProperty, value); }
        }

        public double PtEllipseOffsetX
        {
            get { return (double)GetValue(PtEllipseOffsetXProperty); }
            set { SetValue(PtEllipseOffsetXProperty, value); }
        }

        public double PtEllipseOffsetY
        {
            get { return (double)GetValue(PtEllipseOffsetYProperty); }
            set { SetValue(PtEllipseOffsetYProperty, value); }
        }

        public System.Windows.Input.ICommand MeasureCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(MeasureCommandProperty); }
            set { SetValue(MeasureCommandProperty, value); }
        }

        public double CrossVX
        {
            get { return (double)GetValue(CrossVXProperty); }
            set { SetValue(CrossVXProperty, value); }
        }

        public double CrossNY1
        {
            get { return (double)GetValue(CrossNY1Property); }
            set { SetValue(CrossNY1Property, value); }
        }

        public double CrossNY2
        {
            get { return (double)GetValue(CrossNY2Property); }
            set { SetValue(CrossNY2Property, value); }
        }

        public double CrossSY1
        {
            get { return (double)GetValue(CrossSY1Property); }
            set { SetValue(CrossSY1Property, value); }
        }

        public double CrossSY2
        {
            get { return (double)GetValue(CrossSY2Property); }
            set { SetValue(CrossSY2Property, value); }
        }

        public double CrossHY
        {
            get { return (double)GetValue(CrossHYProperty); }
            set { SetValue(CrossHYProperty, value); }
        }

        public double CrossEX1
        {
            get { return (double)GetValue(CrossEX1Property); }
            set { SetValue(CrossEX1Property, value); }
        }

        public double CrossEX2
        {
            get { return (double)GetValue(CrossEX2Property); }
            set { SetValue(CrossEX2Property, value); }
        }

        public double CrossWX1
        {
            get { return (double)GetValue(CrossWX1Property); }
            set { SetValue(CrossWX1Property, value); }
        }

        public double CrossWX2
        {
            get { return (double)GetValue(CrossWX2Property); }
            set { SetValue(CrossWX2Property, value); }
        }

        public bool InThreshold
        {
            get { return (bool)GetValue(InThresholdProperty); }
            set { SetValue(InThresholdProperty, value); }
        }

        public double PToV
        {
            get { return (double)GetValue(PToVProperty); }
            set { SetValue(PToVProperty, value); }
        }

        public FineAlignment()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Wired to the Loaded event in the XAML, so the first overlay is drawn once the control
        /// joins the visual tree, before any PointingY change.
        /// </summary>
        private void Align_Loaded(object sender, RoutedEventArgs e)
        {
            DrawOverlay();
        }

        /// <summary>
        /// Recomputes everything from the current property values, keeps nothing between calls and
        /// replaces Overlay.Source. It must run on the UI thread because it assigns to the Image.
        /// </summary>
        private void DrawOverlay()
        {
            // Fixed bitmap size in pixels; the grid spacing, circle sizes and centre offset are
            // all derived from these two numbers.
            int xSize = 300;
            int ySize = 300;
            Bitmap oBmp = new Bitmap(xSize, ySize);
            Graphics g = Graphics.FromImage(oBmp);
            g.Clear(Color.Transparent);
            // Thin red is used for the outer circle and ticks, thick lime for the inner circle and
            // marker, thin lime for the grid, and yellow for the centre-to-marker line.
            Pen notCenteredPen = new Pen(Color.Red, 1);
            Pen centeredPen = new Pen(Color.Lime, 3);
            Pen gridPen = new Pen(Color.Lime, 1);
            Pen fittedPen = new Pen(Color.Yellow, 1);

            // Every geometry value starts at 1 and keeps it when the ranges are unusable. With all
            // ranges at their default 0, the outer circle becomes a 1-by-1 ellipse at (1,1) and
            // the marker a 20-pixel circle at (-9,-9), cut off by the top-left corner.
            double fLeft = 1, fTop = 1, fWidth = 1, fHeight = 1;
            double fMidLeft = 1, fMidTop = 1, fMidWidth = 1, fMidHeight = 1;
            double fCenterX = 1;
            double fCenterY = 1;
            double fpX = 1;
            double fpY = 1;

            // Both spans must be positive before they serve as divisors; a zero or reversed range
            // skips the mapping entirely.
            if ((RangeXMax - RangeXMin > 0) && (RangeYMax - RangeYMin > 0))
            {
                // Scales the beam centre from range units to pixels around the bitmap's middle.
                // With RangeXMax 100, RangeXMin -100 and BeamCenterX 20, the result is 20 * 300 /
                // 200 + 150 = 180, thirty pixels right of middle. BeamCenterX * xSize is a double,
                // so that division keeps fractions, while xSize / 2 is the integer 150.
                fCenterX = BeamCenterX * xSize / (RangeXMax - RangeXMin) + xSize / 2;
                // A positive BeamCenterY moves the centre down, because bitmap rows count downward
                // from the top.
                fCenterY = BeamCenterY * ySize / (RangeYMax - RangeYMin) + ySize / 2;
                // Integer arithmetic gives 300 * 2 / 3 = 200 before conversion to double, so the
                // outer circle is always 200 pixels wide; with a centre at 180 its left edge is at
                // 80.
                fWidth = xSize * 2 / 3;
                fHeight = ySize * 2 / 3;
                fLeft = fCenterX - fWidth / 2;
                fTop = fCenterY - fHeight / 2;
                // These are double divisions: 200 / 3 ≈ 66.67, so the inner circle is one third of
                // the outer diameter on the same centre, with its left edge at 180 − 33.33 ≈
                // 146.67.
                fMidWidth = fWidth / 3;
                fMidHeight = fHeight / 3;
                fMidLeft = fCenterX - fMidWidth / 2;
                fMidTop = fCenterY - fMidHeight / 2;
                // The marker sits at the centre plus XStretch and YStretch taken directly as pixel
                // offsets, not scaled by the ranges; PointingX and PointingY are not read here.
                fpX = fCenterX + XStretch;
                fpY = fCenterY + YStretch;
            }

            // Seven lines each way at i * 50 pixels, from 0 to 300, form a 6-by-6 grid of 50-pixel
            // cells fixed to the bitmap rather than to the beam.
            for (int i = 0; i < 7; i++)
            {
                g.DrawLine(gridPen, (float)(i * xSize / 6), 0, (float)(i * xSize / 6), ySize);
                g.DrawLine(gridPen, 0, (float)(i * ySize / 6), xSize, (float)(i * ySize / 6));
            }
            g.DrawEllipse(notCenteredPen, (float)fLeft, (float)fTop, (float)fWidth, (float)fHeight);
            g.DrawEllipse(centeredPen, (float)fMidLeft, (float)fMidTop, (float)fWidth / 3, (float)fHeight / 3);
            // The pointing marker is a 20-pixel circle centred on (fpX, fpY).
            g.DrawEllipse(centeredPen, (float)fpX - 10, (float)fpY - 10, 20, 20);
            // Four 25-pixel ticks run inward from the top, bottom, left and right of the outer
            // circle along its centre lines.
            g.DrawLine(notCenteredPen, (float)fCenterX, (float)fTop, (float)fCenterX, (float)fTop + 25);
            g.DrawLine(notCenteredPen, (float)fCenterX, (float)fTop + (float)fHeight, (float)fCenterX, (float)fTop + (float)fHeight - 25);
            g.DrawLine(notCenteredPen, (float)fLeft, (float)fCenterY, (float)fLeft + 25, (float)fCenterY);
            g.DrawLine(notCenteredPen, (float)fLeft + (float)fWidth, (float)fCenterY, (float)fLeft + (float)fWidth - 25, (float)fCenterY);
            // The line's length equals the XStretch/YStretch offset, so at zero offset it
            // collapses to a point at the beam centre.
            g.DrawLine(fittedPen, (float)fCenterX, (float)fCenterY, (float)fpX, (float)fpY);
            // Each call replaces the Image's source; the bitmap, graphics and pens from this call
            // are released once the image is made from them.
            Overlay.Source = BitmapToBitMapSource(oBmp);
            notCenteredPen.Dispose();
            centeredPen.Dispose();
            gridPen.Dispose();
            fittedPen.Dispose();
            g.Dispose();
            oBmp.Dispose();

        }

        /// <summary>
        /// Converts a GDI+ bitmap to a WPF BitmapSource of the same pixel size by going through an
        /// HBITMAP.
        /// </summary>
        BitmapSource BitmapToBitMapSource(Bitmap b)
        {
            // GetHbitmap allocates a new GDI bitmap on every call, and the caller must release it.
            IntPtr hBitmap = b.GetHbitmap();
            var image = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                hBitmap,
                IntPtr.Zero,
                Int32Rect.Empty,
                BitmapSizeOptions.FromWidthAndHeight(b.Width, b.Height));
            // Freezing makes the image read-only, so WPF need not track changes and the image can
            // be shared across threads.
            image.Freeze();
            // Runs only after the BitmapSource exists, since CreateBitmapSourceFromHBitmap reads
            // from this handle. Without this call, each redraw would leave one GDI object
            // allocated.
            DeleteObject(hBitmap);

            return image;
        }
    }
}
