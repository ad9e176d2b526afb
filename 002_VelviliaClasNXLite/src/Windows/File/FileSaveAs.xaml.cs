/*
 * A save-as window that reports its closing to the owner by running a bindable command. The
 * CloseWindow command handler calls Close, which raises Closing, and the Closing handler then runs
 * WindowSaveAsClosedCommand.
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
    /// Interaction logic for FileSaveAs.xaml
    /// </summary>
    public partial class FileSaveAs : Window
    {
        public FileSaveAs()
        {
            InitializeComponent();
        }

        #region Command

        /// <summary>
        /// Registered without metadata, so the command is null until it is bound or assigned.
        /// </summary>
        public static readonly DependencyProperty WindowSaveAsClosedCommandProperty = DependencyProperty.Register("WindowSaveAsClosedCommand", typeof(ICommand), typeof(FileSaveAs));
        public ICommand WindowSaveAsClosedCommand
        {
            get { return (ICommand)GetValue(WindowSaveAsClosedCommandProperty); }
            set { SetValue(WindowSaveAsClosedCommandProperty, value); }
        }

        #endregion Command

        #region EventHandler

        private void CloseWindow(object target, ExecutedRoutedEventArgs e)
        {
            Close();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // This runs on every close path, including CloseWindow and the title-bar button, and
            // it passes null as the parameter. WindowSaveAsClosedCommand must be set before the
            // window closes, because it is called directly.
            this.WindowSaveAsClosedCommand.Execute(null);
        }

        #endregion EventHandler
    }
}
