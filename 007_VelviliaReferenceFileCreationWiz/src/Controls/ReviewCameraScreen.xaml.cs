using System.Windows;
using System.Windows.Controls;

namespace Velvilia.ReferenceFileCreationWizard.Controls
{
    /// <summary>
    /// Interaction logic for ReviewCameraScreen.xaml
    /// </summary>
    public partial class ReviewCameraScreen : UserControl
    {
        public ReviewCameraScreen()
        {
            InitializeComponent();
        }
    }
}
