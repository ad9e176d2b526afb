/*
 * Holds frame-averaging options for binding and turns every change to them into a single toggling
 * flag that a host can watch. The active, expanded, selected-option and average-size properties
 * share one change callback, which flips FrameAvgChanged; because that flag binds two-way by
 * default, each flip is pushed out to whatever the host bound it to. The list of options has no
 * callback, so replacing it raises no signal.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Velvilia.ClasNXLite.Controls
{
    /// <summary>
    /// Interaction logic for FrameAveragingSettings.xaml
    /// </summary>
    public partial class FrameAveragingSettings : UserControl
    {
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register("IsActive", typeof(bool), typeof(FrameAveragingSettings), new FrameworkPropertyMetadata { BindsTwoWayByDefault = true, PropertyChangedCallback = OnValuePropertyChanged});
        public static readonly DependencyProperty ExpandedProperty = DependencyProperty.Register("Expanded", typeof(bool), typeof(FrameAveragingSettings), new FrameworkPropertyMetadata { BindsTwoWayByDefault = true, PropertyChangedCallback = OnValuePropertyChanged});
        public static readonly DependencyProperty AveragingOptionsProperty = DependencyProperty.Register("AveragingOptions", typeof(ObservableCollection<string>), typeof(FrameAveragingSettings));
        public static readonly DependencyProperty SelectedAveragingOptionProperty = DependencyProperty.Register("SelectedAveragingOption", typeof(string), typeof(FrameAveragingSettings), new FrameworkPropertyMetadata { BindsTwoWayByDefault = true, PropertyChangedCallback = OnValuePropertyChanged});
        public static readonly DependencyProperty FrameAverageSizeProperty = DependencyProperty.Register("FrameAverageSize", typeof(int), typeof(FrameAveragingSettings), new FrameworkPropertyMetadata { BindsTwoWayByDefault = true, PropertyChangedCallback = OnValuePropertyChanged});
        /// <summary>
        /// Its value carries no meaning, only its changes do: a host should react to any change
        /// rather than to true or false. It has no callback of its own, so flipping it cannot
        /// trigger another flip.
        /// </summary>
        public static readonly DependencyProperty FrameAvgChangedProperty = DependencyProperty.Register("FrameAvgChanged", typeof(bool), typeof(FrameAveragingSettings), new FrameworkPropertyMetadata { BindsTwoWayByDefault = true });
        
        public FrameAveragingSettings()
        {
            InitializeComponent();
        }

        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        public bool Expanded
        {
            get { return (bool)GetValue(ExpandedProperty); }
            set { SetValue(ExpandedProperty, value); }
        }

        public ObservableCollection<string> AveragingOptions
        {
            get { return (ObservableCollection<string>)GetValue(AveragingOptionsProperty); }
            set { SetValue(AveragingOptionsProperty, value); }
        }

        public string SelectedAveragingOption
        {
            get { return (string)GetValue(SelectedAveragingOptionProperty); }
            set { SetValue(SelectedAveragingOptionProperty, value); }
        }

        public int FrameAverageSize
        {
            get { return (int)GetValue(FrameAverageSizeProperty); }
            set { SetValue(FrameAverageSizeProperty, value); }
        }

        public bool FrameAvgChanged
        {
            get { return (bool)GetValue(FrameAvgChangedProperty); }
            set { SetValue(FrameAvgChangedProperty, value); }
        }

        /// <summary>
        /// Toggling rather than setting true means repeated changes still register; for example,
        /// changing FrameAverageSize from 4 to 8 and then Expanded from false to true turns the
        /// flag from false to true and back to false, and each step is a separate change to bound
        /// listeners.
        /// </summary>
        private void FlipChanged()
        {
            FrameAvgChanged = !FrameAvgChanged;
        }

        /// <summary>
        /// WPF calls this only when the stored value actually differs, so assigning a property its
        /// current value sends no signal.
        /// </summary>
        private static void OnValuePropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            FrameAveragingSettings fasControl = dependencyObject as FrameAveragingSettings;
            if (fasControl != null)
            {
                fasControl.FlipChanged();
            }
        }
    }
}
