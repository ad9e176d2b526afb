/*
 * Hosts the expert reference creator, taking its view model as DataContext; on closing it calls
 * that model's Cleanup and cancels the close when Cleanup returns false.
 */
using System.Windows;
using Velvilia.ClasNXLite.ViewModel;
using Velvilia.WavefrontToolkit.Utility;
using System.ComponentModel;

namespace Velvilia.ClasNXLite.Windows
{
    public partial class ExpertReferenceCreator : Window
    {
        public ExpertReferenceCreator(ExpertReferenceCreatorViewModel vm)
        {
            this.InitializeComponent();
            this.DataContext = vm;
        }

        void Window_Closing(object sender, CancelEventArgs e)
        {
            ExpertReferenceCreatorViewModel vm = (ExpertReferenceCreatorViewModel)DataContext;

            bool cleanedUp = vm.Cleanup();
            if (!cleanedUp)
            {
                e.Cancel = true;
            }
        }
    }
}
