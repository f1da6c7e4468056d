/*
 * Maps a gate on/off flag and box-button parts to brushes looked up once from the running
 * application's resources, and exposes the gate mapping to WPF bindings through a value converter.
 * The static constructor fills both tables on first use of ColorAttribute, so Application.Current
 * must exist and already hold the named resources by then.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows;

namespace MELDARIA.D2K.Data
{
    public class ColorAttribute
    {
        private static Dictionary<Boolean, Brush> m_tblGateOnOffBrush;
        private static Dictionary<BoxButtonParts, Brush> m_tblBoxButtonBrush;

        static ColorAttribute()
        {
            m_tblGateOnOffBrush = new Dictionary<bool, Brush>();
            m_tblBoxButtonBrush = new Dictionary<BoxButtonParts, Brush>();

            // FindResource throws when a key is missing, and the as cast leaves null in the table
            // if a resource is not a Brush.
            Application MyApplication = Application.Current;
            m_tblGateOnOffBrush[true] = MyApplication.FindResource("Brush_GateOpen") as Brush;
            m_tblGateOnOffBrush[false] = MyApplication.FindResource("Brush_GateClose") as Brush;

            m_tblBoxButtonBrush[BoxButtonParts.NormalBackground] = MyApplication.FindResource("Free_Black") as Brush;
            m_tblBoxButtonBrush[BoxButtonParts.ActiveBackground] = MyApplication.FindResource("D2000_CrimsonRed") as Brush;
            m_tblBoxButtonBrush[BoxButtonParts.NormalBorder] = MyApplication.FindResource("CheckBoxStroke") as Brush;
            m_tblBoxButtonBrush[BoxButtonParts.ActiveBorder] = Brushes.White;
            m_tblBoxButtonBrush[BoxButtonParts.ActiveMeterBackground] = MyApplication.FindResource("D2000_NavyBlue") as Brush;
        }

        public static Brush GetAttribute(Boolean bGateOn) { return m_tblGateOnOffBrush[bGateOn]; }
        /// <summary>
        /// Only the five parts set in the static constructor are present, and any other part throws
        /// KeyNotFoundException.
        /// </summary>
        public static Brush GetAttribute(BoxButtonParts nPart) { return m_tblBoxButtonBrush[nPart]; }
    }


    [System.Windows.Data.ValueConversion(typeof(bool), typeof(System.Windows.Media.Brush))]
    public class GateOnOffColorBrushConverter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members
        public object Convert(object
            value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // A null or non-Boolean binding value makes this cast throw.
            Boolean bGateOn = (Boolean)value;
            return ColorAttribute.GetAttribute(bGateOn);
        }

        public object ConvertBack(
            object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            return 0;
        }
        #endregion
    }
}
