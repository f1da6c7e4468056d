/*
 * Converts a MachineEntity.StatusKind into a localized label from UIResources for one-way WPF
 * bindings. Convert parses the value's ToString() back into StatusKind, so it accepts either the
 * boxed enum or a string holding a member name or number. A null value, an unparsable value, or a
 * status without a case in the switch yields an empty string, and ConvertBack always throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using MELDARIA.ALControlLib.Entities;
using UIResources = MELDARIA.ALControl.Infrastructure.Properties.UIResources;
using Entity = MELDARIA.ALControlLib.Entities.MachineEntity;

namespace MELDARIA.ALControl.Converters
{
  /// <summary>
  /// 機器情報エンティティのステータスを文字列に変換するクラスです。
  /// </summary>
  [ValueConversion(typeof(Entity.StatusKind), typeof(string))]
  internal sealed class StatusKindToStringConverter : IValueConverter
  {
    #region 内部変換メソッド
    /// <summary>
    /// ソースの値をターゲットの値に変換します。
    /// </summary>
    /// <param name="value">バインドソースによって生成された値です。
    /// <see cref="IValueConverter" /> インターフェイスの実装では、現在の値とターゲットプロパティの型を変更できる必要があります。</param>
    /// <param name="targetType">バインドターゲットのプロパティ型です。
    /// <see cref="IValueConverter" /> インターフェイスの実装では、現在の値とターゲットプロパティの型を変更できる必要があります。</param>
    /// <param name="parameter">変換プロセスで使用するコンバーターパラメータです。</param>
    /// <param name="culture">変換に使用するカルチャ情報です。</param>
    /// <returns>ソースの値から生成された、変換後の値です。
    /// バインディングまたはプロパティに <see cref="DependencyProperty.UnsetValue" /> を使用すると、バインディングエンジンによって、デフォルト値が使用されます。
    /// それ以外の場合は、null 参照を返します。
    /// メソッドが例外をスローする場合、バインディングエンジンによって、その例外は TargetNullValue 値を返す失敗として扱われます。</returns>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value == null)
        return string.Empty;

      Entity.StatusKind statusKind;
      // The non-generic-overload-free Enum.TryParse used here is case-sensitive. "Match" parses
      // but "match" does not, and fails to an empty label.
      if (!Enum.TryParse(value.ToString(), out statusKind))
        return string.Empty;

      // This stays the result for any StatusKind member not listed below, so a newly added status
      // shows as blank until a case is added.
      var result = string.Empty;
      switch (statusKind)
      {
        case Entity.StatusKind.NowConfirming:
          result = UIResources.DialogConnectionEntityNowConfirming;
          break;
        case Entity.StatusKind.FwUpdating:
          result = UIResources.DialogConnectionEntityUpdating;
          break;
        case Entity.StatusKind.Rebooting:
          result = UIResources.DialogConnectionEntityRebooting;
          break;
        case Entity.StatusKind.Match:
          result = UIResources.DialogConnectionEntityMatch;
          break;
        case Entity.StatusKind.Unmatch:
          result = UIResources.DialogConnectionEntityUnmatch;
          break;
        case Entity.StatusKind.VersionError:
          result = UIResources.DialogConnectionEntityVersionError;
          break;
        case Entity.StatusKind.CommError:
          result = UIResources.DialogConnectionEntityCommError;
          break;
        case Entity.StatusKind.AddressError:
          result = UIResources.DialogConnectionEntityAddressError;
          break;
      }

      return result;
    }

    /// <summary>
    /// ターゲットの値をソースの値に変換します。
    /// </summary>
    /// <param name="value">バインドターゲットによって生成された値です。</param>
    /// <param name="targetType">変換後のバインドソースの型です。</param>
    /// <param name="parameter">変換プロセスで使用するコンバーターパラメータです。</param>
    /// <param name="culture">変換に使用するカルチャ情報です。</param>
    /// <returns>ターゲットの値から生成された、変換後の値です。
    /// バインディングまたはプロパティに <see cref="DependencyProperty.UnsetValue" /> を使用すると、バインディングエンジンによって、デフォルト値が使用されます。
    /// それ以外の場合は、null 参照を返します。
    /// メソッドが例外をスローする場合、バインディングエンジンによって、その例外は <see cref="BindingOperations.DoNothing" /> 値を返す失敗として扱われます。</returns>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Only one-way bindings work. A TwoWay or OneWayToSource binding using this converter raises
      // this exception when the target changes.
      throw new NotSupportedException();
    }
    #endregion
  }
}
