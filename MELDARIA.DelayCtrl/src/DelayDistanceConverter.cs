/*
 * Turns the bound unit value into the label text "Distance (x)" using the value's ToString. It is
 * one-way only, since ConvertBack throws NotSupportedException.
 */
using System;
using System.Windows.Data;

namespace MELDARIA.DelayCtrl
{
    public class DelayDistanceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return string.Format("Distance ({0})", value.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
