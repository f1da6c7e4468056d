/*
 * Turns a Boolean-like view-mode value into a scroll bar setting for one-way bindings, where true
 * disables scrolling.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using MELDARIA.ALControl.ModuleContent;

namespace MELDARIA.ALControl.ModuleContent.Converters
{
	[ValueConversion(typeof (Boolean), typeof (ScrollBarVisibility))]
	internal sealed class ViewModeToScrollBarVisibilityConverter : IValueConverter
	{
		public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
		{
			if (value == null)
				return ScrollBarVisibility.Auto;
			Boolean returnValue;
			// TryParse on the text ignores case, so "false" yields Auto, while unparseable text
			// such as "1" also falls back to Auto.
			if (!Boolean.TryParse(value.ToString(), out returnValue))
				return ScrollBarVisibility.Auto;
			return returnValue ? ScrollBarVisibility.Disabled : ScrollBarVisibility.Auto;
		}

		public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
