/*
 * Passes value changes of the integration-time input declared in the XAML to the ICommand that the
 * host binds to IntegrationTimeChangedCommand. The logic that reacts to the change therefore lives
 * outside this control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Velvilia.ReferenceFileCreationWizard.Controls
{
    /// <summary>
    /// Interaction logic for LightLevelsScreen.xaml
    /// </summary>
    public partial class LightLevelsScreen : UserControl
    {
        public ICommand IntegrationTimeChangedCommand
        {
            get { return (ICommand)GetValue(IntegrationTimeChangedCommandProperty); }
            set { SetValue(IntegrationTimeChangedCommandProperty, value); }
        }
        public static readonly DependencyProperty IntegrationTimeChangedCommandProperty =
            DependencyProperty.Register("IntegrationTimeChangedCommand", typeof(ICommand), typeof(LightLevelsScreen));

        public LightLevelsScreen()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Wired from the XAML. It runs the bound command with a null parameter and does not check
        /// CanExecute, so a command must be bound before the value first changes.
        /// </summary>
        private void integrationTime_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            IntegrationTimeChangedCommand.Execute(null);
        }
    }
}
