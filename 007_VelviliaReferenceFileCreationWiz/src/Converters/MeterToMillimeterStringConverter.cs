/*
 * Shows a length stored in meters as a millimeter string by scaling it by 1000. It converts in one
 * direction only.
 */
using System;
using System.Windows.Data;
using Velvilia.WaveFrontAPI;

namespace Velvilia.ReferenceFileCreationWizard.Converters
{
    public class MeterToMillimeterStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value.GetType() != typeof(double))
                throw new ArgumentException("MeterToMillimeterStringConverter can only be used to convert ReferenceType.");
            if (targetType != typeof(string))
                throw new ArgumentException("MeterToMillimeterStringConverter can only convert to ints.");
            // Example: 0.0125 becomes 12.5 and is returned as "12.5". ToString uses the thread's
            // current culture rather than the culture argument, so the decimal separator follows
            // the system settings.
            return (((double)value) * 1000.0).ToString();
        }

        /// <summary>
        /// UnsetValue leaves the source unchanged, so text typed into the target is not parsed back
        /// into meters.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return System.Windows.DependencyProperty.UnsetValue;
        }
    }
}
