/*
 * Code-behind for the image-acceptance screen; the constructor only loads its XAML and adds no
 * behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace Velvilia.ReferenceFileCreationWizard.Controls
{
    /// <summary>
    /// Interaction logic for AcceptImageScreen.xaml
    /// </summary>
    public partial class AcceptImageScreen : UserControl
    {
        public AcceptImageScreen()
        {
            InitializeComponent();
        }
    }
}
