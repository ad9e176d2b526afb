/*
 * Code-behind for the reference-acceptance screen, which does nothing beyond loading its XAML
 * through InitializeComponent in the constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace Velvilia.ReferenceFileCreationWizard.Controls
{
    /// <summary>
    /// Interaction logic for AcceptReferenceScreen.xaml
    /// </summary>
    public partial class AcceptReferenceScreen : UserControl
    {
        public AcceptReferenceScreen()
        {
            InitializeComponent();
        }
    }
}
