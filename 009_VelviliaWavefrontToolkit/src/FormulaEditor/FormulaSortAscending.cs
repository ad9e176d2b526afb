/*
 * Orders formulas first by the string value of their type and then by name, using
 * culture-sensitive string.CompareTo; the grid uses this order so that each type group stays
 * together and sorted. Any item that is not a Formula throws.
 */
using System;
using System.Collections;
using System.Windows.Controls;
using Velvilia.WavefrontToolkit.Utility;

namespace Velvilia.WavefrontToolkit.FormulaEditor
{
    internal class FormulaSortAscending : IComparer
    {
        public int Compare(object x, object y)
        {
            var first = x as Formula;
            var second = y as Formula;

            if (first == null || second == null)
            {
                throw new ArgumentException("FormulaSorter can only sort Formulas.");
            }

            // First compare the formula type name
            var comparison = StringEnum.GetStringValue(first.FormulaType).CompareTo(StringEnum.GetStringValue(second.FormulaType));

            // If the formula type names do not match then return the comparison.
            if (comparison != 0)
            {
                return comparison;
            }

            // If they do match then compare the formula name.
            return first.Name.CompareTo(second.Name);
        }
    }
}
