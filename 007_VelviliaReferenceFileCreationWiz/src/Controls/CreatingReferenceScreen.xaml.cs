/*
 * Code-behind for the creating-reference screen; the constructor loads its XAML, and nothing else
 * runs in this class.
 */
using System.Windows;
using System.Windows.Controls;

namespace Velvilia.ReferenceFileCreationWizard.Controls
{
    /// <summary>
    /// Interaction logic for CreatingReferenceScreen.xaml
    /// </summary>
    public partial class CreatingReferenceScreen : UserControl
    {
        public CreatingReferenceScreen()
        {
            InitializeComponent();
        }
    }
}
