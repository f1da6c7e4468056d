/*
 * Converts between an integer fader position and a gain for WPF bindings, handing both directions
 * to FaderPositionTable, with one input value remapped on the way back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using D2K = MELDARIA.D2K;
using D2KData = MELDARIA.D2K.Data;

namespace MELDARIA.D2KCtrl
{
    public class FaderPosToGainConverter : IValueConverter
    {
        public Object Convert(Object value,
                             Type targetType,
                             Object parameter,
                             System.Globalization.CultureInfo culture)
        {
            // The unboxing cast needs a boxed int; any other bound type throws here.
            int pos = (int)value;
            double gain = D2KData.FaderPositionTable.ToGain(pos);
            return gain;
        }
        public Object ConvertBack(Object value,
                                   Type targetType,
                                   Object parameter,
                                   System.Globalization.CultureInfo culture)
        {
            // Convert.ToInt32 rounds a fractional value to the nearest integer and parses strings,
            // so typed input reaches the table as an int.
            int pos = System.Convert.ToInt32(value);
            //增加程序健壮性，当用户输入-50db时，给出的数值差1个db 造成不能输入-51的数值 不能回显-50dB pos = -700 实际上应该是 ppos=-701
            if (pos == -700)
                pos =-701;
            return D2KData.FaderPositionTable.ToPos(pos);

        }

    }
}
