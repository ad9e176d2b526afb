/*
 * Turns the chosen reference type into a Visibility so that markup can show an element for one
 * reference type only. The input must be a ReferenceType value and the target must be Visibility;
 * any other type raises ArgumentException.
 */
using System;
using System.Windows.Data;
using System.Windows;
using Velvilia.WaveFrontAPI;

namespace Velvilia.ReferenceFileCreationWizard.Converters
{
    public class ReferenceTypeToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value.GetType() != typeof(ReferenceType))
                throw new ArgumentException("SelectedIndexToReferenceTypeConverter can only be used to convert ReferenceType.");
            if (targetType != typeof(Visibility))
                throw new ArgumentException("SelectedIndexToReferenceTypeConverter can only convert to ints.");
            // Hidden, rather than Collapsed, keeps the element's layout space reserved, so the
            // surrounding layout does not shift when the reference type changes.
            Visibility returnVisibility = Visibility.Hidden;
            switch((ReferenceType)value)
            {
                case ReferenceType.AutoCreateFactoryReference:
                    returnVisibility = Visibility.Hidden;
                    break;
                // ManuallyCreateFactoryReference is the only case that yields Visible. Every other
                // listed type, and any value not listed, falls through to Hidden.
                case ReferenceType.ManuallyCreateFactoryReference:
                    returnVisibility = Visibility.Visible;
                    break;
                case ReferenceType.FromZygoFile:
                    returnVisibility = Visibility.Hidden;
                    break;
                case ReferenceType.UpgradeFromLegacyReference:
                    returnVisibility = Visibility.Hidden;
                    break;
                default:
                    returnVisibility = Visibility.Hidden;
                    break;
            }
            return returnVisibility;
        }

        /// <summary>
        /// UnsetValue means a visibility change never writes a reference type back to the source.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return System.Windows.DependencyProperty.UnsetValue;
        }
    }
}
