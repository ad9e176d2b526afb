/*
 * Code-behind for the reference-adjustment screen; the constructor loads its XAML, and the class
 * adds no state or handlers.
 */
using System.Windows;
using System.Windows.Controls;

namespace Velvilia.ReferenceFileCreationWizard.Controls
{
    /// <summary>
    /// Interaction logic for ReferenceAdjustmentScreen.xaml
    /// </summary>
    public partial class ReferenceAdjustmentScreen : UserControl
    {
        public ReferenceAdjustmentScreen()
        {
            InitializeComponent();
        }
    }
}
