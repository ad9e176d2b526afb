/*
 * Maps the percentage of AOIs found to a warning brush for a text box. Red marks values outside
 * the accepted band, yellow marks values just above 100, and light blue marks the remaining
 * values. It only converts in one direction.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace Velvilia.ReferenceFileCreationWizard.Converters
{
    [ValueConversion(typeof(double), typeof(Brush))]
    public class AOIsFoundPercentageToTextBoxErrorColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only a boxed double passes this check. An int or a float raises ArgumentException,
            // so the bound source must be typed double.
            if (value.GetType() != typeof(double))
                throw new ArgumentException("AOIsFoundPercentageToTextBoxErrorColorConverter can only be used to convert double.");
            if (targetType != typeof(Brush))
                throw new ArgumentException("AOIsFoundPercentageToTextBoxErrorColorConverter can only convert to Brush.");
            double aoisFoundPercentage = (double)value;

            // The bounds are inclusive on the accepted side: 85.0 and 105.0 are not red. Within
            // the band, only values above 100 and up to 105 give yellow. For example, 84.9 gives
            // red, 97 gives light blue, 102 gives yellow, and 105.1 gives red.
            if (aoisFoundPercentage < 85.0 || aoisFoundPercentage > 105.0)
            {
                return Brushes.Red;
            }
            else
            {
                // Numbers too close to the error range
                if (aoisFoundPercentage >= 95.0 && aoisFoundPercentage > 100.0 && aoisFoundPercentage <= 105.0)
                    return Brushes.Yellow;
                else //all good
                    return Brushes.LightBlue;
            }
        }

        /// <summary>
        /// Returning UnsetValue tells WPF not to update the source, so edits in the target never
        /// flow back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return System.Windows.DependencyProperty.UnsetValue;
        }
    }
}
