/*
 * Shows a message to the user in a modal message box owned by the application's active window (or
 * its main window), on the UI thread whichever thread the caller is on.
 */
using System.Linq;
using System.Windows;

namespace Velvilia.WavefrontToolkit.Utility
{
    public static class MessageReporting
    {
        /// <summary>
        /// Shows the message with an OK button.
        /// </summary>
        public static MessageBoxResult ShowModalMessageBox(string message)
        {
            return ShowModalMessageBox(message, MessageBoxButton.OK);
        }

        /// <summary>
        /// Shows the message with the given buttons and returns the one the user chose.
        /// </summary>
        public static MessageBoxResult ShowModalMessageBox(string message, MessageBoxButton buttons)
        {
            Application application = Application.Current;
            if (application == null)
            {
                return MessageBox.Show(message, string.Empty, buttons);
            }

            return application.Dispatcher.Invoke(() =>
            {
                Window owner = application.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? application.MainWindow;
                return owner == null
                    ? MessageBox.Show(message, string.Empty, buttons)
                    : MessageBox.Show(owner, message, owner.Title, buttons);
            });
        }
    }
}
