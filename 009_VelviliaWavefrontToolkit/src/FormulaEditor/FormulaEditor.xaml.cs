using System.Windows;

using Velvilia.WavefrontToolkit.FormulaHandling;
using Velvilia.WavefrontToolkit.Utility;


namespace Velvilia.WavefrontToolkit.FormulaEditor
{
    /// <summary>
    /// This dialog allows the user to enter a formula.
    /// </summary>
    public partial class FormulaEditor : Window
    {

        #region Constructors

        /// <summary>
        /// Constructor: takes the formula to edit
        /// </summary>
        public FormulaEditor(Formula formula)
        {
            DataContext = new FormulaEditorViewModel(formula);
            InitializeComponent();
        }
        #endregion



        #region Implementation

        /// <summary>
        /// When the save button is clicked, sets the dialog result as true,
        /// and closes the dialog
        /// </summary>
        private void SaveButtonClicked(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }


        /// <summary>
        /// When the cancel button is clicked, simply closes the dialog
        /// </summary>
        private void CancelButtonClicked(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #endregion
    }
}
