/*
 * Offers a flip or rotation choice, a reset command and a raw frame as dependency properties, for
 * reuse wherever a transform is picked. All three register two-way binding by default, so a host
 * binding to Transform receives the user's pick without naming a mode.
 */
using System.Windows;
using System.Windows.Controls;
using Velvilia.WaveFrontAPI;
using Frame = Velvilia.WaveFrontAPI.Frame;
using System.Windows.Input;

namespace Velvilia.ClasNXLite.Controls.FlipRotate
{
    /// <summary>
    /// Interaction logic for TransformSelectionControl.xaml
    /// </summary>
    public partial class TransformSelectionControl : UserControl
    {
        public static readonly DependencyProperty TransformProperty = DependencyProperty.Register("Transform", typeof(TransformEnum), typeof(TransformSelectionControl), new FrameworkPropertyMetadata { BindsTwoWayByDefault = true });
        /// <summary>
        /// Unlike the matching property on Step3, the command also binds two-way by default, so any
        /// value assigned inside the control would be written back to the host's bound source.
        /// </summary>
        public static readonly DependencyProperty ResetRecommendedProperty = DependencyProperty.Register("ResetRecommended", typeof(ICommand), typeof(TransformSelectionControl), new FrameworkPropertyMetadata { BindsTwoWayByDefault = true });
        public static readonly DependencyProperty RawFrameProperty = DependencyProperty.Register("RawFrame", typeof(Frame), typeof(TransformSelectionControl), new FrameworkPropertyMetadata { BindsTwoWayByDefault = true });

        public TransformSelectionControl()
        {
            InitializeComponent();
        }

        public TransformEnum Transform
        {
            get { return (TransformEnum)GetValue(TransformProperty); }
            set { SetValue(TransformProperty, value); }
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
