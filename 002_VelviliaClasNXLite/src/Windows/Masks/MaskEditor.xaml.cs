/*
 * Shows a mask editor window over a MaskViewModel given by the caller, and has that view model
 * clean up once the window has closed.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Velvilia.ClasNXLite.ViewModel;

namespace Velvilia.ClasNXLite.Windows.Masks
{
    /// <summary>
    /// Interaction logic for MaskEditor.xaml
    /// </summary>
    public partial class MaskEditor : Window
    {
        public MaskEditor(MaskViewModel vm)
        {
            // Set before the XAML loads so that bindings find the view model at once.
            this.DataContext = vm;
            InitializeComponent();
        }

        private void CloseWindow(object target, ExecutedRoutedEventArgs e)
        {
            Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            ((MaskViewModel)DataContext).Cleanup();
        }
    }
}
