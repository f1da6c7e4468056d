/*
 * Numeric up-down controls for doubles. DoubleUpDownEx copies its IME setting to the inner text
 * box once loaded and turns a null value into DefaultValue. DoubleFixedUpDown makes each arrow
 * press land on a multiple of Increment. ReviseValue truncates the typed number to a multiple, and
 * OnIncrement or OnDecrement then either takes that multiple or steps one more Increment past it.
 */
using System;
using MELDARIA.CommonLib.Linq;
using Xceed.Wpf.Toolkit.Primitives;

using Xceed.Wpf.Toolkit;

namespace MELDARIA.WpfLib.Controls
{
    #region [Using Directives] !Auto-Generated!

    #endregion [Using Directives]

    /// <summary>
    ///     double型UpDownコントロール
    /// </summary>
    public class DoubleUpDownEx : DoubleUpDown
    {
        public DoubleUpDownEx()
            : base()
        {
            Loaded += DoubleUpDownEx_Loaded;
        }

        private void DoubleUpDownEx_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // The inner TextBox comes from the control template, so it is only read once the
            // control is loaded; without it nothing is copied.
            if (this.TextBox != null)
            {
                var isInputMethodEnabled = System.Windows.Input.InputMethod.GetIsInputMethodEnabled(this);
                System.Windows.Input.InputMethod.SetIsInputMethodEnabled(this.TextBox, isInputMethodEnabled);
            }
        }

        protected override void ValidateValue(double? value)
        {
            if (!value.HasValue)
            {
                // Clearing the input resets the control to DefaultValue instead of leaving it
                // empty.
                Value = DefaultValue;
                return;
            }

            base.ValidateValue(value);
        }
    }

    /// <summary>数値のUpDownクラスを継承して新規作成</summary>
    public sealed class DoubleFixedUpDown : DoubleUpDownEx
    {
        #region ContolEvent

        /// <summary>値を1目盛り増やします。</summary>
        /// <remarks>上矢印が押されたら入力値 + Increment値が表示される。</remarks>
        protected sealed override void OnIncrement()
        {
            double inputValue;
            // Without a value, a non-zero Increment or parseable Text, the base control's normal
            // stepping is used.
            if (Value == null || Increment == null || Increment == 0 || !double.TryParse(Text, out inputValue))
            {
                base.OnIncrement();
                return;
            }

            var revisedValue = ReviseValue(inputValue, Increment.Value);
            // Example with Increment 0.25: typing 1.37 revises to 1.25, which is not above 1.37,
            // so the value becomes 1.5. Typing 1.5 revises to 1.5 and steps to 1.75.
            if (revisedValue > inputValue)
            {
                this.Value = revisedValue;
                return;
            }

            revisedValue = Math.Round(revisedValue + Increment.Value, Increment.Value.DecimalLength());
            this.Value = revisedValue;
        }

        /// <summary>値を1目盛り減らします。</summary>
        /// <remarks>下矢印が押されたら入力値 - Increment値が表示される。</remarks>
        protected sealed override void OnDecrement()
        {
            double inputValue;
            if (Value == null || Increment == null || Increment == 0 || !double.TryParse(Text, out inputValue))
            {
                base.OnDecrement();
                return;
            }

            var revisedValue = ReviseValue(inputValue, Increment.Value);

            // With Increment 0.25, typing 1.37 revises to 1.25, which is below it and is taken as
            // is; typing 1.25 steps down to 1.0.
            if (revisedValue < inputValue)
            {
                this.Value = revisedValue;
                return;
            }

            revisedValue = Math.Round(revisedValue - Increment.Value, Increment.Value.DecimalLength());
            this.Value = revisedValue;
        }

        #endregion ContolEvent

        #region Private Function

        /// <summary>入力値をIncrement値の倍数に切り捨てた値を返します。</summary>
        /// <param name="value">入力値</param>
        /// <param name="increment">設定値(Increment値)</param>
        /// <returns>補正後の値</returns>
        private double ReviseValue(double value, double increment)
        {
            if (!value.IsValid() || !increment.IsValid()) { return 0; }
            if (increment == 0) { return value; }

            var significantDigit = increment.DecimalLength();
            var remainder = Math.Round(value % increment, significantDigit);
            // A remainder rounded up to a full Increment leaves the value unchanged. Since % keeps
            // the dividend's sign, negatives truncate toward zero: -1.37 with 0.25 gives -1.25,
            // and the callers' comparisons still step correctly in both directions.
            var revisedValue = Math.Abs(remainder) >= Math.Abs(increment) ? value : value - remainder;
            revisedValue = Math.Round(revisedValue, significantDigit);
            return revisedValue;
        }

        #endregion Private Function
    }
}
