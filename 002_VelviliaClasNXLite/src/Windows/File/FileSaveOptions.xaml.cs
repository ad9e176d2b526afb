/*
 * An options window for saving that reports its closing through a bindable command. CloseWindow, a
 * command handler, calls Close, and the Closing event then runs WindowClosedCommand.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using Velvilia.WaveFrontAPI;
using Velvilia.WaveFrontAPI.Enums;
using Velvilia.WaveFrontAPI.Interfaces;

namespace Velvilia.ClasNXLite.Windows.File
{
    /// <summary>
    /// Interaction logic for FileSaveOptions.xaml
    /// </summary>
    public partial class FileSaveOptions : Window
    {
        public FileSaveOptions()
        {
            InitializeComponent();
        }

        #region Command

        /// <summary>
        /// With no metadata, the command is null unless something binds or assigns it.
        /// </summary>
        public static readonly DependencyProperty WindowClosedCommandProperty = DependencyProperty.Register("WindowClosedCommand", typeof(ICommand), typeof(FileSaveOptions));
        public ICommand WindowClosedCommand
        {
            get { return (ICommand)GetValue(WindowClosedCommandProperty); }
            set { SetValue(WindowClosedCommandProperty, value); }
        }

        #endregion Command

        #region EventHandler

        private void CloseWindow(object target, ExecutedRoutedEventArgs e)
        {
            Close();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // This runs for every way the window closes and passes null. WindowClosedCommand must
            // already be assigned by then, because it is invoked directly.
            this.WindowClosedCommand.Execute(null);
        }

        #endregion EventHandler
    }
}
