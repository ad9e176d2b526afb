/*
 * Code-behind for the alignment-suggestion screen; construction loads the XAML layout, and the
 * class defines no further behaviour.
 */
using System.Windows;
using System.Windows.Controls;

namespace Velvilia.ReferenceFileCreationWizard.Controls
{
    /// <summary>
    /// Interaction logic for AlignSuggestionScreen.xaml
    /// </summary>
    public partial class AlignSuggestionScreen : UserControl
    {
        public AlignSuggestionScreen()
        {
            InitializeComponent();
        }
    }
}
