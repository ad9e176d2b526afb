/*
 * Code-behind for the reference-image viewing screen; the constructor loads its XAML, and the
 * class holds nothing else.
 */
using System.Windows;
using System.Windows.Controls;

namespace Velvilia.ReferenceFileCreationWizard.Controls
{
    /// <summary>
    /// Interaction logic for ViewReferenceImagesScreen.xaml
    /// </summary>
    public partial class ViewReferenceImagesScreen : UserControl
    {
        public ViewReferenceImagesScreen()
        {
            InitializeComponent();
        }
    }
}
