/*
 * Step screen whose code only loads its XAML layout, with no logic.
 */
using System.Windows.Controls;

namespace Velvilia.AlignmentWizard.Steps
{
    public partial class InitialCheckStep : UserControl
    {
        public InitialCheckStep()
        {
            InitializeComponent();
        }
    }
}
