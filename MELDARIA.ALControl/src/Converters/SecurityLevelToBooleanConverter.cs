/*
 * Turns a SecurityLevel bound from the view into a bool saying whether
 * ProtectInfo.IsSecurityChangeAllowed permits a change at that level; it works one way only, as
 * ConvertBack throws.
 */
using System;
using System.Windows;
using System.Windows.Data;

using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControl.Infrastructure.Models;

namespace MELDARIA.ALControl.Converters
{
    [ValueConversion(typeof(SecurityLevel), typeof(bool))]
    internal sealed class SecurityLevelToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null or any non-SecurityLevel value returns UnsetValue, so the binding uses its
            // fallback value.
            if (!(value is SecurityLevel))
                return DependencyProperty.UnsetValue;

            var security = (SecurityLevel)value;
            return ProtectInfo.IsSecurityChangeAllowed(security);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
