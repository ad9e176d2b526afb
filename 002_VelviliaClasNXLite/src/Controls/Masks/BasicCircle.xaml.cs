/*
 * Edits a circular mask's centre coordinates and radius, plus a hotspot flag, through dependency
 * properties that bind two-way by default. Text boxes in the markup commit their text when focus
 * leaves them or Return is released, and only if it parses as a double; anything else is discarded
 * and the box shows the bound value again.
 */
using System.Windows;
using System.Windows.Controls;

namespace Velvilia.ClasNXLite.Controls.Masks
{
    /// <summary>
    /// Interaction logic for BasicCircle.xaml
    /// </summary>
    public partial class BasicCircle : UserControl
    {
        public static readonly DependencyProperty CenterXProperty = DependencyProperty.Register("CenterX", typeof(double), typeof(BasicCircle), new FrameworkPropertyMetadata { BindsTwoWayByDefault = true });
        public static readonly DependencyProperty CenterYProperty = DependencyProperty.Register("CenterY", typeof(double), typeof(BasicCircle), new FrameworkPropertyMetadata { BindsTwoWayByDefault = true });
        public static readonly DependencyProperty RadiusProperty = DependencyProperty.Register("Radius", typeof(double), typeof(BasicCircle), new FrameworkPropertyMetadata { BindsTwoWayByDefault = true });
        public static readonly DependencyProperty IsHotspotProperty = DependencyProperty.Register("IsHotspot", typeof(bool), typeof(BasicCircle), new FrameworkPropertyMetadata { BindsTwoWayByDefault = true });

        public BasicCircle()
        {
            InitializeComponent();
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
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

        public double Radius
        {
            get { return (double)GetValue(RadiusProperty); }
            set { SetValue(RadiusProperty, value); }
        }

        public bool IsHotspot
        {
            get { return (bool)GetValue(IsHotspotProperty); }
            set { SetValue(IsHotspotProperty, value); }
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            UpdateText(sender);
        }

        private void TextBox_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Reacting to the key-up of Return lets Enter commit a value without moving focus.
            if (e.Key == System.Windows.Input.Key.Return) UpdateText(sender);
        }

        /// <summary>
        /// Shared by both commit triggers: for example, text "12.5" parses and is pushed to the
        /// bound source, while "12,5x" fails and UpdateTarget overwrites the box with the current
        /// source value, so an invalid entry never reaches the mask.
        /// </summary>
        private void UpdateText(object sender)
        {
            TextBox textBox = sender as TextBox;
            if (textBox != null)
            {
                double value;
                // The parsed number is not used; UpdateSource hands the raw text to the binding,
                // which does its own conversion.
                if (double.TryParse(textBox.Text, out value))
                {
                    textBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                    return;
                }
                textBox.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            }
        }
    }
}
