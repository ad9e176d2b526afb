using System.Collections.Generic;

using Velvilia.WavefrontToolkit.FormulaHandling;
using Velvilia.WavefrontToolkit.Utility;


namespace Velvilia.WavefrontToolkit.FormulaEditor
{
    /// <summary>
    /// Represets a formula along with a name, its type (Sequential or Parallel) and
    /// whether it is active or not.
    /// </summary>
    public class Formula : NotificationErrorObject
    {
        #region inner fields
        private FormulaTypeEnum _FormulaType;
        private string _Name;
        private string _Text;
        private bool _IsActive;
        #endregion


        #region Properties
        /// <summary>
        /// Property that represents the type of the formula (Sequential or Parallel)
        /// </summary>
        public FormulaTypeEnum FormulaType
        {
            get
            {
                return _FormulaType;
            }
            set
            {
                NotifyIfModified(ref _FormulaType, value);
                ValidateFormula();
            }
        }


        /// <summary>
        /// Property that represents the formula's name.
        /// </summary>
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                NotifyIfModified(ref _Name, value);
            }
        }


        /// <summary>
        /// Property that represents the formula itself.
        /// </summary>
        public string Text
        {
            get
            {
                return _Text;
            }
            set
            {
                NotifyIfModified(ref _Text, value);
                ValidateFormula();
            }
        }


        /// <summary>
        /// Property that represents whether the formula is active or not.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return _IsActive;
            }
            set
            {
                NotifyIfModified(ref _IsActive, value);
            }
        }
        #endregion


        #region Constructors
        /// <summary>
        /// Constructor: invoked with formula type, name, text, and active flag
        /// </summary>
        /// <param name="text">
        /// Formula
        /// </param>
        /// <param name="name">
        /// Name
        /// </param>
        public Formula(FormulaTypeEnum formulaType, string name, string text, bool isActive)
        {
            FormulaType = formulaType;
            Name = name;
            Text = text;
            IsActive = isActive;
        }


        /// <summary>
        /// Default constructor: properties are all given default values
        /// </summary>
        public Formula()
        {
            FormulaType = FormulaTypeEnum.SEQ;
            Name = null;
            Text = null;
            IsActive = false;
        }


        /// <summary>
        /// Clone constructor: copies the values from the passed Formula
        /// </summary>
        public Formula(Formula source)
        {
            CloneFrom(source);
        }
        #endregion


        #region Methods
        /// <summary>
        /// Copies the properties from the passed Formula into the properties of this Formula.
        /// </summary>
        public void CloneFrom(Formula source)
        {
            FormulaType = source.FormulaType;
            Name = source.Name;
            Text = source.Text;
            IsActive = source.IsActive;
        }


        /// <summary>
        /// Validates the formula (for syntax errors, usage of default-term terms, etc).
        /// </summary>
        private void ValidateFormula()
        {
            if (string.IsNullOrWhiteSpace(Text))
            {
                UpdateError(FormulaEditorControlResources.NoFormulaError, "Text");
                return;
            }

            List<string> defaultTerms = new List<string>() { FormulaType.GetStringValue() + FormulaEditorControlResources.DefaultTermButtonText };

            FormulaHandler formulaHandler = new FormulaHandler(Text);
            string errorMsg;

            if (formulaHandler.Validate(defaultTerms, out errorMsg) == true)
            {
                ClearErrors("Text");
            }
            else
            {
                UpdateError(errorMsg, "Text");
            }
        }
        #endregion
    }
}
