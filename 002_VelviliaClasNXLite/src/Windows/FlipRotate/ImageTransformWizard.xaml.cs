/*
 * Shows the image transform view model in a dialog window. The close command returns true, and any
 * other way of closing returns false.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Velvilia.ClasNXLite.ViewModel;

namespace Velvilia.ClasNXLite.Windows.FlipRotate
{
    public partial class ImageTransformWizard : Window
    {
        public ImageTransformWizard(ImageTransformViewModel vm)
        {
            // The data context is set before the XAML loads, so bindings find the view model at
            // once.
            this.DataContext = vm;
            InitializeComponent();
        }

        #region CommandBindings

        private void CloseWindow(object target, ExecutedRoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        #endregion

        #region Window Events

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Closing from the title bar leaves DialogResult null, and this turns it into false.
            if (DialogResult != true)
            {
                DialogResult = false;
            }
        }

        #endregion
    }
}
