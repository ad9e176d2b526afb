/*
 * A WPF user control that lets the user pick one edge of a frame with toggle buttons and exposes
 * the choice as a bindable Selection value. Each edge's click handler reads the ToggleButton that
 * raised the event and either sets Selection to that edge or clears it to NoSelection.
 * EnableSides, EnableTopBottom and RawFrame are exposed for binding beside Selection, and the two
 * flags default to true. Every property here binds two-way by default, so values written by the
 * control reach the bound source.
 */
using System;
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
    /// Interaction logic for EdgeSelectControl.xaml
    /// </summary>
    public partial class EdgeSelectControl : UserControl
    {
        public EdgeSelectControl()
        {
            InitializeComponent();
        }

        #region EnableSides

        /// <summary>
        /// Because BindsTwoWayByDefault is set, a binding in markup that gives no Mode still writes
        /// changes back to its source. The default of true applies until something binds or sets
        /// the property.
        /// </summary>
        public static readonly DependencyProperty EnableSidesProperty = DependencyProperty.Register
            (
                "EnableSides",
                typeof(bool),
                typeof(EdgeSelectControl),
                new FrameworkPropertyMetadata()
                {
                    BindsTwoWayByDefault = true,
                    DefaultValue = true,
                }
            );
        public bool EnableSides
        {
            get { return (bool)GetValue(EnableSidesProperty); }
            set { SetValue(EnableSidesProperty, value); }
        }

        #endregion EnableSides

        #region EnableTopBottom

        public static readonly DependencyProperty EnableTopBottomProperty = DependencyProperty.Register
            (
                "EnableTopBottom",
                typeof(bool),
                typeof(EdgeSelectControl),
                new FrameworkPropertyMetadata()
                {
                    BindsTwoWayByDefault = true,
                    DefaultValue = true,
                }
            );
        public bool EnableTopBottom
        {
            get { return (bool)GetValue(EnableTopBottomProperty); }
            set { SetValue(EnableTopBottomProperty, value); }
        }

        #endregion EnableTopBottom

        #region Selection

        /// <summary>
        /// No DefaultValue is given, so Selection starts at the value-type default of EdgeEnum
        /// until it is bound or set. The click handlers below are what write to it.
        /// </summary>
        public static readonly DependencyProperty SelectionProperty = DependencyProperty.Register
            (
                "Selection",
                typeof(EdgeEnum),
                typeof(EdgeSelectControl),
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
        /// With no DefaultValue, RawFrame is null until a binding or caller supplies a Frame.
        /// </summary>
        public static readonly DependencyProperty RawFrameProperty = DependencyProperty.Register
            (
                "RawFrame",
                typeof(Frame),
                typeof(EdgeSelectControl),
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

        #region EventHandler

        /// <summary>
        /// The handler uses e.Source rather than sender, and changes nothing if the source is not a
        /// ToggleButton. For example, the first click checks the button and sets Top, and a second
        /// click unchecks it and sets NoSelection.
        /// </summary>
        private void TopEdge_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton edgeButton = e.Source as ToggleButton;
            if (edgeButton != null)
            {
                // IsChecked is a nullable bool, so comparing with true treats both false and the
                // indeterminate null state as unchecked.
                if (edgeButton.IsChecked == true)
                {
                    Selection = EdgeEnum.Top;
                }
                else
                {
                    Selection = EdgeEnum.NoSelection;
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as TopEdge_Click: a checked button selects Bottom, and any
        /// other state clears to NoSelection.
        /// </summary>
        private void BottomEdge_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton edgeButton = e.Source as ToggleButton;
            if (edgeButton != null)
            {
                if (edgeButton.IsChecked == true)
                {
                    Selection = EdgeEnum.Bottom;
                }
                else
                {
                    Selection = EdgeEnum.NoSelection;
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as TopEdge_Click for the left edge.
        /// </summary>
        private void LeftEdge_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton edgeButton = e.Source as ToggleButton;
            if (edgeButton != null)
            {
                if (edgeButton.IsChecked == true)
                {
                    Selection = EdgeEnum.Left;
                }
                else
                {
                    Selection = EdgeEnum.NoSelection;
                }
            }
        }
        /// <summary>
        /// Follows the same pattern as TopEdge_Click for the right edge.
        /// </summary>
        private void RightEdge_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton edgeButton = e.Source as ToggleButton;
            if (edgeButton != null)
            {
                if (edgeButton.IsChecked == true)
                {
                    Selection = EdgeEnum.Right;
                }
                else
                {
                    Selection = EdgeEnum.NoSelection;
                }
            }
        }

        #endregion EventHandler

    }
}
