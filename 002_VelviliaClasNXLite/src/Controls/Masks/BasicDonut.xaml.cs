/*
 * Shows and edits a ring-shaped mask defined by a centre, a radius and a thickness, each held in a
 * two-way dependency property for the host to bind. Typed text is committed when a field loses
 * focus or Enter is released. Text that parses as a double is pushed to the source, and any other
 * text is replaced by the source's current value.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Velvilia.ClasNXLite.Controls.Masks
{
    /// <summary>
    /// Interaction logic for BasicDonut.xaml
    /// </summary>
    public partial class BasicDonut : UserControl
    {
        /// <summary>
        /// There is no default, so the value starts at 0.0. BindsTwoWayByDefault sends edits back
        /// through a binding that names no Mode.
        /// </summary>
        public static readonly DependencyProperty CenterXProperty = DependencyProperty.Register(name: "CenterX", propertyType: typeof(double), ownerType: typeof(BasicDonut),
                                                                                                typeMetadata: new FrameworkPropertyMetadata
                                                                                                {
                                                                                                    BindsTwoWayByDefault = true
                                                                                                });

        public static readonly DependencyProperty CenterYProperty = DependencyProperty.Register(name: "CenterY", propertyType: typeof(double), ownerType: typeof(BasicDonut),
                                                                                                typeMetadata: new FrameworkPropertyMetadata
                                                                                                {
                                                                                                    BindsTwoWayByDefault = true
                                                                                                });

        /// <summary>
        /// Any double is stored unchanged; nothing here relates it to Thickness.
        /// </summary>
        public static readonly DependencyProperty RadiusProperty = DependencyProperty.Register(name: "Radius", propertyType: typeof(double), ownerType: typeof(BasicDonut),
                                                                                               typeMetadata: new FrameworkPropertyMetadata
                                                                                               {
                                                                                                   BindsTwoWayByDefault = true
                                                                                               });

        /// <summary>
        /// Nothing here checks the thickness against the radius or keeps it positive.
        /// </summary>
        public static readonly DependencyProperty ThicknessProperty = DependencyProperty.Register(name: "Thickness", propertyType: typeof(double), ownerType: typeof(BasicDonut),
                                                                                               typeMetadata: new FrameworkPropertyMetadata
                                                                                               {
                                                                                                   BindsTwoWayByDefault = true
                                                                                               });

        /// <summary>
        /// InitializeComponent must run before the text handlers can receive events.
        /// </summary>
        public BasicDonut()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Bindings call SetValue directly, so logic placed in these accessors would be skipped.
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

        public double Radius
        {
            get { return (double)GetValue(RadiusProperty); }
            set { SetValue(RadiusProperty, value); }
        }

        public double Thickness
        {
            get { return (double)GetValue(ThicknessProperty); }
            set { SetValue(ThicknessProperty, value); }
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            UpdateText(sender);
        }

        private void TextBox_KeyUp(object sender, KeyEventArgs e)
        {

            // Key.Enter shares this enum value, so only Enter commits here.
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                UpdateText(sender);
            }
        }

        /// <summary>
        /// The sender's Text must be bound, because both branches act on its binding expression. A
        /// sender that is not a TextBox does nothing.
        /// </summary>
        private void UpdateText(object sender)
        {
            TextBox tb = sender as TextBox;
            if (tb != null)
            {
                double testVal;
                // For example, "4" is written to the source, while "x" is replaced with the
                // current bound value.
                if (double.TryParse(tb.Text, out testVal))
                {
                    tb.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                }
                else
                {
                    tb.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
                }
            }
        }

    }
}
