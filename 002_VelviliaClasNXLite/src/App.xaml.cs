/*
 * Start of the program: the licence check runs first. Without a valid licence the activation window
 * opens modally, and the program goes on only when activation succeeds (every other way out of that
 * window shuts the program down). Then the main window is created with its view model and shown.
 */
using System.Windows;
using Velvilia.ClasNXLite.Utility;
using Velvilia.ClasNXLite.ViewModel;
using Velvilia.ClasNXLite.Windows;

namespace Velvilia.ClasNXLite
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // The activation window must not become the main window or end the program when it closes.
            ShutdownMode = ShutdownMode.OnExplicitShutdown;

            LicenseInfo licInfo = Licensing.CheckForLicense();
            if (!licInfo.LicenseValid)
            {
                LicenseActivation activation = new LicenseActivation { DataContext = new LicenseViewModel() };
                if (activation.ShowDialog() != true)
                    return;
            }

            MainWindow main = new MainWindow { DataContext = new MainWindowViewModel() };
            MainWindow = main;
            ShutdownMode = ShutdownMode.OnMainWindowClose;
            main.Show();
        }
    }
}
