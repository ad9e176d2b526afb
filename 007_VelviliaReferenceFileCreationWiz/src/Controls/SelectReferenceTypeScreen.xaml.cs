/*
 * Code-behind for the reference-type selection screen; the constructor loads its XAML, and no
 * other behaviour is defined.
 */
using System.Windows;
using System.Windows.Controls;

namespace Velvilia.ReferenceFileCreationWizard.Controls
{
    /// <summary>
    /// Interaction logic for SelectReferenceTypeScreen.xaml
    /// </summary>
    public partial class SelectReferenceTypeScreen : UserControl
    {
        public SelectReferenceTypeScreen()
        {
            InitializeComponent();
        }
    }
}
