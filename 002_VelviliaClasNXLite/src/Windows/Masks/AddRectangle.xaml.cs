/*
 * Collects a rectangle center, width and height in four double dependency properties that the XAML
 * text boxes bind to by ElementName=Root. Registering them with BindsTwoWayByDefault lets typed
 * values reach the properties without a binding mode. A caller may preset the values, shows the
 * dialog with ShowDialog, and reads the properties back only when it returns true.
 */
using System.Windows.Controls;

namespace Velvilia.ClasNXLite.Windows.Masks
{
    /// <summary>
    /// Interaction logic for AddRectangle.xaml
    /// </summary>
    public partial class AddRectangle : System.Windows.Window
    {
        /// <summary>
        /// Without a default in the metadata, each property starts at 0.0. A text box entry that
        /// fails to convert to double keeps the previous value.
        /// </summary>
        public static readonly System.Windows.DependencyProperty CenterXProperty = System.Windows.DependencyProperty.Register("CenterX", typeof(double), typeof(AddRectangle), new System.Windows.FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });
        public static readonly System.Windows.DependencyProperty CenterYProperty = System.Windows.DependencyProperty.Register("CenterY", typeof(double), typeof(AddRectangle), new System.Windows.FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });
        public static readonly System.Windows.DependencyProperty RectWidthProperty = System.Windows.DependencyProperty.Register("RectWidth", typeof(double), typeof(AddRectangle), new System.Windows.FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });
        public static readonly System.Windows.DependencyProperty RectHeightProperty = System.Windows.DependencyProperty.Register("RectHeight", typeof(double), typeof(AddRectangle), new System.Windows.FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });



        public AddRectangle()
        {
            InitializeComponent();
        }

        /// <summary>
        /// OK, which Enter also fires through IsDefault. Setting DialogResult to true closes the
        /// dialog, and ShowDialog returns true.
        /// </summary>
        private void OkButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DialogResult = true;
        }

        /// <summary>
        /// Cancel, which Escape also fires through IsCancel. The dialog closes and ShowDialog
        /// returns false.
        /// </summary>
        private void CancelButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DialogResult = false;
        }

        public double CenterX
        {
            get { return (double)GetValue(CenterXProperty); }
            set { SetValue(CenterXProperty, value); }
        }
        public double CenterY
        {
            get { return (double)GetValue(CenterYProperty); }
            set { SetValue(CenterYProperty, value); }
        }
        /// <summary>
        /// RectWidth and RectHeight are read from the same store the bindings write to, so a caller
        /// sees whatever the text boxes last committed.
        /// </summary>
        public double RectWidth
        {
            get { return (double)GetValue(RectWidthProperty); }
            set { SetValue(RectWidthProperty, value); }
        }
        public double RectHeight
        {
            get { return (double)GetValue(RectHeightProperty); }
            set { SetValue(RectHeightProperty, value); }
        }
    }
}
