using System;
using System.Globalization;
using System.Windows.Data;
using MELDARIA.ALControlLib.Entities;
using UIResources = MELDARIA.ALControl.Infrastructure.Properties.UIResources;

namespace MELDARIA.ALControl.Converters
{
  /// <summary>
  /// 通信詳細種別を文字列に変換するクラスです。
  /// </summary>
  [ValueConversion(typeof(CommunicationDetailEntity.DetailKind), typeof(string))]
  internal sealed class DetailKindToStringConverter : IValueConverter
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
      // A null source shows as blank text, not as an error.
      if (value == null)
        return string.Empty;

      CommunicationDetailEntity.DetailKind detailKind;
      // Parsing the value's text also accepts a boxed enum or its name; anything that does not
      // parse shows as blank.
      if (!Enum.TryParse(value.ToString(), out detailKind))
        return string.Empty;

      var result = string.Empty;
      // This range check relies on the preset members being declared contiguously from
      // Preset1 through Preset32.
      if (detailKind >= CommunicationDetailEntity.DetailKind.Preset1 &&
          detailKind <= CommunicationDetailEntity.DetailKind.Preset32)
      {
        // プリセットデータ
        var numberText = (((int) detailKind) + 1).ToString();
        // The enum value is zero-based, so the display number adds one; e.g. a value of 0 shows as
        // preset "1".
        result = string.Format(UIResources.DialogCommunicationDetailPreset, numberText);
      }
      else if (detailKind == CommunicationDetailEntity.DetailKind.Current)
      {
        // 現在値
        result = UIResources.DialogCommunicationDetailCurrent;
      }
      else if (detailKind == CommunicationDetailEntity.DetailKind.StaticData)
      {
        // 不変データ
        result = UIResources.DialogCommunicationDetailStaticData;
      }
      else if (detailKind == CommunicationDetailEntity.DetailKind.SystemData)
      {
        // システムデータ
        result = UIResources.DialogCommunicationDetailSystemData;
      }

      // Kinds outside the preset range and the three named kinds fall through as an empty string.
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
      // This converter is display-only, so writing back from the view is not supported.
      throw new NotSupportedException();
    }
    #endregion
  }
}
