/*
 * Formats a boxed unsigned frequency as text for one-way bindings, such as 440 becoming "440", a
 * space and the localized unit; converting back always throws.
 */
using System;
using System.Windows;
using System.Windows.Data;

using MELDARIA.ALControl.Infrastructure.Properties;


namespace MELDARIA.ALControl.ModuleContent.Converters
{
    /// <summary>
    /// Convert Class for frequency text
    /// </summary>
    [ValueConversion(typeof(uint), typeof(string))]
    internal sealed class FrequencyTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var frequency = value as uint?;
            // Any value that is not a boxed uint, null included, returns UnsetValue so the binding
            // uses its fallback instead of showing text.
            if (frequency == null)
            {
                return DependencyProperty.UnsetValue;
            }

            return string.Format("{0} {1}", frequency, UIResources.ViewSteeringFrequencyUnit);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        } 
    }
}
