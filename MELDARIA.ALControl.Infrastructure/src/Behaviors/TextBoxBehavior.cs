/*
 * Restricts what a TextBox accepts. Typed text is first trimmed by TryValidate for newlines, tabs
 * and MaxLength. GetInsertedText then splices it into the current text, and TryValidateFormat
 * checks the resulting whole text. With InputType.Number that check demands a number within
 * MinNumber to MaxNumber, replacing bad text with 0, the broken bound, or the number's canonical
 * form. Key handlers filter keys, TextChanged repeats the format check after any change including
 * paste, and OnAttached applies it to the initial text. A change to MinNumber recoerces MaxNumber
 * so the maximum is kept no lower than the minimum.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Threading;
using MELDARIA.WpfLib.Common;
using MELDARIA.CommonLib.Linq;

namespace MELDARIA.ALControl.Infrastructure.Behaviors
{
    /// <summary>
    /// TextBoxの入力を制御する添付ビヘイビア
    /// </summary>
    public sealed class TextBoxBehavior : Behavior<TextBox>
    {
        #region Public Property
        /// <summary>
        /// 入力タイプ
        /// </summary>
        public InputType InputType
        {
            // With the default None, TryValidateFormat accepts any text unchanged and both key
            // handlers skip their filtering.
            get { return (InputType)GetValue(InputTypeProperty); }
            set { SetValue(InputTypeProperty, value); }
        }
        /// <summary>
        /// 入力タイプ
        /// </summary>
        private static readonly DependencyProperty InputTypeProperty =
            DependencyProperty.Register(
                "InputType",
                typeof(InputType),
                typeof(TextBoxBehavior),
                new PropertyMetadata(InputType.None));

        /// <summary>
        /// 数値を表す文字列引数の書式設定
        /// </summary>
        public NumberStyles NumberStyle
        {
            // Used both to parse the text and by GetPermissionKeys to decide whether decimal-point
            // and minus keys are allowed; the default Any allows both.
            get { return (NumberStyles)GetValue(NumberStyleProperty); }
            set { SetValue(NumberStyleProperty, value); }
        }
        /// <summary>
        /// 数値を表す文字列引数の書式設定
        /// </summary>
        private static readonly DependencyProperty NumberStyleProperty =
            DependencyProperty.Register(
                "NumberStyle",
                typeof(NumberStyles),
                typeof(TextBoxBehavior),
                new PropertyMetadata(NumberStyles.Any));

        /// <summary>
        /// フォーカスした際に、全て選択するか
        /// </summary>
        public bool IsFocusSelect
        {
            get { return (bool)GetValue(IsFocusSelectProperty); }
            set { SetValue(IsFocusSelectProperty, value); }
        }
        /// <summary>
        /// フォーカスした際に、全て選択するか
        /// </summary>
        private static readonly DependencyProperty IsFocusSelectProperty =
            DependencyProperty.Register(
                "IsFocusSelect",
                typeof(bool),
                typeof(TextBoxBehavior),
                new PropertyMetadata(false));

        /// <summary>
        /// 最小値.
        /// </summary>
        public double MinNumber
        {
            // Defaults to double.MinValue; every change runs OnMinNumberChanged, which recoerces
            // MaxNumber against the new minimum.
            get { return (double)GetValue(MinNumberProperty); }
            set { SetValue(MinNumberProperty, value); }
        }
        /// <summary>
        /// 最小値.
        /// </summary>
        private static readonly DependencyProperty MinNumberProperty =
            DependencyProperty.Register(
                "MinNumber",
                typeof(double),
                typeof(TextBoxBehavior),
                new PropertyMetadata(double.MinValue, OnMinNumberChanged),
                IsValidDoubleValue);

        /// <summary>
        /// 最大値.
        /// </summary>
        public double MaxNumber
        {
            // Reads return the coerced value, so this is never below MinNumber even if a smaller
            // value was set.
            get { return (double)GetValue(MaxNumberProperty); }
            set { SetValue(MaxNumberProperty, value); }
        }
        /// <summary>
        /// 最大値.
        /// </summary>
        private static readonly DependencyProperty MaxNumberProperty =
            DependencyProperty.Register(
                "MaxNumber",
                typeof(double),
                typeof(TextBoxBehavior),
                new PropertyMetadata(double.MaxValue, null, CoerceMaxNumber),
                IsValidDoubleValue);
        #endregion

        #region Protected Method
        /// <summary>
        /// 添付時に呼ばれます
        /// </summary>
        protected sealed override void OnAttached()
        {
            base.OnAttached();

            if (AssociatedObject == null)
                return;

            // イベントハンドラ登録.
            AssociatedObject.GotFocus += AssociatedObject_GotFocus;
            // Every handler added here is removed in OnDetaching with the same set of five events.
            AssociatedObject.TextChanged += AssociatedObject_TextChanged;
            AssociatedObject.PreviewTextInput += AssociatedObject_PreviewTextInput;
            AssociatedObject.PreviewKeyDown += AssociatedObject_PreviewKeyDown;
            AssociatedObject.KeyDown += AssociatedObject_KeyDown;

            // 数値入力フォーマットの場合の処理
            if (this.InputType == InputType.Number)
            {
                // The rest of this block runs only at attach time, so changing InputType later
                // does not add or remove the alignment, IME setting or menu.
                AssociatedObject.TextAlignment = TextAlignment.Right;

                // IMEによる入力を無効.
                System.Windows.Input.InputMethod.SetIsInputMethodEnabled(AssociatedObject, false);

                // 数値入力のみUndo-Redoは制御しない方がよいと考え、特別にここで設定.
                var contextMenu = new ContextMenu();
                contextMenu.Items.Add(ApplicationCommands.Cut);
                contextMenu.Items.Add(ApplicationCommands.Copy);
                contextMenu.Items.Add(ApplicationCommands.Paste);
                // Only Cut, Copy and Paste are offered; pasted text does not pass through
                // PreviewTextInput but is still rechecked by the TextChanged handler.
                this.AssociatedObject.ContextMenu = contextMenu;
            }

            string revised;
            // Normalises the starting text, e.g. an empty Number box fails the parse and becomes
            // "0".
            if (!TryValidateFormat(AssociatedObject.Text, out revised))
            {
                // Assigning Text raises TextChanged, which checks the revised text again; "0" then
                // passes and is left alone.
                AssociatedObject.Text = revised;
            }
        }

        /// <summary>
        /// 削除時に呼ばれます
        /// </summary>
        protected sealed override void OnDetaching()
        {
            base.OnDetaching();

            if (AssociatedObject == null)
                return;

            // イベントハンドラ削除.
            AssociatedObject.GotFocus -= AssociatedObject_GotFocus;
            AssociatedObject.TextChanged -= AssociatedObject_TextChanged;
            AssociatedObject.PreviewTextInput -= AssociatedObject_PreviewTextInput;
            AssociatedObject.PreviewKeyDown -= AssociatedObject_PreviewKeyDown;
            AssociatedObject.KeyDown -= AssociatedObject_KeyDown;
        }
        #endregion

        /// <summary>
        /// Private Method
        /// </summary>
        #region EventHandler
        /// <summary>
        /// GotFocusが発火した際に呼ばれるメソッド
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベントデータ</param>
        private void AssociatedObject_GotFocus(object sender, RoutedEventArgs e)
        {
            if (AssociatedObject == null || !IsFocusSelect)
                return;

            // With IsFocusSelect false, focus leaves the selection as it is.
            WpfUtility.BeginInvoke(AssociatedObject.SelectAll);
        }

        /// <summary>
        /// TextChanged発火時に呼ばれるイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベントデータ</param>
        private void AssociatedObject_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (AssociatedObject == null)
                return;

            string revised;
            // Example with MinNumber 0 and MaxNumber 100: text "150" is rewritten to "100" and the
            // caret moves to its end.
            if (!TryValidateFormat(AssociatedObject.Text, out revised))
            {
                // Writing Text raises TextChanged again, and the second pass sees the revised
                // text, which passes; the comparison skips a write that would change nothing.
                if (AssociatedObject.Text != revised)
                {
                    AssociatedObject.Text = revised;
                    // Assigning Text resets the caret, so it is placed back after the last
                    // character of the new text.
                    AssociatedObject.CaretIndex = revised.Length;
                }
            }
        }

        /// <summary>
        /// PreviewTextInput発火時に呼ばれるイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベントデータ</param>
        private void AssociatedObject_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (AssociatedObject == null)
                return;

            // 入力値をTextBoxに変換した形式で取得.
            var text = GetInsertedText(e.Text);

            // 入力値を制限.
            string revised;
            if (!TryValidateFormat(text, out revised))
            {
                // Cancelling the input and setting Text directly means the box shows the corrected
                // whole text; with MaxNumber 100, typing "3" after "12" leaves "100".
                e.Handled = true;

                AssociatedObject.Text = revised;
                AssociatedObject.CaretIndex = revised.Length;
            }
        }

        /// <summary>
        /// PreviewKeyDown発火時に呼ばれるイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベントデータ</param>
        private void AssociatedObject_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (AssociatedObject == null)
                return;

            switch (this.InputType)
            {
                case InputType.Number:
                    // 半角スペース押下を抑制.
                    // キーイベントは半角全角込み.
                    e.Handled = new[] { Key.Space }.Any(ignore => ignore == e.Key);
                    break;
            }
        }

        /// <summary>
        /// KeyDown発火時に呼ばれるイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベントデータ</param>
        private void AssociatedObject_KeyDown(object sender, KeyEventArgs e)
        {
            if (AssociatedObject == null)
                return;

            switch (this.InputType)
            {
                case InputType.Number:
                    {
                        // 除外するキー.
                        var ignoreKeys = new[] { Key.Escape, Key.Return, Key.Delete, Key.Back, Key.Tab };
                        // Escape, Enter, Delete, Backspace and Tab pass before the modifier test,
                        // so they keep working even with Shift, Ctrl or Alt held.
                        if (ignoreKeys.Any(key => key == e.Key))
                        {
                            e.Handled = false;
                            return;
                        }

                        // 修飾キー
                        bool isModified = Keyboard.Modifiers.HasFlag(ModifierKeys.Alt) ||
                                          Keyboard.Modifiers.HasFlag(ModifierKeys.Control) ||
                                          Keyboard.Modifiers.HasFlag(ModifierKeys.Shift);
                        // Any held Alt, Ctrl or Shift blocks the key; Shift with a digit key, for
                        // example, is handled and goes no further.
                        if (isModified)
                        {
                            e.Handled = true;
                            return;
                        }

                        // 現在値を取得.
                        var current = double.Parse(AssociatedObject.Text, NumberStyle);
                        // 0の場合は、"-0"を入力禁止
                        if (current == 0)
                        {
                            if (e.Key == Key.D0 || e.Key == Key.NumPad0)
                            {
                                e.Handled = true;
                                return;
                            }
                        }

                        // 数値キー
                        var isNumKey = (Key.D0 <= e.Key && e.Key <= Key.D9) ||
                                       (Key.NumPad0 <= e.Key && e.Key <= Key.NumPad9);

                        // 許可するキー.
                        var isPermission = isNumKey || this.GetPermissionKeys().Any(key => key == e.Key);
                        // Anything that is neither a digit nor a permitted key is handled; because
                        // only the keypad's Decimal and Subtract are permitted, the main
                        // keyboard's period and minus keys are blocked.
                        e.Handled = !isPermission;
                    }
                    break;
            }
        }

        /// <summary>
        /// 入力を許可するキーを取得
        /// </summary>
        /// <returns>入力を許可するキー</returns>
        private ReadOnlyCollection<Key> GetPermissionKeys()
        {
            var list = new System.Collections.Generic.List<Key>();

            switch (this.InputType)
            {
                case InputType.Number:
                    {
                        // NumberStyles.Any contains both AllowDecimalPoint and AllowLeadingSign,
                        // so with the default style the list holds Decimal and Subtract.
                        var isDecimal = NumberStyle.HasFlag(NumberStyles.AllowDecimalPoint);
                        if (isDecimal)
                            list.Add(Key.Decimal);
                        var isMinus = NumberStyle.HasFlag(NumberStyles.AllowLeadingSign);
                        if (isMinus)
                            list.Add(Key.Subtract);
                    }
                    break;
            }

            // The list is rebuilt on each call and reflects the current InputType and NumberStyle.
            return new ReadOnlyCollection<Key>(list);
        }
        #endregion

        #region For TryValidate
        /// <summary>
        /// カットアンドペーストを行ったテキスト内の改行とタブ文字を制限できます。<br/>
        /// このバージョンは文字列の制限のみ行います。
        /// 幅に関する制限はそれがなされたかを返します。
        /// </summary>
        /// <param name="value">
        /// ユーザーが入力した値、またはペーストしたテキストオブジェクトから取得した
        /// テキスト値。
        /// </param>
        /// <param name="revised">制限を加えた文字列</param>
        /// <returns>
        /// 入力が適切であり他の制限をかける必要がない場合は true。
        /// -or-
        /// 値がよくないため改善を要する場合は false。
        /// </returns>
        private bool TryValidate(string value, out string revised)
        {
            // Without a TextBox the input is reported as rejected with an empty result.
            if (AssociatedObject == null)
            {
                revised = string.Empty;
                return false;
            }

            // Null input becomes an empty string and is accepted without any checks.
            revised = value ?? string.Empty;
            bool accepted = true;
            if (!string.IsNullOrEmpty(value))
            {
                // 改行を制限します。
                int newLineIndex = revised.IndexOfAny(new[] { '\r', '\n' });
                if (!AssociatedObject.AcceptsReturn && newLineIndex > -1)
                {
                    accepted = false;
                    // The text is cut at the first line break when returns are not allowed:
                    // "ab\ncd" becomes "ab".
                    revised = revised.Substring(0, newLineIndex);
                }

                // タブの制限をかけます。
                int tabControlIndex = revised.IndexOf('\t');
                if (!AssociatedObject.AcceptsTab && tabControlIndex > -1)
                {
                    accepted = false;
                    // Tabs are replaced rather than removed, so "a\tb" becomes "a b" and its
                    // length does not change.
                    revised = revised.Replace('\t', ' ');
                }

                // 最大文字数を制限します。
                int maxLength = AssociatedObject.MaxLength;
                if (maxLength > 0)
                {
                    // The selected characters will be replaced, so they do not count: with Text
                    // "abc" and one character selected, currentLength is 2.
                    var currentLength = AssociatedObject.Text.Length - AssociatedObject.SelectionLength;
                    var addnewLength = revised.Length;
                    var totalLength = currentLength + addnewLength;

                    var remainLength = maxLength - currentLength;

                    // Continuing that example with MaxLength 5: "xyz" makes 5 and is accepted,
                    // while "wxyz" makes 6 and is cut to remainLength 3, giving "wxy"; if the text
                    // already exceeds MaxLength, remainLength is negative and nothing is cut.
                    if (remainLength >= 0 && totalLength > maxLength)
                    {
                        accepted = false;
                        revised = revised.Substring(0, remainLength);
                    }
                }
            }

            return accepted;
        }

        /// <summary>
        /// カットアンドペーストを行ったテキストを制限できます。
        /// </summary>
        /// <param name="value">
        /// ユーザーが入力した値、またはペーストしたテキストオブジェクトから取得した
        /// テキスト値。
        /// </param>
        /// <param name="revised">制限を加えた文字列</param>
        /// <returns>
        /// 入力が適切であり他の制限をかける必要がない場合は true。
        /// -or-
        /// 値がよくないため改善を要する場合は false。
        /// </returns>
        private bool TryValidateFormat(string value, out string revised)
        {
            // For any InputType other than Number, the text is returned unchanged and accepted.
            revised = value ?? string.Empty;

            bool accepted = true;
            switch (this.InputType)
            {
                case InputType.Number:
                    double current;
                    // A null format provider means the current culture's symbols apply; "abc" or
                    // an empty string fails and becomes "0".
                    if (!double.TryParse(value, this.NumberStyle, null, out current))
                    {
                        // 数値に変換できない場合は、デフォルト値(0)を入れる.
                        revised = "0";
                        accepted = false;
                    }
                    else if (current < this.MinNumber)
                    {
                        // 最小値を下回る場合は、最小値を入れる.
                        revised = this.MinNumber.ToString();
                        accepted = false;
                    }
                    else if (current > this.MaxNumber)
                    {
                        // 最大値を上回る場合は、最大値を入れる.
                        revised = this.MaxNumber.ToString();
                        accepted = false;
                    }
                    else
                    {
                        // Rewrites to the canonical form, for example "007" becomes "7"; text that
                        // holds a decimal point is kept as typed so that decimals can be entered.
                        var canonical = current.ToString();
                        // Besides leading zeros, this drops signs and group separators that
                        // NumberStyle accepts: "+5" becomes "5" and "1,000" becomes "1000", while
                        // "1.50" is kept as typed.
                        if (canonical != revised &&
                            !revised.Contains(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator))
                        {
                            revised = canonical;
                            accepted = false;
                        }
                    }
                    break;
            }

            return accepted;
        }

        /// <summary>
        /// 入力した値がテキストボックスにどのような形式で入力されたかを取得する
        /// </summary>
        /// <param name="value">ユーザーが入力した値、またはペーストしたテキストオブジェクトから取得したテキスト値。</param>
        /// <returns>入力値を反映したテキストボックスの文字列</returns>
        private string GetInsertedText(string value)
        {
            if (AssociatedObject == null)
                return string.Empty;

            // テキストを制限.
            string revised;
            // The accepted flag is ignored; only the trimmed text is used.
            this.TryValidate(value, out revised);
            if (string.IsNullOrEmpty(revised))
            {
                // Input that trims to nothing, such as a lone line break when returns are not
                // accepted, leaves the current text to be checked unchanged.
                return AssociatedObject.Text;
            }

            // 現在の配置位置を取得.
            var current = AssociatedObject.CaretIndex;
            var selection = AssociatedObject.SelectionLength;

            // テキストボックスにsilterルールを適用した場合の配置を取得.
            var text = AssociatedObject.Text ?? string.Empty;
            // Replaces the selection with the input at the caret: "12345" with the caret at 1, two
            // characters selected and input "9" gives "1945".
            if (current + selection <= text.Length)
            {
                text = text.Remove(current, selection).Insert(current, revised);
            }
            return text;
        }
        #endregion

        #region For MinNumber,MaxNumberProperty
        /// <summary>
        /// MinNumberプロパティの値が変更された際に呼ばれるコールバック
        /// </summary>
        /// <param name="d">依存関係プロパティを持っているオブジェクト</param>
        /// <param name="e">値の変更に関するデータ</param>
        private static void OnMinNumberChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textBox = d as TextBoxBehavior;
            if (textBox == null)
            {
                return;
            }

            // Coercion re-runs on MaxNumber's set value: setting MinNumber to 50 while MaxNumber
            // is 20 yields 50, and setting MinNumber back to 0 restores 20.
            textBox.CoerceValue(MaxNumberProperty);
        }

        /// <summary>
        /// MaxNumberプロパティの値の値を、コールバックで強制変換するメソッド
        /// </summary>
        /// <param name="d">依存関係プロパティを持っているオブジェクト</param>
        /// <param name="value">プロパティの値</param>
        /// <returns>補正した値</returns>
        private static object CoerceMaxNumber(DependencyObject d, object value)
        {

            TextBoxBehavior textBox = d as TextBoxBehavior;
            if (textBox == null || value == null)
            {
                // A non-behavior owner or a null value falls back to the registered default,
                // double.MaxValue.
                return MaxNumberProperty.DefaultMetadata.DefaultValue;
            }

            double num;
            // The value is round-tripped through text in the current culture; if parsing fails,
            // the default maximum is used.
            if (!double.TryParse(value.ToString(), out num))
            {
                return MaxNumberProperty.DefaultMetadata.DefaultValue;
            }

            // Max値よりMin値の方が大きい場合は、Min値の値に合わせる.
            if (num < textBox.MinNumber)
            {
                // Raising the maximum to the minimum keeps the range non-empty, e.g. Min 10 with a
                // requested Max 5 gives Max 10.
                num = textBox.MinNumber;
            }

            return num;
        }

        /// <summary>
        /// DependencyPropertyと紐づけるメソッドに与える引数のデリゲートを受け取ります
        /// </summary>
        /// <param name="value">double型の値</param>
        /// <returns>bool型が返ります</returns>
        private static bool IsValidDoubleValue(object value)
        {
            // Anything that is not a double is rejected outright; for doubles the verdict comes
            // from IsValid.
            double? num = value as double?;
            if (num == null)
            {
                return false;
            }

            return num.Value.IsValid();
        }
        #endregion
    }
}
