/*
 * Code-behind for the window-creation screen, which only loads its XAML through
 * InitializeComponent and holds no state or logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace Velvilia.ReferenceFileCreationWizard.Controls
{
    /// <summary>
    /// Interaction logic for WindowCreationScreen.xaml
    /// </summary>
    public partial class WindowCreationScreen : UserControl
    {
        public WindowCreationScreen()
        {
            InitializeComponent();
        }
    }
}
