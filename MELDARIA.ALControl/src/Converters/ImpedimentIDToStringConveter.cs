using System;
using System.Linq;
using System.Windows.Data;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControl.Converters
{
	/// <summary>
	/// ImpedimentIDから文字列に変換するクラス
	/// </summary>
	[ValueConversion(typeof(ImpedimentFilterID), typeof(string))]
	internal sealed class ImpedimentIDToStringConveter : IValueConverter
    {
        #region Converters

        /// <summary>
        /// ImpedimentIDから文字列に変換する。
        /// </summary>
        /// <param name="value">
        /// 変換するImpedimentID
        /// </param>
        /// <param name="targetType">
        /// 変換するタイプ
        /// </param>
        /// <param name="parameter">
        /// 変換時に使用する引数
        /// </param>
        /// <param name="culture">
        /// 変換時に使用するカルチャ情報
        /// </param>
        /// <returns>変換後の文字列</returns>
        public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            // Null input gives an empty string rather than an error, so an unset binding shows a
            // blank.
            if (value == null)
            {
                return String.Empty;
            }

            ImpedimentFilterID impedimentID;
            // Works from the value's text form, so both an enum value and a matching name string
            // are accepted; anything else displays blank.
            if (!Enum.TryParse(value.ToString(), out impedimentID))
            {
                return String.Empty;
            }

            // Null when no entry has this key; throws if the table holds the key more than once.
            return
                InfraConstant
                    .ImpedimentFilterIDs
                    .Where(pair => pair.Key == (int)impedimentID)
                    .Select(pair => pair.Value)
                    .SingleOrDefault();
        }

        /// <summary>
        /// 文字列からImpedimentIDに変換する。
        /// </summary>
        /// <param name="value">
        /// 表示文字列
        /// </param>
        /// <param name="targetType">
        /// 変換するタイプ
        /// </param>
        /// <param name="parameter">
        /// 変換時に使用する引数
        /// </param>
        /// <param name="culture">
        /// 変換時に使用するカルチャ情報
        /// </param>
        /// <returns>変換後の値</returns>
        /// <exception cref="System.NotSupportedException">変換されることがないので常に発生</exception>
        public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only; binding this converter TwoWay raises on every write back.
            throw new NotSupportedException();
        }

        #endregion
    }
}
