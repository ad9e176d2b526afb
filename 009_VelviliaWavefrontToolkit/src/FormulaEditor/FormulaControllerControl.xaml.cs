/*
 * Lists the formulas of a bound collection in a grid grouped by formula type, and lets the user
 * add, edit, delete and toggle them. Setting FormulaCollection builds a grouped, sorted view over
 * it, and each row button finds its Formula through the button's DataContext. Add and edit open a
 * FormulaEditor dialog on a separate Formula, and they change the collection or the original only
 * when the dialog returns true. Activation keeps at most one active formula per type.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Velvilia.WavefrontToolkit.FormulaEditor
{
    public partial class FormulaControllerControl : UserControl
    {
        public static readonly DependencyProperty FormulaCollectionProperty = DependencyProperty.Register(
            "FormulaCollection", typeof(ObservableCollection<Formula>), typeof(FormulaControllerControl),
            new FrameworkPropertyMetadata(OnFormulaCollectionChanged));

        public FormulaControllerControl()
        {
            InitializeComponent();
        }

        private void SetupGroups()
        {
            // A new view is built on every call, so the grid picks up the current collection and
            // re-sorts every item; sorting by type name and then by name keeps each group
            // contiguous.
            var view = new System.Windows.Data.ListCollectionView(FormulaCollection);
            view.GroupDescriptions.Add(new System.Windows.Data.PropertyGroupDescription("FormulaType"));
            // Column sorting is off so that a header click cannot replace the custom sort and
            // scramble the group order.
            FormulaGrid.CanUserSortColumns = false;
            view.CustomSort = new FormulaSortAscending();
            FormulaGrid.ItemsSource = view;
        }

        private static void OnFormulaCollectionChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            FormulaControllerControl formulaControllerControl = (FormulaControllerControl)dependencyObject;
            formulaControllerControl.SetupGroups();
        }

        public ObservableCollection<Formula> FormulaCollection
        {
            get { return (ObservableCollection<Formula>)GetValue(FormulaCollectionProperty); }
            set { SetValue(FormulaCollectionProperty, value); }
        }

        private void DeleteFormulaButtonClicked(object sender, RoutedEventArgs e)
        {
            Formula formula = (Formula)((FrameworkElement)sender).DataContext;
            RemoveFormula(formula);
        }

        private void RemoveFormula(Formula formula)
        {
            FormulaCollection.Remove(formula);
        }

        private void ActivateFormulaButtonClicked(object sender, RoutedEventArgs e)
        {
            Formula formula = (Formula)((FrameworkElement)sender).DataContext;
            ActivateFormula(formula);
        }

        /// <summary>
        /// With no explicit state the call toggles; deactivating touches only this formula, while
        /// activating first clears every formula of the same type, e.g. if X is active and Y of the
        /// same type is activated, X ends false and Y true.
        /// </summary>
        private void ActivateFormula(Formula formula, bool? active = null)
        {
            if (!active.HasValue)
            {
                active = !formula.IsActive;
            }

            if (!active.Value)
            {
                formula.IsActive = false;
                return;
            }

            foreach (Formula existingFormula in FormulaCollection)
            {
                if (existingFormula.FormulaType == formula.FormulaType)
                {
                    existingFormula.IsActive = false;
                }
            }

            formula.IsActive = true;
        }

        private void EditButtonClicked(object sender, RoutedEventArgs e)
        {
            Formula formula = (Formula)((FrameworkElement)sender).DataContext;
            EditFormula(formula);
        }

        private void EditFormula(Formula originalFormula)
        {
            // The dialog edits a copy, so cancelling leaves the original and the grid unchanged.
            var formula = new Formula(originalFormula);
            var editor = new FormulaEditor(formula);
            bool? formulaSaved = editor.ShowDialog();

            if (formulaSaved == true && formulaSaved.HasValue)
            {
                if (originalFormula.FormulaType == formula.FormulaType)
                {
                    originalFormula.CloneFrom(formula);
                }
                else
                {
                    // A changed type moves the formula to another group, so the view is rebuilt;
                    // an active formula is then reactivated so that any formula already active in
                    // its new type is cleared.
                    originalFormula.CloneFrom(formula);
                    SetupGroups();
                    if (originalFormula.IsActive)
                    {
                        ActivateFormula(originalFormula, true);
                    }
                }
            }
        }

        private void AddButtonClicked(object sender, RoutedEventArgs e)
        {
            AddFormula();
        }

        private void AddFormula()
        {
            // The new formula is added only on a dialog result of true; cancelling discards it.
            var formula = new Formula();
            var editor = new FormulaEditor(formula);
            bool? formulaAdded = editor.ShowDialog();

            if (formulaAdded == true && formulaAdded.HasValue)
            {
                FormulaCollection.Add(formula);
            }
        }
    }
}
