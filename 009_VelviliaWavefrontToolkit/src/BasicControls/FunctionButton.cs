/*
 * A button of the formula editor: its Content is the text it inserts, and NumberOfOperands says
 * whether the text is followed by nothing (0), "()" (1) or "(,)" (2).
 */
using System.Windows;
using System.Windows.Controls;

namespace Velvilia.WavefrontToolkit.BasicControls
{
    public class FunctionButton : Button
    {
        public static readonly DependencyProperty NumberOfOperandsProperty =
            DependencyProperty.Register("NumberOfOperands", typeof(int), typeof(FunctionButton));

        /// <summary>
        /// Number of operands of the inserted function: 0, 1 or 2.
        /// </summary>
        public int NumberOfOperands
        {
            get { return (int)GetValue(NumberOfOperandsProperty); }
            set { SetValue(NumberOfOperandsProperty, value); }
        }
    }
}
