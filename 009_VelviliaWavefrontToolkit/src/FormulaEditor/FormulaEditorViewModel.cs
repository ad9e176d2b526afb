/*
 * Tracks whether a Formula is currently valid for the editor: it listens to the formula's
 * ErrorsChanged event and mirrors HasErrors into IsFormulaValid, which notifies only when the flag
 * actually flips.
 */
using System.ComponentModel;
using Velvilia.WavefrontToolkit.Utility;

namespace Velvilia.WavefrontToolkit.FormulaEditor
{
    /// <summary>
    /// This class is the view model of the FormulaEditor.
    /// </summary>
    internal class FormulaEditorViewModel : NotificationObject
    {
        private Formula _Formula;
        public Formula Formula
        {
            get { return _Formula; }

            // Moving the ErrorsChanged subscription from the old formula to the new one means only
            // the current formula drives the flag.
            private set
            {

                // Check for old values, if the old value has events delete the events.
                if (_Formula != null)
                {
                    _Formula.ErrorsChanged -= _Formula_ErrorsChanged;
                }
                // Setup events for new values.
                if (value != null)
                {
                    value.ErrorsChanged += _Formula_ErrorsChanged;
                }

                // Assign to the new value.
                _Formula = value;
            }
        }

        /// <summary>
        /// Called whenever the errors are changed and updates the validity flag.
        /// </summary>
        private void _Formula_ErrorsChanged(object sender, DataErrorsChangedEventArgs e)
        {
            UpdateFormulaIsValid();
        }

        /// <summary>
        /// Gets or sets the flag that determines if the Formula is valid.
        /// </summary>
        public bool IsFormulaValid
        {
            get
            {
                return _IsFormulaValid;
            }
            private set
            {
                NotifyIfModified(ref _IsFormulaValid, value);
            }
        }
        /// <summary>
        /// Starts true and is recalculated in the constructor, so a formula that already has errors
        /// reads as invalid from the start.
        /// </summary>
        private bool _IsFormulaValid = true;


        public FormulaEditorViewModel(Formula formula)
        {
            // The formula must not be null, because the validity check on the next line reads
            // HasErrors from it.
            Formula = formula;
            UpdateFormulaIsValid();
        }

        /// <summary>
        /// Checks to see if the Formula contains any errors and sets the flag accordingly.
        /// </summary>
        private void UpdateFormulaIsValid()
        {
            if (Formula.HasErrors)
            {
                IsFormulaValid = false;
            }
            else
            {
                IsFormulaValid = true;
            }
        }
    }
}
