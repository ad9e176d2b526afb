/*
 * A user control for one step of the flip and rotate flow that only loads its markup and exposes a
 * selected edge and a frame as bindable properties. Both properties bind two-way by default, so
 * values changed inside the control flow back to the bound source.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Velvilia.WaveFrontAPI;
using Frame = Velvilia.WaveFrontAPI.Frame;
using Velvilia.WaveFrontAPI.Enums;
using Velvilia.WaveFrontAPI.Interfaces;
using System.Windows.Controls.Primitives;
using Velvilia.ClasNXLite.Enums;

namespace Velvilia.ClasNXLite.Controls.FlipRotate
{
    /// <summary>
    /// Interaction logic for Step1.xaml
    /// </summary>
    public partial class Step1 : UserControl
    {
        public Step1()
        {
            InitializeComponent();
        }

        #region Selection

        /// <summary>
        /// No DefaultValue is given, so Selection holds the value-type default of EdgeEnum until it
        /// is bound. Two-way binding lets edits made inside the control reach the source.
        /// </summary>
        public static readonly DependencyProperty SelectionProperty = DependencyProperty.Register
            (
                "Selection",
                typeof(EdgeEnum),
                typeof(Step1),
                new FrameworkPropertyMetadata()
                {
                    BindsTwoWayByDefault = true
                }
            );
        public EdgeEnum Selection
        {
            get { return (EdgeEnum)GetValue(SelectionProperty); }
            set { SetValue(SelectionProperty, value); }
        }

        #endregion Selection

        #region RawFrame

        /// <summary>
        /// With no DefaultValue, RawFrame stays null until a Frame is bound or assigned.
        /// </summary>
        public static readonly DependencyProperty RawFrameProperty = DependencyProperty.Register
            (
                "RawFrame",
                typeof(Frame),
                typeof(Step1),
                new FrameworkPropertyMetadata()
                {
                    BindsTwoWayByDefault = true
                }
            );

        public Frame RawFrame
        {
            get { return (Frame)GetValue(RawFrameProperty); }
            set { SetValue(RawFrameProperty, value); }
        }


        #endregion RawFrame
    }
}
