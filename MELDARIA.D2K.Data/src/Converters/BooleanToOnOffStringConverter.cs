/*
 * Shows a bool as the text "ON" or "OFF" in WPF bindings and turns that text back into a bool.
 */
using System;

namespace MELDARIA.D2K.Converters
{
    [System.Windows.Data.ValueConversion(typeof(bool), typeof(string))]
    public class BooleanToOnOffStringConverter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // True gives "ON"; false or a non-bool value gives "OFF".
            return (value is Boolean && (Boolean)value) ? "ON" : "OFF";
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Only the exact string "ON" gives true; "on", "On", null or any other value gives
            // false.
            return "ON".Equals(value);
        }
        #endregion
    }
}
