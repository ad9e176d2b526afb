/*
 * Code-behind for the factory-reference configuration screen, which loads its XAML in the
 * constructor and carries no other logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace Velvilia.ReferenceFileCreationWizard.Controls
{
    /// <summary>
    /// Interaction logic for ConfigureFactoryReferenceScreen.xaml
    /// </summary>
    public partial class ConfigureFactoryReferenceScreen : UserControl
    {
        public ConfigureFactoryReferenceScreen()
        {
            InitializeComponent();
        }
    }
}
