/*
 * Code-behind for the light-levels command wrapper control; it only loads its XAML and defines no
 * properties or handlers here.
 */
using System.Windows;
using System.Windows.Controls;

namespace Velvilia.ReferenceFileCreationWizard.Controls
{
    /// <summary>
    /// Interaction logic for LightLevelsControlCommandWrapper.xaml
    /// </summary>
    public partial class LightLevelsControlCommandWrapper : UserControl
    {
        public LightLevelsControlCommandWrapper()
        {
            InitializeComponent();
        }
    }
}
