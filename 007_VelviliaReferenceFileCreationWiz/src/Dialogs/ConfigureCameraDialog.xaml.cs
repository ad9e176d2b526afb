/*
 * A window that only loads the components declared in its XAML and has no logic of its own.
 */
using System.Windows;
using Velvilia.WaveFrontAPI;

namespace Velvilia.ReferenceFileCreationWizard.Dialogs
{
    /// <summary>
    /// Interaction logic for ConfigureCameraDialog.xaml
    /// </summary>
    public partial class ConfigureCameraDialog : Window
    {
        public ConfigureCameraDialog()
        {
            InitializeComponent();
        }
    }
}
