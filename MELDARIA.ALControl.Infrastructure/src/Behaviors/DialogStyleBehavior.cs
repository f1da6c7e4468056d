/*
 * Applies a dialog look to the window that hosts the attached element. Once the element first
 * loads, the window's Style is bound to this behavior's Style. When IsSystemMenuVisible is false,
 * the system-menu bit is also cleared from the native window style. The hosting window is looked
 * up only at Loaded time, so nothing happens before then. The Loaded handler unsubscribes itself
 * after a successful run, so the work happens once per attachment.
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Interactivity;
using System.Windows.Interop;
using MELDARIA.CommonLib.Win32;

namespace MELDARIA.ALControl.Infrastructure.Behaviors
{
    /// <summary>
    /// ダイアログのスタイルを制御するビヘイビア
    /// </summary>
    public sealed class DialogStyleBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// スタイル
        /// </summary>
        public Style Style
        {
            // Defaults to null; once AssociatedObject_Loaded has bound the window's Style to this
            // property, any later change here is applied to the window as well.
            get { return GetValue(StyleProperty) as Style; }
            set { SetValue(StyleProperty, value); }
        }
        /// <summary>
        /// スタイル
        /// </summary>
        private static readonly DependencyProperty StyleProperty =
            DependencyProperty.Register(
                "Style",
                typeof(Style),
                typeof(DialogStyleBehavior),
                new UIPropertyMetadata(null, null));

        /// <summary>
        /// システムメニュー表示フラグ
        /// </summary>
        public bool IsSystemMenuVisible
        {
            // Defaults to true, so the native window style is left untouched unless a caller sets
            // this to false.
            get { return (bool)GetValue(IsSystemMenuVisibleProperty); }
            set { SetValue(IsSystemMenuVisibleProperty, value); }
        }
        /// <summary>
        /// システムメニュー表示フラグ
        /// </summary>
        private static readonly DependencyProperty IsSystemMenuVisibleProperty =
            DependencyProperty.Register(
                "IsSystemMenuVisible",
                typeof(bool),
                typeof(DialogStyleBehavior),
                new UIPropertyMetadata(true, null));

        /// <summary>
        /// アタッチ時処理
        /// </summary>
        protected sealed override void OnAttached()
        {
            base.OnAttached();

            if (this.AssociatedObject == null)
                return;

            // The work is deferred to Loaded because the hosting window and its native handle are
            // looked up only once the element has been loaded into a window.
            this.AssociatedObject.Loaded += this.AssociatedObject_Loaded;
        }

        /// <summary>
        /// デタッチ時処理
        /// </summary>
        protected sealed override void OnDetaching()
        {
            // Nothing is undone here: the window keeps its Style binding and any style bits
            // already cleared.
            base.OnDetaching();
        }

        /// <summary>
        /// 要素ロード時処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント引数</param>
        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            var window = Window.GetWindow(this.AssociatedObject);
            // Without a Window ancestor the method returns before unsubscribing, so a later Loaded
            // event runs this lookup again.
            if (window == null)
                return;

            // スタイル設定.
            var binding = new Binding("Style") { Source = this };
            // The binding's source is this behavior, so the window's Style follows this behavior's
            // Style from now on rather than taking a one-time copy.
            window.SetBinding(Window.StyleProperty, binding);

            // ウィンドウ固有制御.
            if (!this.IsSystemMenuVisible)
            {
                // システムメニューを非表示にし、ダイアログ風にする.
                var hwnd = new WindowInteropHelper(window).Handle;
                // Clearing the system menu flag from the window style removes the icon and close box
                // from the title bar.
                var dwWndStyle = NativeMethods.GetWindowLong(hwnd, (int)WindowLongIndex.Style);
                // ANDing with the complement of SysMenu clears only that bit and keeps every other
                // style flag the window already has.
                NativeMethods.SetWindowLong(hwnd, (int)WindowLongIndex.Style, dwWndStyle & ~(uint)MELDARIA.CommonLib.Win32.WindowStyle.SysMenu);
            }

            // Unsubscribing stops a later Loaded, for example after the element is re-added to the
            // tree, from binding and restyling the window again.
            this.AssociatedObject.Loaded -= this.AssociatedObject_Loaded;
        }
    }
}
