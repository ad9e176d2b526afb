/*
 * Stand-in for the Xceed Extended WPF Toolkit (Xceed.Wpf.Toolkit), which is not served by the
 * package feed here. It holds only the controls this suite's XAML uses, with only the members used:
 * WatermarkTextBox (009's formula editor) and DoubleUpDown (007's light-levels screen), under the
 * toolkit's XAML namespace http://schemas.xceed.com/wpf/xaml/toolkit.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// A TextBox (the toolkit's watermark, a hint shown while the box is empty, is not set by any XAML here).
    /// </summary>
    public class WatermarkTextBox : TextBox
    {
    }

    /// <summary>
    /// A number box with up and down buttons that step Value by 1. Value binds two-way by
    /// default, and each change raises ValueChanged with the old and new values.
    /// </summary>
    public class DoubleUpDown : UserControl
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double?), typeof(DoubleUpDown),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public double? Value
        {
            get { return (double?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public static readonly RoutedEvent ValueChangedEvent =
            EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<object>), typeof(DoubleUpDown));

        public event RoutedPropertyChangedEventHandler<object> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DoubleUpDown)d).RaiseEvent(new RoutedPropertyChangedEventArgs<object>(e.OldValue, e.NewValue, ValueChangedEvent));
        }

        public DoubleUpDown()
        {
            var text = new TextBox();
            text.SetBinding(TextBox.TextProperty, new Binding("Value") { Source = this, Mode = BindingMode.TwoWay });
            var up = new RepeatButton { Content = "\u25B2", FontSize = 7 };
            up.Click += (s, e) => Value = (Value ?? 0) + 1;
            var down = new RepeatButton { Content = "\u25BC", FontSize = 7 };
            down.Click += (s, e) => Value = (Value ?? 0) - 1;

            var buttons = new UniformGrid { Columns = 1 };
            buttons.Children.Add(up);
            buttons.Children.Add(down);
            DockPanel.SetDock(buttons, Dock.Right);

            var panel = new DockPanel();
            panel.Children.Add(buttons);
            panel.Children.Add(text);
            Content = panel;
        }
    }
}
