/*
 * Code-behind for the centroid-discovery settings screen; its sole work is loading the XAML markup
 * when the control is constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace Velvilia.ReferenceFileCreationWizard.Controls
{
    /// <summary>
    /// Interaction logic for CentroidDiscoverySettingsScreen.xaml
    /// </summary>
    public partial class CentroidDiscoverySettingsScreen : UserControl
    {
        public CentroidDiscoverySettingsScreen()
        {
            InitializeComponent();
        }
    }
}
