/*
 * Forwards selection changes in the camera plugin list declared in the XAML to the ICommand bound
 * to CameraPluginSelectionChangedCommand. The host's command then handles the newly chosen plugin.
 * The command is a dependency property so a view model can provide it through binding.
 */
using Velvilia.WaveFrontAPI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace Velvilia.ReferenceFileCreationWizard.Controls
{
    /// <summary>
    /// Interaction logic for SelectCameraControl.xaml
    /// </summary>
    public partial class SelectCameraControl : UserControl
    {
        public ICommand CameraPluginSelectionChangedCommand
        {
            get { return (ICommand)GetValue(CameraPluginSelectionChangedCommandProperty); }
            set { SetValue(CameraPluginSelectionChangedCommandProperty, value); }
        }
        public static readonly DependencyProperty CameraPluginSelectionChangedCommandProperty =
            DependencyProperty.Register("CameraPluginSelectionChangedCommand", typeof(ICommand), typeof(SelectCameraControl));

        /// <summary>
        /// Executes the bound command with a null parameter and without checking CanExecute. The
        /// receiver must read the selection itself, for example from a bound SelectedItem, and a
        /// command has to be bound before the first selection change.
        /// </summary>
        private void cameraPlugins_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            CameraPluginSelectionChangedCommand.Execute(null);
        }

        public SelectCameraControl()
        {
            InitializeComponent();
        }
    }
}
