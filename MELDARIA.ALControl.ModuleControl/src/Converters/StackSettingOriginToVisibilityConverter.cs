/*
 * Turns a StackSettingOrigin into a WPF Visibility so one element shows only for top origins and
 * another only for bottom origins, chosen by the converter parameter. The conversion runs one way
 * only.
 */
using System;
using System.Windows;
using System.Windows.Data;
using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControl.ModuleControl.Converters
{
    /// <summary>
    /// StackSettingオリジンからVisiblityへのコンバーター
    /// 上下を指定することで表示と非表示をコントロールする
    /// </summary>
    [ValueConversion(typeof(StackSettingOrigin), typeof(Visibility))]
    internal sealed class StackSettingOriginToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var stackSettingOrigin = value as StackSettingOrigin?;
            // A null or non-StackSettingOrigin value returns UnsetValue, so the binding uses its
            // fallback instead of a visibility.
            if (stackSettingOrigin == null)
            {
                return DependencyProperty.UnsetValue;
            }

            var argument = parameter as string;
            if (argument == null)
            {
                return DependencyProperty.UnsetValue;
            }

            // Only the exact string "Top" means top; any other string, such as "Bottom", selects
            // the bottom origins.
            var isTop = argument == "Top";
            // An origin outside the four listed cases stays Hidden, which keeps its layout space.
            var visibility = Visibility.Hidden;
            switch (stackSettingOrigin.Value)
            {
                case StackSettingOrigin.FrontTop:
                case StackSettingOrigin.BackTop:
                    visibility = isTop ? Visibility.Visible : Visibility.Hidden;
                    break;
                case StackSettingOrigin.FrontBottom:
                case StackSettingOrigin.BackBottom:
                    // Example: BackBottom with parameter "Bottom" gives isTop false, so the result
                    // is Visible; with "Top" it is Hidden.
                    visibility = !isTop ? Visibility.Visible : Visibility.Hidden;
                    break;
            }

            return visibility;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
