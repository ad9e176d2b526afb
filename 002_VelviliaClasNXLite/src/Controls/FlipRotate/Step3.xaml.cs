/*
 * Exposes a flip or rotation choice, a directions string, a reset command and a raw frame as
 * dependency properties for a wizard step to bind to. Transform and RawFrame bind two-way by
 * default, so a change made in the panel flows back to the host; DirectionsText and
 * ResetRecommended use default metadata and so bind one-way unless a binding asks otherwise.
 */
using System.Windows;
using System.Windows.Controls;
using Velvilia.WaveFrontAPI;
using Frame = Velvilia.WaveFrontAPI.Frame;
using System.Windows.Input;

namespace Velvilia.ClasNXLite.Controls.FlipRotate
{
    /// <summary>
    /// Interaction logic for Step3.xaml
    /// </summary>
    public partial class Step3 : UserControl
    {
        public static readonly DependencyProperty TransformProperty = DependencyProperty.Register("Transform", typeof(TransformEnum), typeof(Step3), new FrameworkPropertyMetadata { BindsTwoWayByDefault = true });
        public static readonly DependencyProperty DirectionsTextProperty = DependencyProperty.Register("DirectionsText", typeof(string), typeof(Step3));
        /// <summary>
        /// The panel stores whatever command the host supplies; being a reference-type property
        /// with no default, it is null until one is bound or set.
        /// </summary>
        public static readonly DependencyProperty ResetRecommendedProperty = DependencyProperty.Register("ResetRecommended", typeof(ICommand), typeof(Step3));
        public static readonly DependencyProperty RawFrameProperty = DependencyProperty.Register("RawFrame", typeof(Frame), typeof(Step3), new FrameworkPropertyMetadata { BindsTwoWayByDefault = true });

        public Step3()
        {
            InitializeComponent();
        }

        public TransformEnum Transform
        {
            get { return (TransformEnum)GetValue(TransformProperty); }
            set { SetValue(TransformProperty, value); }
        }

        public string DirectionsText
        {
            get { return (string)GetValue(DirectionsTextProperty); }
            set { SetValue(DirectionsTextProperty, value); }
        }

        public ICommand ResetRecommended
        {
            get { return (ICommand)GetValue(ResetRecommendedProperty); }
            set { SetValue(ResetRecommendedProperty, value); }
        }

        public Frame RawFrame
        {
            get { return (Frame)GetValue(RawFrameProperty); }
            set { SetValue(RawFrameProperty, value); }
        }
    }
}
