/*
 * One-way converter that maps a preset number to its name in InfraConstant.PresetNames. It shows
 * an empty string when the value is not an int or when no single name matches.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Properties;

namespace MELDARIA.ALControl.Converters
{
	/// <summary>
	/// 認識番号からStringにへ変換を行うコンバーター
	/// </summary>
	[ValueConversion(typeof(int), typeof(string))]
	internal sealed class PresetNoToStringConveter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var presetNumber = value as int?;
			if(!presetNumber.HasValue)
			{
				return string.Empty;
			}

			// ノードの一致しているものを取得する
			string returnValue;
			try
			{
				// Single throws when no key or more than one key matches, and the catch turns
				// either case into an empty label.
				returnValue = InfraConstant.PresetNames.Single(x => x.Key == presetNumber.Value).Value;
			}
			catch
			{
				returnValue = string.Empty;
			}
			return returnValue;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
