/*
 * Holds the rendered formula as a ViewToken dependency property; the XAML shows it through a
 * ContentControl bound to that property, so setting it to null shows nothing.
 */
using System.Windows;
using System.Windows.Controls;

namespace Velvilia.WavefrontToolkit.FormulaEditor.FormulaView
{
    /// <summary>
    /// Interaction logic for FormulaView.xaml
    /// </summary>
    public partial class FormulaView : UserControl
    {
        public static System.Windows.DependencyProperty FormulaProperty = DependencyProperty.Register("Formula", typeof(ViewToken), typeof(FormulaView));

        public ViewToken Formula
        {
            get { return (ViewToken)GetValue(FormulaProperty); }
            set { SetValue(FormulaProperty, value); }
        }

        public FormulaView()
        {
            InitializeComponent();
        }
    }
}
