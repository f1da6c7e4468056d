/*
 * Integer up-down control that, once loaded, copies its IME-enabled setting to the inner template
 * TextBox and replaces a null value with DefaultValue before base validation runs.
 */
using Xceed.Wpf.Toolkit;

namespace MELDARIA.WpfLib.Controls
{
    #region [Using Directives] !Auto-Generated!

    #endregion [Using Directives]

    /// <summary>
    ///     int型UpDownコントロール
    /// </summary>
    public class IntegerUpDownEx : IntegerUpDown
    {
        public IntegerUpDownEx()
            : base()
        {
            Loaded += IntegerUpDownEx_Loaded;
        }

        private void IntegerUpDownEx_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.TextBox != null)
            {
                var isInputMethodEnabled = System.Windows.Input.InputMethod.GetIsInputMethodEnabled(this);
                System.Windows.Input.InputMethod.SetIsInputMethodEnabled(this.TextBox, isInputMethodEnabled);
            }
        }

        protected override void ValidateValue(int? value)
        {
            if (!value.HasValue)
            {
                // Clearing the text therefore resets the control to DefaultValue rather than
                // leaving it empty.
                Value = DefaultValue;
                return;
            }

            base.ValidateValue(value);
        }
    }
}
