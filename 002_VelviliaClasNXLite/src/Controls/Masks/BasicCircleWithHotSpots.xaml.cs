/*
 * Shows and edits the numeric settings of a circular mask with up to five hotspots: a centre, a
 * radius, a hotspot count, and an X, Y and radius value for each of five numbered slots. Each
 * value is a two-way dependency property, so a host binding reads it and receives the user's
 * edits. Typed text is validated only when an input field loses focus or Enter is released, and
 * both events go through one shared routine. Text that parses as a double is pushed through its
 * binding to the source. Any other text is discarded and replaced by the source's current value.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Velvilia.ClasNXLite.Controls.Masks
{
    /// <summary>
    /// Interaction logic for BasicCircleWithHotSpots.xaml
    /// </summary>
    public partial class BasicCircleWithHotSpots : UserControl
    {
        /// <summary>
        /// No default, change callback or validation is set, so the value starts at 0.0 and any
        /// double the binding supplies is stored unchanged, including negatives.
        /// BindsTwoWayByDefault makes a binding without an explicit Mode run TwoWay, so edits made
        /// in this control flow back to the host's property.
        /// </summary>
        public static readonly DependencyProperty CenterXProperty = DependencyProperty.Register(name: "CenterX", propertyType: typeof(double), ownerType: typeof(BasicCircleWithHotSpots),
                                                                                                typeMetadata: new FrameworkPropertyMetadata
                                                                                                {
                                                                                                    BindsTwoWayByDefault = true
                                                                                                });

        /// <summary>
        /// Registered the same way as CenterX, and read together with it as one centre point.
        /// </summary>
        public static readonly DependencyProperty CenterYProperty = DependencyProperty.Register(name: "CenterY", propertyType: typeof(double), ownerType: typeof(BasicCircleWithHotSpots),
                                                                                                typeMetadata: new FrameworkPropertyMetadata
                                                                                                {
                                                                                                    BindsTwoWayByDefault = true
                                                                                                });

        /// <summary>
        /// Nothing here keeps the value positive; a zero or negative radius is stored as given.
        /// </summary>
        public static readonly DependencyProperty RadiusProperty = DependencyProperty.Register(name: "Radius", propertyType: typeof(double), ownerType: typeof(BasicCircleWithHotSpots),
                                                                                               typeMetadata: new FrameworkPropertyMetadata
                                                                                               {
                                                                                                   BindsTwoWayByDefault = true
                                                                                               });

        /// <summary>
        /// This is the only int property, with a default of 0. Nothing in this class limits it to
        /// the five slots or decides from it which slots are in use. The shared text check accepts
        /// any double, so a bound field must convert that text to int itself.
        /// </summary>
        public static readonly DependencyProperty NumberHotspotsProperty = DependencyProperty.Register(name: "NumberHotspots", propertyType: typeof(int), ownerType: typeof(BasicCircleWithHotSpots),
                                                                                               typeMetadata: new FrameworkPropertyMetadata
                                                                                               {
                                                                                                   BindsTwoWayByDefault = true
                                                                                               });

        /// <summary>
        /// The slot number links one value from each group: HotspotX1 goes with HotspotY1 and
        /// HotspotRad1, and so on up to 5. The five X registrations differ only in name and slot.
        /// </summary>
        public static readonly DependencyProperty HotspotX1Property = DependencyProperty.Register(name: "HotspotX1", propertyType: typeof(double), ownerType: typeof(BasicCircleWithHotSpots),
                                                                                               typeMetadata: new FrameworkPropertyMetadata
                                                                                               {
                                                                                                   BindsTwoWayByDefault = true
                                                                                               });

        public static readonly DependencyProperty HotspotX2Property = DependencyProperty.Register(name: "HotspotX2", propertyType: typeof(double), ownerType: typeof(BasicCircleWithHotSpots),
                                                                                               typeMetadata: new FrameworkPropertyMetadata
                                                                                               {
                                                                                                   BindsTwoWayByDefault = true
                                                                                               });

        public static readonly DependencyProperty HotspotX3Property = DependencyProperty.Register(name: "HotspotX3", propertyType: typeof(double), ownerType: typeof(BasicCircleWithHotSpots),
                                                                                               typeMetadata: new FrameworkPropertyMetadata
                                                                                               {
                                                                                                   BindsTwoWayByDefault = true
                                                                                               });

        public static readonly DependencyProperty HotspotX4Property = DependencyProperty.Register(name: "HotspotX4", propertyType: typeof(double), ownerType: typeof(BasicCircleWithHotSpots),
                                                                                               typeMetadata: new FrameworkPropertyMetadata
                                                                                               {
                                                                                                   BindsTwoWayByDefault = true
                                                                                               });

        public static readonly DependencyProperty HotspotX5Property = DependencyProperty.Register(name: "HotspotX5", propertyType: typeof(double), ownerType: typeof(BasicCircleWithHotSpots),
                                                                                               typeMetadata: new FrameworkPropertyMetadata
                                                                                               {
                                                                                                   BindsTwoWayByDefault = true
                                                                                               });



        /// <summary>
        /// These are the Y coordinates of slots 1 to 5, registered like the X group with the same
        /// two-way default and 0.0 start.
        /// </summary>
        public static readonly DependencyProperty HotspotY1Property = DependencyProperty.Register(name: "HotspotY1", propertyType: typeof(double), ownerType: typeof(BasicCircleWithHotSpots),
                                                                                               typeMetadata: new FrameworkPropertyMetadata
                                                                                               {
                                                                                                   BindsTwoWayByDefault = true
                                                                                               });

        public static readonly DependencyProperty HotspotY2Property = DependencyProperty.Register(name: "HotspotY2", propertyType: typeof(double), ownerType: typeof(BasicCircleWithHotSpots),
                                                                                               typeMetadata: new FrameworkPropertyMetadata
                                                                                               {
                                                                                                   BindsTwoWayByDefault = true
                                                                                               });

        public static readonly DependencyProperty HotspotY3Property = DependencyProperty.Register(name: "HotspotY3", propertyType: typeof(double), ownerType: typeof(BasicCircleWithHotSpots),
                                                                                               typeMetadata: new FrameworkPropertyMetadata
                                                                                               {
                                                                                                   BindsTwoWayByDefault = true
                                                                                               });

        public static readonly DependencyProperty HotspotY4Property = DependencyProperty.Register(name: "HotspotY4", propertyType: typeof(double), ownerType: typeof(BasicCircleWithHotSpots),
                                                                                               typeMetadata: new FrameworkPropertyMetadata
                                                                                               {
                                                                                                   BindsTwoWayByDefault = true
                                                                                               });

        public static readonly DependencyProperty HotspotY5Property = DependencyProperty.Register(name: "HotspotY5", propertyType: typeof(double), ownerType: typeof(BasicCircleWithHotSpots),
                                                                                               typeMetadata: new FrameworkPropertyMetadata
                                                                                               {
                                                                                                   BindsTwoWayByDefault = true
                                                                                               });



        /// <summary>
        /// These are the sizes of slots 1 to 5. As with the main Radius, any double, including zero
        /// or a negative number, is stored unchanged.
        /// </summary>
        public static readonly DependencyProperty HotspotRad1Property = DependencyProperty.Register(name: "HotspotRad1", propertyType: typeof(double), ownerType: typeof(BasicCircleWithHotSpots),
                                                                                               typeMetadata: new FrameworkPropertyMetadata
                                                                                               {
                                                                                                   BindsTwoWayByDefault = true
                                                                                               });

        public static readonly DependencyProperty HotspotRad2Property = DependencyProperty.Register(name: "HotspotRad2", propertyType: typeof(double), ownerType: typeof(BasicCircleWithHotSpots),
                                                                                               typeMetadata: new FrameworkPropertyMetadata
                                                                                               {
                                                                                                   BindsTwoWayByDefault = true
                                                                                               });

        public static readonly DependencyProperty HotspotRad3Property = DependencyProperty.Register(name: "HotspotRad3", propertyType: typeof(double), ownerType: typeof(BasicCircleWithHotSpots),
                                                                                               typeMetadata: new FrameworkPropertyMetadata
                                                                                               {
                                                                                                   BindsTwoWayByDefault = true
                                                                                               });

        public static readonly DependencyProperty HotspotRad4Property = DependencyProperty.Register(name: "HotspotRad4", propertyType: typeof(double), ownerType: typeof(BasicCircleWithHotSpots),
                                                                                               typeMetadata: new FrameworkPropertyMetadata
                                                                                               {
                                                                                                   BindsTwoWayByDefault = true
                                                                                               });

        public static readonly DependencyProperty HotspotRad5Property = DependencyProperty.Register(name: "HotspotRad5", propertyType: typeof(double), ownerType: typeof(BasicCircleWithHotSpots),
                                                                                               typeMetadata: new FrameworkPropertyMetadata
                                                                                               {
                                                                                                   BindsTwoWayByDefault = true
                                                                                               });


        /// <summary>
        /// InitializeComponent builds the visual tree and links its event handlers, so it must run
        /// before any text event can reach this class.
        /// </summary>
        public BasicCircleWithHotSpots()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The wrapper is kept to GetValue and SetValue because WPF bindings and styles call those
        /// directly and skip this accessor. Logic added here would therefore not run for bound
        /// updates.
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

        /// <summary>
        /// The cast must match the int type registered above, or reading this property throws an
        /// InvalidCastException.
        /// </summary>
        public int NumberHotspots
        {
            get { return (int)GetValue(NumberHotspotsProperty); }
            set { SetValue(NumberHotspotsProperty, value); }
        }

        /// <summary>
        /// The slot wrappers below follow one pattern, each pairing with the registration of the
        /// same slot number.
        /// </summary>
        public double HotspotX1
        {
            get { return (double)GetValue(HotspotX1Property); }
            set { SetValue(HotspotX1Property, value); }
        }

        public double HotspotX2
        {
            get { return (double)GetValue(HotspotX2Property); }
            set { SetValue(HotspotX2Property, value); }
        }

        public double HotspotX3
        {
            get { return (double)GetValue(HotspotX3Property); }
            set { SetValue(HotspotX3Property, value); }
        }

        public double HotspotX4
        {
            get { return (double)GetValue(HotspotX4Property); }
            set { SetValue(HotspotX4Property, value); }
        }

        public double HotspotX5
        {
            get { return (double)GetValue(HotspotX5Property); }
            set { SetValue(HotspotX5Property, value); }
        }

        public double HotspotY1
        {
            get { return (double)GetValue(HotspotY1Property); }
            set { SetValue(HotspotY1Property, value); }
        }

        public double HotspotY2
        {
            get { return (double)GetValue(HotspotY2Property); }
            set { SetValue(HotspotY2Property, value); }
        }

        public double HotspotY3
        {
            get { return (double)GetValue(HotspotY3Property); }
            set { SetValue(HotspotY3Property, value); }
        }

        public double HotspotY4
        {
            get { return (double)GetValue(HotspotY4Property); }
            set { SetValue(HotspotY4Property, value); }
        }

        public double HotspotY5
        {
            get { return (double)GetValue(HotspotY5Property); }
            set { SetValue(HotspotY5Property, value); }
        }

        public double HotspotRad1
        {
            get { return (double)GetValue(HotspotRad1Property); }
            set { SetValue(HotspotRad1Property, value); }
        }

        public double HotspotRad2
        {
            get { return (double)GetValue(HotspotRad2Property); }
            set { SetValue(HotspotRad2Property, value); }
        }

        public double HotspotRad3
        {
            get { return (double)GetValue(HotspotRad3Property); }
            set { SetValue(HotspotRad3Property, value); }
        }

        public double HotspotRad4
        {
            get { return (double)GetValue(HotspotRad4Property); }
            set { SetValue(HotspotRad4Property, value); }
        }

        public double HotspotRad5
        {
            get { return (double)GetValue(HotspotRad5Property); }
            set { SetValue(HotspotRad5Property, value); }
        }
        
        /// <summary>
        /// Leaving a field is one of the two moments when typed text is committed or rolled back.
        /// Text that is still being typed is not checked while the field keeps focus.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            UpdateText(sender);
        }

        /// <summary>
        /// KeyUp fires after the key is released, so the value is committed once per press, even if
        /// the key is held down.
        /// </summary>
        private void TextBox_KeyUp(object sender, KeyEventArgs e)
        {

            // Key.Return and Key.Enter are the same enum value, so this matches only the Enter
            // key. Any other key leaves the text uncommitted until the field loses focus.
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                UpdateText(sender);
            }
        }

        /// <summary>
        /// Both commit paths end here, so the accept-or-revert rule is defined once for every field
        /// in the control. The sender's Text property must have a binding, because both branches
        /// act on its binding expression.
        /// </summary>
        private void UpdateText(object sender)
        {
            // The as-cast turns a sender that is not a TextBox into null, and such a sender is
            // ignored.
            TextBox tb = sender as TextBox;
            if (tb != null)
            {
                double testVal;
                // The parse only decides which branch runs, and the parsed number is not used; the
                // binding does its own conversion from the text. The current culture is used, so
                // "12.5" passes where the decimal separator is a dot, while "abc" or empty text
                // fails.
                if (double.TryParse(tb.Text, out testVal))
                {
                    // UpdateSource converts the text and writes it to the bound source. For
                    // example, "12.5" in a CenterX field sets CenterX to 12.5.
                    tb.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                }
                else
                {
                    // UpdateTarget reads the source's current value back into Text, replacing the
                    // rejected text. For example, "abc" typed over 3 shows 3 again and leaves the
                    // source unchanged.
                    tb.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
                }
            }
        }
     
    }
}
