/*
 * Frame of the wizard inside MainWindow: a Grid holding a ContentControl that shows the view model's
 * ActionPanel (the steps with Back/Next). The view model's Finish walks up this chain to the window
 * (ActionPanel, ContentControl, Grid, WizardControl, Grid, MainWindow), so the layout stays as it is.
 */
using System.Windows.Controls;

namespace Velvilia.AlignmentWizard
{
    public partial class WizardControl : UserControl
    {
        public WizardControl()
        {
            InitializeComponent();
        }
    }
}
