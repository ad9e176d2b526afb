/*
 * Shows a raw camera frame in the RawImg element and keeps horizontal and vertical factors that
 * convert image pixels to screen pixels. When RawFrame changes, the callback divides the element's
 * rendered size by the frame's pixel dimensions to get ScaleX and ScaleY. The CursorX and CursorY
 * setters multiply incoming image coordinates by those factors, so the stored values are in screen
 * space. The scales must therefore exist before a cursor position is assigned.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using Velvilia.WaveFrontAPI;
using Velvilia.WavefrontToolkit;
using Velvilia.WavefrontToolkit.Controls;
using Frame = Velvilia.WaveFrontAPI.Frame;

namespace Velvilia.AlignmentWizard.Steps
{
    /// <summary>
    /// Interaction logic for ApertureCentering.xaml
    /// </summary>
    public partial class ApertureCentering : UserControl
    {
        #region Dependancy Properties
        /// <summary>
        /// Captured RAW image
        /// </summary>
        public static readonly DependencyProperty RawFrameProperty =
          DependencyProperty.Register("RawFrame",
                                       typeof(Frame),
                                       typeof(ApertureCentering),
                                       new FrameworkPropertyMetadata { PropertyChangedCallback = OnRawFrameChanged });

        /// <summary>
        /// X-position of cursor relative to image
        /// </summary>
        public static readonly DependencyProperty CursorXProperty =
          DependencyProperty.Register("CursorX",
                                       typeof(double),
                                       typeof(ApertureCentering));

        /// <summary>
        /// Y-position of cursor relative to image
        /// </summary>
        public static readonly DependencyProperty CursorYProperty =
          DependencyProperty.Register("CursorY",
                                       typeof(double),
                                       typeof(ApertureCentering));

        /// <summary>
        /// Color the cursor is drawn
        /// </summary>
        public static readonly DependencyProperty CursorColorProperty =
          DependencyProperty.Register("CursorColor",
                                       typeof(Brush),
                                       typeof(ApertureCentering));

        /// <summary>
        /// Horizontal scale factor when displaying image
        /// </summary>
        public static readonly DependencyProperty ScaleXProperty =
          DependencyProperty.Register("ScaleX",
                                       typeof(double),
                                       typeof(ApertureCentering));

        /// <summary>
        /// Vertical scale factor when displaying image
        /// </summary>
        public static readonly DependencyProperty ScaleYProperty =
          DependencyProperty.Register("ScaleY",
                                       typeof(double),
                                       typeof(ApertureCentering));

        #endregion Dependancy Properties

        public ApertureCentering()
        {
            // Builds the RawImageBase element named RawImg from the markup, whose rendered size
            // the frame-change callback reads.
            InitializeComponent();
        }

        /// <summary>
        /// Raw image to display in the UI
        /// </summary>
        public Frame RawFrame
        {
            get { return (Frame)GetValue(RawFrameProperty); }
            set { SetValue(RawFrameProperty, value); }
        }

        /// <summary>
        /// C# event handler fired when RawFrame property is updated in XAML
        /// </summary>
        /// <param name="d">DependacyObject which raised the event</param>
        /// <param name="e">Event args</param>
        public static void OnRawFrameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Any other kind of dependency object gives null here, and the callback then does
            // nothing.
            ApertureCentering instance = d as ApertureCentering;
            // A frame cleared to null leaves the previous ScaleX and ScaleY in place.
            if (instance == null || instance.RawFrame == null)
                return;
            // For example, a 640-unit-wide element showing 1280 pixels per scanline gives ScaleX
            // 0.5. ActualWidth and ActualHeight stay zero until the element has been laid out, so
            // a frame assigned before layout gives scale factors of zero.
            instance.ScaleX = instance.RawImg.ActualWidth / instance.RawFrame.PixelsPerScanline;
            instance.ScaleY = instance.RawImg.ActualHeight / instance.RawFrame.ScanLines;
        }

        /// <summary>
        /// X-position of cursor (UNSCALED, UNTRANSFORMED)
        /// </summary>
        public double CursorX
        {
            get { return (double)GetValue(CursorXProperty); }
            // The input is taken as an image-space coordinate and stored in screen space. With
            // ScaleX 0.5, setting 600 stores 300, and the getter then returns 300. WPF bindings
            // and direct SetValue calls skip this wrapper, so they store the value unscaled.
            set { SetValue(CursorXProperty, value * ScaleX); }
        }

        /// <summary>
        /// Y-position of cursor (UNSCALED, UNTRANSFORMED)
        /// </summary>
        public double CursorY
        {
            get { return (double)GetValue(CursorYProperty); }
            // Uses ScaleY in the same way. The scale in effect at assignment is applied once, so a
            // later rescale does not move a cursor that is already stored.
            set { SetValue(CursorYProperty, value * ScaleY); }
        }

        /// <summary>
        /// Cursor color
        /// </summary>
        public Brush CursorColor
        {
            get { return (Brush)GetValue(CursorColorProperty); }
            set { SetValue(CursorColorProperty, value); }
        }

        /// <summary>
        /// Scale X for image to convert from image-space to screen-space
        /// </summary>
        public double ScaleX
        {
            get { return (double)GetValue(ScaleXProperty); }
            // The frame-change callback writes this value, and the CursorX setter reads it.
            set { SetValue(ScaleXProperty, value); }
        }

        /// <summary>
        /// Scale Y for image to convert from image-space to screen-space
        /// </summary>
        public double ScaleY
        {
            get { return (double)GetValue(ScaleYProperty); }
            // The frame-change callback writes this value, and the CursorY setter reads it.
            set { SetValue(ScaleYProperty, value); }
        }

    }
}
