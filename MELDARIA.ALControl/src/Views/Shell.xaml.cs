/*
 * Main window whose content region can be moved into a separate owned window and back. The layout
 * event is handled by reading Config.ContentViewLayout rather than the payload. The floating
 * window's size is stored in Config, so the next float reopens at the last size. The
 * _floatingWindow field tells the handlers whether the content is floating at the moment.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Configuration;
using MELDARIA.ALControl.Infrastructure.Events;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControl.ViewModels;

namespace MELDARIA.ALControl.Views
{
    /// <summary>
    /// Shell.xaml の相互作用ロジック
    /// </summary>
    [Export]
    public sealed partial class Shell : Window
    {
        /// <summary>フローティング状態のコンテントエリアを載せるウィンドウです。</summary>
        private Window _floatingWindow;

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public Shell()
        {
            this.InitializeComponent();
            // The subscription is made once per shell, for its lifetime.
            Service.EventAggregator.GetEvent<ContentViewLayoutChangeEvent>().Subscribe(this.OnContentViewLayoutChange);
        }

        /// <summary>
        /// 編集されたプロジェクトを保存するか確かめ、[キャンセル]または保存中なら閉じません。
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            // The base handler runs first, so a cancel already set is kept and CanClose is asked
            // only when closing is still allowed.
            base.OnClosing(e);
            var viewModel = this.DataContext as ShellViewModel;
            if (!e.Cancel && viewModel != null && !viewModel.CanClose())
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// フローティングではコンテント領域の中身を自分の持つウィンドウへ移し、ドッキング・非表示では戻します。
        /// </summary>
        private void OnContentViewLayoutChange(object payload)
        {
            if (Config.ContentViewLayout == ContentViewLayout.Floating)
            {
                // A repeated floating event while a floating window exists does nothing, so no
                // second window is made.
                if (this._floatingWindow != null)
                {
                    return;
                }
                var content = this.RegionContent.Content;
                // The content is detached first because a WPF element can have only one logical
                // parent.
                this.RegionContent.Content = null;
                this._floatingWindow = new Window
                {
                    Owner = this,
                    Title = UIResources.WindowFloatingTitle,
                    Width = Config.FloatingWidth,
                    Height = Config.FloatingHeight,
                    Content = content,
                };
                this._floatingWindow.Closing += this.FloatingWindow_Closing;
                this._floatingWindow.Show();
            }
            else if (this._floatingWindow != null)
            {
                var window = this._floatingWindow;
                // DockContent clears _floatingWindow before Close, so FloatingWindow_Closing sees
                // a different sender and leaves IsContentViewFloating unchanged.
                this.DockContent();
                window.Close();
            }
        }

        /// <summary>
        /// ウィンドウを閉じられたら、コンテントエリアをドッキングに戻します。
        /// </summary>
        private void FloatingWindow_Closing(object sender, CancelEventArgs e)
        {
            // The sender still matches only when the user closed the floating window directly;
            // then the floating flag in Config is reset.
            if (this._floatingWindow == sender)
            {
                this.DockContent();
                Config.IsContentViewFloating = false;
            }
        }

        /// <summary>
        /// ウィンドウの大きさを次のフローティングのために覚え、中身をコンテント領域へ戻します。
        /// </summary>
        private void DockContent()
        {
            var window = this._floatingWindow;
            // The field is cleared first so the Closing handler can tell a close from here apart
            // from a user close.
            this._floatingWindow = null;
            Config.FloatingWidth = window.Width;
            Config.FloatingHeight = window.Height;
            var content = window.Content;
            // The window lets go of the content before the region takes it, since an element can
            // have only one parent.
            window.Content = null;
            this.RegionContent.Content = content;
        }
    }
}
