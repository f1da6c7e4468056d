/*
 * Holds the content area's layout settings as static values shared by the whole process. Each
 * setter returns early when the value is unchanged. Visibility, stretch and docking-height changes
 * publish ContentViewLayoutChangeEvent with a null payload through Common.Service.EventAggregator.
 * A floating change publishes only while the area is visible, and floating width and height are
 * stored without any event. ContentViewLayout combines the two flags into one state, and
 * subscribers must read it, or the other properties, back from here because the payload carries
 * nothing.
 */
using Microsoft.Practices.Prism;
using System;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Events;
using MELDARIA.ALControlLib.AppParameterSection;

namespace MELDARIA.ALControl.Infrastructure.Configuration
{
    public static class Config
    {
        /// <summary>
        /// コンテントエリアがフローティング状態であるかどうかを取得、設定します。
        /// </summary>
        public static bool IsContentViewFloating
        {
            get
            {
                return _isContentViewFloating;
            }
            set
            {
                // The early return means that assigning the same value again never republishes the
                // layout event.
                if (_isContentViewFloating == value)
                {
                    return;
                }
                _isContentViewFloating = value;

                // 表示中の場合のみ、通知する。
                if (IsContentViewVisible)
                {
                    // The payload is null, so handlers learn the new arrangement only by reading
                    // ContentViewLayout or the size properties.
                    Common.Service.EventAggregator.GetEvent<ContentViewLayoutChangeEvent>().Publish(null);
                }
            }
        }
        private static bool _isContentViewFloating = false;

        /// <summary>
        /// コンテントエリアが表示されているかどうかを取得します。
        /// </summary>
        public static bool IsContentViewVisible
        {
            get
            {
                return _isContentViewVisible;
            }
            set
            {
                if (_isContentViewVisible == value)
                {
                    return;
                }
                _isContentViewVisible = value;
                // The event is published on both hiding and showing, because either change moves
                // ContentViewLayout between Hidden and Docking or Floating.
                Common.Service.EventAggregator.GetEvent<ContentViewLayoutChangeEvent>().Publish(null);
            }
        }
        /// <summary>
        /// Starts true while the floating flag starts false, so the initial ContentViewLayout is
        /// Docking.
        /// </summary>
        private static bool _isContentViewVisible = true;

        /// <summary>
        /// コンテントエリアが表示で、ドッキング（非フローティング）状態にあり、
        /// コンテント領域に設定する大きさが、スクロールビュアのコンテント領域より小さいなら、
        /// コンテント領域を拡大するかどうかを取得します。
        /// </summary>
        public static bool CanContentViewStretch
        {
            get
            {
                return _canContentViewStretch;
            }
            set
            {
                if (_canContentViewStretch == value)
                {
                    return;
                }
                _canContentViewStretch = value;
                Common.Service.EventAggregator.GetEvent<ContentViewLayoutChangeEvent>().Publish(null);
            }
        }
        private static bool _canContentViewStretch = false;

        /// <summary>
        /// ドッキング(非フローティング)状態での、
        /// コンテントエリアの高さを取得、設定します。
        /// </summary>
        public static double DockingHeight
        {
            get
            {
                return _dockingHeight;
            }
            set
            {
                // Double.Equals treats NaN as equal to NaN, so assigning NaN twice publishes only
                // once, where == would publish every time.
                if (_dockingHeight.Equals(value))
                {
                    return;
                }
                _dockingHeight = value;

                // レイアウトの変更を通知する。
                Common.Service.EventAggregator.GetEvent<ContentViewLayoutChangeEvent>().Publish(null);
            }
        }
        private static double _dockingHeight = 350;

        /// <summary>
        /// フローティング状態での、コンテントエリアの幅を取得、設定します。
        /// </summary>
        public static double FloatingWidth
        {
            get
            {
                return _floatingWidth;
            }
            set
            {
                if (_floatingWidth.Equals(value))
                {
                    return;
                }
                // Unlike DockingHeight, a floating size change publishes nothing, so subscribers
                // to ContentViewLayoutChangeEvent are not told of it.
                _floatingWidth = value;
            }
        }
        private static double _floatingWidth = 950;

        /// <summary>
        /// フローティング状態での、コンテントエリアの高さを取得、設定します。
        /// </summary>
        public static double FloatingHeight
        {
            get
            {
                return _floatingHeight;
            }
            set
            {
                if (_floatingHeight.Equals(value))
                {
                    return;
                }
                _floatingHeight = value;
            }
        }
        private static double _floatingHeight = 410;

        /// <summary>
        /// コンテントビューのレイアウト状態を取得します。
        /// </summary>
        public static ContentViewLayout ContentViewLayout
        {
            get
            {
                // Visibility wins: a hidden area yields Hidden whatever the floating flag holds.
                // For example, visible true with floating false gives Docking, and visible false
                // with floating true gives Hidden.
                return IsContentViewVisible ?
                       IsContentViewFloating ?
                           ContentViewLayout.Floating :
                           ContentViewLayout.Docking :
                       ContentViewLayout.Hidden;
            }
        }

        /// <summary>
        /// 開発モードの状態を表す値を取得、設定します。<br/>
        /// アプリケーションの実行開始時に変更してください。
        /// </summary>
        public static bool IsDevelopMode { get; set; }
    }
}
