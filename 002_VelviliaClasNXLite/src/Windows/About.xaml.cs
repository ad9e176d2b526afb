/*
 * Shows the About window, filling its version text from the entry assembly's major, minor and
 * build numbers through a resource format string.
 */
using System;
using System.Windows;
using System.Reflection;
using Velvilia.ClasNXLite.Resources;

namespace Velvilia.ClasNXLite.Windows
{
    public partial class About : Window
    {

        public About()
        {
            InitializeComponent();

            Version version = Assembly.GetEntryAssembly().GetName().Version;
            VersionTextBlock.Text = String.Format(AboutScreenResources.VersionString, version.Major.ToString(), 
                version.Minor.ToString(), version.Build.ToString());
        }
    }
}
