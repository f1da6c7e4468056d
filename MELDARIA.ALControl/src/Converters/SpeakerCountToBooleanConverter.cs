using System;
using System.Globalization;
using System.Windows.Data;

namespace MELDARIA.ALControl.Converters
{
	/// <summary>
	/// スピーカ数からIsCheckedへの変換を行うコンバーター
	/// </summary>
	[ValueConversion(typeof(int), typeof(bool))]
	internal sealed class SpeakerCountToBooleanConverter : IValueConverter
	{
		/// <summary>
		/// バインディング時に転送値を変更する処理
		/// </summary>
		/// <param name="value">転送値</param>
		/// <param name="targetType">転送先の型</param>
		/// <param name="parameter">適用するバインドに使用するパラメータ</param>
		/// <param name="culture">言語及び地域情報と特定の書式対応に使用するクラス</param>
		/// <returns>変更するコンバーター情報</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The converter parameter holds the speaker count this control stands for, such as
			// "2"; it is true only when the bound count equals it.
			if(null == value || null == parameter)
			{
				return false;
			}

			int intValue;
			// Both sides are compared as integers parsed from text, so the string "2" and the int
			// 2 match.
			if(!int.TryParse(value.ToString(), out intValue))
			{
				return false;
			}

			int paramValue;
			if(!int.TryParse(parameter.ToString(), out paramValue))
			{
				return false;
			}

			return (paramValue == intValue);
		}

		/// <summary>
		/// バインディング先から変更値を転送する処理
		/// </summary>
		/// <param name="value">転送値</param>
		/// <param name="targetType">転送先の型</param>
		/// <param name="parameter">適用するバインドに使用するパラメータ</param>
		/// <param name="culture">言語及び地域情報と特定の書式対応に使用するクラス</param>
		/// <returns>変更するコンバーター情報</returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Returns the parameter whatever the checked state, so unchecking also writes the
			// parameter back; meant for radio-button groups where only the checked button fires.
			return parameter;
		}
	}
}
