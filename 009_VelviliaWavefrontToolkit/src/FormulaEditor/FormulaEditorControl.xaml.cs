/*
 * Edits one Formula: the text box binds to Formula.Text, the buttons insert functions at a
 * remembered caret position, and a FormulaView shows the parsed text. Assigning the Formula
 * property moves the PropertyChanged subscription to the new instance and refreshes the view at
 * once. After that, a FormulaType change updates the left-hand label and the term button, and a
 * Text change re-parses and re-renders. The caret index is saved when the text box loses focus,
 * which happens when a function button is clicked, and it is restored when focus returns after the
 * insert.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using Velvilia.WavefrontToolkit.FormulaEditor.FormulaView;
using Velvilia.WavefrontToolkit.FormulaHandling;
using Velvilia.WavefrontToolkit.BasicControls;
using Velvilia.WavefrontToolkit.Utility;

namespace Velvilia.WavefrontToolkit.FormulaEditor
{
    /// <summary>
    /// Interaction logic for FormulaEditorControl.xaml
    /// </summary>
    public partial class FormulaEditorControl : UserControl
    {
        /// <summary>
        /// Index in Formula.Text where the next insert goes; it starts at 0 and is moved only by
        /// LostFocus and InsertOperator.
        /// </summary>
        private int _FormulaTextCaretPosition;

        public static readonly DependencyProperty FormulaProperty =
            DependencyProperty.Register("Formula", typeof(Formula), typeof(FormulaEditorControl), new FrameworkPropertyMetadata(OnFormulaPropertyChanged));

        /// <summary>
        /// Initializes a new instance of the <see cref="FormulaEditorControl"/> class.
        /// </summary>
        public FormulaEditorControl()
        {
            InitializeComponent();
            // Assigning here runs OnFormulaPropertyChanged, so the label, the term button and the
            // rendering are set up before any formula is supplied from outside.
            Formula = new Formula();
        }

        /// <summary>
        /// Called when a two-way property on the Formula type has been changed to keep this instance of the view up to date.
        /// </summary>
        private void Formula_MemberChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "FormulaType")
            {
                OnFormulaTypeChanged();
            }

            if (e.PropertyName == "Text")
            {
                // Clear and rebuild the rendering to keep up to date with the Formula type.
                SetRendering();
            }
        }

        /// <summary>
        /// Changes the view to update based on a new Formula type.
        /// </summary>
        private void OnFormulaTypeChanged()
        {
            _EquationLeftSide.Text = StringEnum.GetStringValue(Formula.FormulaType);
            _TermButton.Content = StringEnum.GetStringValue(Formula.FormulaType) + FormulaEditorControlResources.DefaultTermButtonText;
        }

        /// <summary>
        /// Repaint the rendering control with the formula text.
        /// </summary>
        private void SetRendering()
        {
            // Blank or whitespace-only text clears the view instead of being parsed.
            if (string.IsNullOrWhiteSpace(Formula.Text))
            {
                _Rendering.Formula = null;
                return;
            }

            // Rendering takes two stages: FormulaHandler.Parse yields a list of tokens, and
            // ViewParser.ReadRegion turns that list into the ViewToken that FormulaView displays.
            List<Token> tokens = FormulaHandler.Parse(Formula.Text);
            _Rendering.Formula = ViewParser.ReadRegion(tokens);
        }

        /// <summary>
        /// Called when the Formula data in this instance of the class has been changed.
        /// Setup the data context for view elements, if necessary.
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnFormulaPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FormulaEditorControl formulaEditorControl = (FormulaEditorControl)d;
            formulaEditorControl.FormulaInstanceChanged((Formula)e.OldValue, (Formula)e.NewValue);
        }

        /// <summary>
        /// Setup the events for notification when the Formula changes.
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        private void FormulaInstanceChanged(Formula oldValue, Formula newValue)
        {
            if (oldValue != null)
            {
                // Unsubscribing stops a replaced formula from still updating this view.
                oldValue.PropertyChanged -= Formula_MemberChanged;
            }
            if (newValue == null)
            {
                throw new NullReferenceException("The Formula dependency property can not be set to null.");
            }
            newValue.PropertyChanged += Formula_MemberChanged;
            // The refresh is done here because the new instance raises no change events for the
            // values it already holds.
            OnFormulaTypeChanged();
            SetRendering();
        }

        /// <summary>
        /// Gets or sets the data object that the formula editor is viewing and is going to modify.
        /// </summary>
        /// <exception cref="NullReferenceException">Thrown if the value is set to null.</exception>
        public Formula Formula
        {
            get { return (Formula)GetValue(FormulaProperty); }
            set { SetValue(FormulaProperty, value); }
        }

        /// <summary>
        /// When the formula text box has focus set the caret to the proper index instead of the beginning.
        /// </summary>
        private void FormulaTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            FormulaTextBox.CaretIndex = _FormulaTextCaretPosition;
        }

        /// <summary>
        /// When the formula text box loses focus store the index position of the caret at the time.
        /// </summary>
        private void FormulaTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            _FormulaTextCaretPosition = FormulaTextBox.CaretIndex;
        }

        /// <summary>
        /// Called when a button is clicked to insert a function/operator into the formula.
        /// </summary>
        private void InsertFunction(object sender, RoutedEventArgs e)
        {
            // The button's Content doubles as the inserted text, so the term button inserts the
            // type's string value followed by its default term text.
            var button = sender as FunctionButton;
            InsertOperator((string)button.Content, button.NumberOfOperands);
            // Moving focus back fires GotFocus, which places the caret at the position
            // InsertOperator just stored.
            FormulaTextBox.Focus();
        }

        /// <summary>
        /// Insert an operator in the formula, add parenthesis if it has more than 0 operands.
        /// </summary>
        /// <param name="text">The operator to insert in the sequence.</param>
        /// <param name="operands">The number of operands this operator has.</param>
        private void InsertOperator(string text, int operands)
        {
            string stringToAdd = text;
            int newCaretPosition = _FormulaTextCaretPosition;

            // The caret lands after a plain term, between the parentheses for one operand, and
            // before the comma for two; e.g. text "ab" with caret 1 and "sin" with one operand
            // gives "asin()b" and a caret of 1 + 5 - 1 = 5, just inside "(".
            if (operands == 0)
            {
                newCaretPosition = _FormulaTextCaretPosition + stringToAdd.Length;
            }
            else if (operands == 1)
            {
                stringToAdd += "()";
                newCaretPosition = _FormulaTextCaretPosition + stringToAdd.Length - 1;
            }
            else if (operands == 2)
            {
                stringToAdd += "(,)";
                newCaretPosition = _FormulaTextCaretPosition + stringToAdd.Length - 2;
            }
            else
            {
                throw new ArgumentException("Number of operands must be equal to 0, 1, or 2.", "operands");
            }


            if (Formula.Text == null)
            {
                Formula.Text = stringToAdd;
            }
            else
            {
                // string.Insert needs the stored caret to be no greater than the current text
                // length; a Text change notification from the formula then re-renders the view.
                Formula.Text = Formula.Text.Insert(_FormulaTextCaretPosition, stringToAdd);
            }

            // The position is only stored here; it reaches the text box when the box regains
            // focus.
            _FormulaTextCaretPosition = newCaretPosition;
        }
    }
}
