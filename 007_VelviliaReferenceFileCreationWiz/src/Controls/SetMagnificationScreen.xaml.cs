/*
 * Code-behind for the magnification screen; it loads its XAML through InitializeComponent and adds
 * no properties or handlers.
 */
using System.Windows;
using System.Windows.Controls;

namespace Velvilia.ReferenceFileCreationWizard.Controls
{
    /// <summary>
    /// Interaction logic for SetMagnificationScreen.xaml
    /// </summary>
    public partial class SetMagnificationScreen : UserControl
    {
        public SetMagnificationScreen()
        {
            InitializeComponent();
        }
    }
}
