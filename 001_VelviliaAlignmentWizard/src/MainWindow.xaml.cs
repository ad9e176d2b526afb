/*
 * The alignment wizard's window. It takes the API instance from its host, creates the wizard's view model on it
 * and shows the WizardControl (which holds the view model's ActionPanel). Closing the window, by Finish or
 * otherwise, shuts the view model down: the measurement timer stops and the API events are released.
 */
using System.ComponentModel;
using System.Windows;

namespace Velvilia.AlignmentWizard
{
    public partial class MainWindow : Window
    {
        private AlignmentViewModel _ViewModel;

        public MainWindow(WaveFrontAPI.WaveFrontAPI wfAPI)
        {
            InitializeComponent();
            _ViewModel = new AlignmentViewModel(wfAPI);
            DataContext = _ViewModel;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            _ViewModel.Shutdown();
        }
    }
}
