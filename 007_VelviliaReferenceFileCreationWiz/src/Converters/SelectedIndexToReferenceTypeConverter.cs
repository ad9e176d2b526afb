/*
 * Converts between the ReferenceType enum and a zero-based int index in both directions for WPF
 * bindings. Energy maps to 0 and Centroid to 1, and any unmatched value on either side falls back
 * to Energy or 0. Both directions throw ArgumentException when the input or target type is not the
 * pair they expect.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Velvilia.WaveFrontAPI;

namespace Velvilia.ReferenceFileCreationWizard.Converters
{
    [ValueConversion(typeof(int), typeof(ReferenceType))]
    public class SelectedIndexToReferenceTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value.GetType() != typeof(ReferenceType))
                throw new ArgumentException("SelectedIndexToReferenceTypeConverter can only be used to convert ReferenceType.");
            if (targetType != typeof(int))
                throw new ArgumentException("SelectedIndexToReferenceTypeConverter can only convert to ints.");

            //Convert the ReferenceType value into an int;
            var selectedIndex = 0;
            // Convert turns a ReferenceType into the int, so bindings use the enum as the source
            // and the index as the target; for example, Centroid yields 1.
            switch ((ReferenceType) value)
            {
                case ReferenceType.Energy:
                    selectedIndex = 0;
                    break;
                case ReferenceType.Centroid:
                    selectedIndex = 1;
                    break;
                // An enum value other than Energy or Centroid yields 0, so a round trip through
                // ConvertBack gives back Energy.
                default:
                    selectedIndex = 0;
                    break;
            }
            return selectedIndex;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value.GetType() != typeof(int))
                throw new ArgumentException("SelectedIndexToReferenceTypeConverter can only be used to convert ints.");
            if (targetType != typeof(ReferenceType))
                throw new ArgumentException("SelectedIndexToReferenceTypeConverter can only convert to ReferenceType.");

            //Convert the int value into the proper ReferenceType
            var referenceType = ReferenceType.Energy; 
            switch ((int) value)
            {
                case 0:
                    referenceType = ReferenceType.Energy;
                    break;
                case 1:
                    referenceType = ReferenceType.Centroid;
                    break;
                // An index outside 0 and 1, such as -1 or 2, becomes Energy.
                default:
                    referenceType = ReferenceType.Energy;
                    break;
            }
            return referenceType;
        }
    }
}
