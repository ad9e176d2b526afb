/*
 * Closing this window through its Close button or the system close command runs Window_Closing.
 * That handler reads the LicenseViewModel from DataContext and either runs its exit command or
 * sets DialogResult to true, depending on LicModel.ActivationSuccessful.
 */
using Velvilia.ClasNXLite.ViewModel;
using System.ComponentModel;

namespace Velvilia.ClasNXLite.Windows
{
    /// <summary>
    /// Interaction logic for LicenseActivation.xaml
    /// </summary>
    public partial class LicenseActivation : System.Windows.Window
    {
        public LicenseActivation()
        {
            InitializeComponent();
        }

        private void CloseWindow(object target, System.Windows.Input.ExecutedRoutedEventArgs e)
        {

            Close();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            LicenseViewModel vm = DataContext as LicenseViewModel;
            // When DataContext is not a LicenseViewModel, the window closes without acting and
            // without setting DialogResult.
            if (vm != null)
            {
                if (vm.LicModel.ActivationSuccessful == false)
                {
                    vm.ExitCommand.Execute(null);
                }
                else
                    DialogResult = true;
            }
           
        }
    }


}
