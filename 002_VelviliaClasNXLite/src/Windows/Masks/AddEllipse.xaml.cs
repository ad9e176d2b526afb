/*
 * Collects an ellipse center and two radii in four double dependency properties that the XAML text
 * boxes bind to by ElementName=Root. Each property is registered with BindsTwoWayByDefault, so
 * edits flow back without the bindings naming a mode. A caller may preset the properties, calls
 * ShowDialog, and reads them back when it returns true.
 */
using System.Windows.Controls;

namespace Velvilia.ClasNXLite.Windows.Masks
{
    /// <summary>
    /// Interaction logic for AddEllipse.xaml
    /// </summary>
    public partial class AddEllipse : System.Windows.Window
    {
        /// <summary>
        /// No default value is given, so an unset property reads 0.0. Text that cannot convert to
        /// double leaves the property at its last value.
        /// </summary>
        public static readonly System.Windows.DependencyProperty CenterXProperty = System.Windows.DependencyProperty.Register("CenterX", typeof(double), typeof(AddEllipse), new System.Windows.FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });
        public static readonly System.Windows.DependencyProperty CenterYProperty = System.Windows.DependencyProperty.Register("CenterY", typeof(double), typeof(AddEllipse), new System.Windows.FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });
        public static readonly System.Windows.DependencyProperty RadiusAProperty = System.Windows.DependencyProperty.Register("RadiusA", typeof(double), typeof(AddEllipse), new System.Windows.FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });
        public static readonly System.Windows.DependencyProperty RadiusBProperty = System.Windows.DependencyProperty.Register("RadiusB", typeof(double), typeof(AddEllipse), new System.Windows.FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });

        public AddEllipse()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The OK button, also triggered by Enter through IsDefault. Setting DialogResult closes
        /// the window and makes ShowDialog return true.
        /// </summary>
        private void OkButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DialogResult = true;
        }

        /// <summary>
        /// The Cancel button, also triggered by Escape through IsCancel. ShowDialog then returns
        /// false.
        /// </summary>
        private void CancelButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Each wrapper reads and writes the dependency property store, so code and bindings always
        /// see the same value.
        /// </summary>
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
        public double RadiusA
        {
            get { return (double)GetValue(RadiusAProperty); }
            set { SetValue(RadiusAProperty, value); }
        }
        public double RadiusB
        {
            get { return (double)GetValue(RadiusBProperty); }
            set { SetValue(RadiusBProperty, value); }
        }
    }
}
