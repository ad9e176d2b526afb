/*
 * Code-behind for the main window that forwards two UI events to commands on its view model:
 * closing runs the exit command, and any combo-box selection change runs the rescale command.
 */
using System.Windows;
using System.Windows.Controls;

using Velvilia.ClasNXLite.ViewModel;

namespace Velvilia.ClasNXLite
{
   /// <summary>
   /// Interaction logic for MainWindow.xaml
   /// </summary>
   public partial class MainWindow : Window
   {
      public MainWindow()
      {
         this.InitializeComponent();

      }

      /// <summary>
      /// e.Cancel is never set, so the window always closes after the command runs.
      /// </summary>
      private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
      {
         var mainDataContext = this.DataContext as MainWindowViewModel;
         if (mainDataContext != null)
         {
            mainDataContext.ExitCommand.Execute(null);
         }
      }

      private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
      {
         //handle data context and data values being initialized at different times
         var mainDataContext = this.DataContext as MainWindowViewModel;
         if (mainDataContext != null && mainDataContext.ReScaleDVACommand != null)
         {
            mainDataContext.ReScaleDVACommand.Execute(null);
         }
      }
   }
}
