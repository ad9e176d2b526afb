/*
 * Exposes an image-edge choice, two flags that enable the side and top/bottom choices, and a raw
 * frame as dependency properties, so a host can bind wizard state into this panel and read the
 * user's choice back. Each CLR property only wraps GetValue and SetValue, so the markup's bindings
 * and the host read and write the same stored values.
 */
using System.Windows;
using System.Windows.Controls;
using Velvilia.ClasNXLite.Enums;
using Velvilia.WaveFrontAPI;
using Frame = Velvilia.WaveFrontAPI.Frame;

namespace Velvilia.ClasNXLite.Controls.FlipRotate
{
    /// <summary>
    /// Interaction logic for Step2.xaml
    /// </summary>
    public partial class Step2 : UserControl
    {
        /// <summary>
        /// Registered with two-way binding by default, so a host binding on Selection is updated
        /// when the panel changes it, without the host setting Mode explicitly.
        /// </summary>
        public static readonly DependencyProperty SelectionProperty = DependencyProperty.Register("Selection", typeof(EdgeEnum), typeof(Step2), new FrameworkPropertyMetadata { BindsTwoWayByDefault = true });
        /// <summary>
        /// Both enable flags start true, so every edge choice is available until a host binds or
        /// sets them otherwise.
        /// </summary>
        public static readonly DependencyProperty EnableSidesProperty = DependencyProperty.Register("EnableSides", typeof(bool), typeof(Step2), new FrameworkPropertyMetadata { BindsTwoWayByDefault = true, DefaultValue = true });
        public static readonly DependencyProperty EnableTopBottomProperty = DependencyProperty.Register("EnableTopBottom", typeof(bool), typeof(Step2), new FrameworkPropertyMetadata { BindsTwoWayByDefault = true, DefaultValue = true });
        public static readonly DependencyProperty RawFrameProperty = DependencyProperty.Register("RawFrame", typeof(Frame), typeof(Step2), new FrameworkPropertyMetadata { BindsTwoWayByDefault = true });

        public Step2()
        {
            InitializeComponent();
        }

        public EdgeEnum Selection
        {
            get { return (EdgeEnum)GetValue(SelectionProperty); }
            set { SetValue(SelectionProperty, value); }
        }

        public bool EnableSides
        {
            get { return (bool)GetValue(EnableSidesProperty); }
            set { SetValue(EnableSidesProperty, value); }
        }

        public bool EnableTopBottom
        {
            get { return (bool)GetValue(EnableTopBottomProperty); }
            set { SetValue(EnableTopBottomProperty, value); }
        }

        public Frame RawFrame
        {
            get { return (Frame)GetValue(RawFrameProperty); }
            set { SetValue(RawFrameProperty, value); }
        }
    }
}
