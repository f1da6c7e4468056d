/*
 * Holds the application's WPF routed commands as shared static instances, so that menus, buttons
 * and command bindings anywhere in the UI can name the same objects. No command carries logic of
 * its own. When a control raises one, WPF routes it up the element tree from the command target to
 * the first CommandBinding registered for that exact instance. If no binding answers CanExecute,
 * the command counts as not executable, and controls bound to it are disabled.
 */
using System;
using System.Windows.Input;

namespace MELDARIA.D2K.Command {
    /// <summary>
    /// Global Commands
    /// </summary>
    public static class D2KAppCommands {

        #region App.xaml　※イベントハンドラなし
        /// <summary>
        /// パネルView表示
        /// </summary>
        public static readonly RoutedCommand ViewVisible = new RoutedCommand();

        /// <summary>
        /// フローティング表示
        /// </summary>
        public static readonly RoutedCommand ViewFloating = new RoutedCommand();

        /// <summary>
        /// ドッキング表示
        /// </summary>
        public static readonly RoutedCommand ViewDocking = new RoutedCommand();

        /// <summary>
        /// スプリッター表示
        /// </summary>
        public static readonly RoutedCommand ViewSplitter = new RoutedCommand();

        #endregion

        #region ALL MUTE

        /// <summary>
        /// Each field is a separate object created once when the class is initialised, and bindings
        /// match by reference rather than by name. Replacing a field, or creating a new
        /// RoutedCommand with the same name elsewhere, would disconnect it from the existing
        /// bindings.
        /// </summary>
        public static readonly RoutedCommand AllMuteViewVisible = new RoutedCommand();
        public static readonly RoutedCommand AllMute = new RoutedCommand();

        #endregion

        #region Routing Monitor　※イベントハンドラなし
        /// <summary>
        /// Routing Monitor 表示
        /// </summary>
        public static readonly RoutedCommand RoutingMonitorViewVisible = new RoutedCommand();

        #endregion

        #region ファイル
        /// <summary>
        /// インポート
        /// </summary>
        public static readonly RoutedCommand ImportUnit = new RoutedCommand();

        /// <summary>
        /// 新規ユニット作成
        /// </summary>
        public static readonly RoutedCommand UnitNew = new RoutedCommand();

        /// <summary>
        /// ユニット削除
        /// </summary>
        public static readonly RoutedCommand UnitDelete = new RoutedCommand();

        /// <summary>
        /// These commands are built with the parameterless constructor, so no input gestures are
        /// attached here. Any keyboard shortcut has to come from an InputBinding.
        /// </summary>
        public static readonly RoutedCommand UnitConfig = new RoutedCommand();

        public static readonly RoutedCommand SlotInfo = new RoutedCommand();

        public static readonly RoutedCommand NameSetting = new RoutedCommand();

        #endregion

        #region Boxボタン
        /// <summary>
        /// Boxボタンコピー
        /// </summary>
        public static readonly RoutedUICommand BoxButtonCopy = new RoutedUICommand();

        /// <summary>
        /// The Box button group uses RoutedUICommand, which derives from RoutedCommand and adds a
        /// Text property for display. No text is supplied here, so any caption has to be set on the
        /// control or binding.
        /// </summary>
        public static readonly RoutedUICommand BoxButtonPaste = new RoutedUICommand();

        public static readonly RoutedUICommand BoxButtonClear = new RoutedUICommand();

        public static readonly RoutedUICommand BoxProtection = new RoutedUICommand();
        #endregion

        #region メモリー
        /// <summary>
        /// All four memory commands are independent instances. A handler bound to ChangeMemory does
        /// not fire for PrimaryMemory.
        /// </summary>
        public static readonly RoutedCommand ChangeMemory = new RoutedCommand();

        public static readonly RoutedCommand StoreMemory = new RoutedCommand();

        public static readonly RoutedCommand MemorySettings = new RoutedCommand();

        public static readonly RoutedCommand PrimaryMemory = new RoutedCommand();

        #endregion

        #region Protocol 通信
        /// <summary>
        /// Connect and Disconnect are separate commands, so whether each is enabled is decided by
        /// whichever binding handles it. Nothing here links their CanExecute results.
        /// </summary>
        public static readonly RoutedCommand Connect = new RoutedCommand();
        public static readonly RoutedCommand Disconnect = new RoutedCommand();
        public static readonly RoutedCommand BulkTx = new RoutedCommand();
        public static readonly RoutedCommand BulkRx = new RoutedCommand();
        public static readonly RoutedCommand AutoConnect = new RoutedCommand();
        public static readonly RoutedCommand Firmware = new RoutedCommand();
        #endregion

        #region 設定
        public static readonly RoutedCommand IPSetting = new RoutedCommand();

        public static readonly RoutedCommand ConsoleMon = new RoutedCommand();

        /// <summary>
        /// MemoryRecall and MemoryStore are distinct from the ChangeMemory and StoreMemory commands
        /// above. Routing treats them as unrelated, even where their names are close.
        /// </summary>
        public static readonly RoutedCommand MemoryRecall = new RoutedCommand();

        public static readonly RoutedCommand MemoryStore = new RoutedCommand();

        public static readonly RoutedCommand SecuritySetting = new RoutedCommand();

        public static readonly RoutedCommand ChangeSafeSetting = new RoutedCommand();

        public static readonly RoutedCommand ConsoleSelMoniLink = new RoutedCommand();

        public static readonly RoutedCommand ContactInput = new RoutedCommand();

        public static readonly RoutedCommand ContactOutput = new RoutedCommand();

        public static readonly RoutedCommand ContactVCA = new RoutedCommand();

        public static readonly RoutedCommand CobraBundleSetting = new RoutedCommand();

        public static readonly RoutedCommand CobraBundleAllSetting = new RoutedCommand();

        public static readonly RoutedCommand SyncModeSetting = new RoutedCommand();

        public static readonly RoutedCommand AuxCommSetting = new RoutedCommand();

        /// <summary>
        /// ChangeFaderLayer and PrimaryFaderLayer follow the same pattern as ChangeMemory and
        /// PrimaryMemory. Each still needs its own CommandBinding.
        /// </summary>
        public static readonly RoutedCommand ChangeFaderLayer = new RoutedCommand();

        public static readonly RoutedCommand PrimaryFaderLayer = new RoutedCommand();

        public static readonly RoutedCommand ConsoleSetting = new RoutedCommand();

        #endregion

        #region ヘルプ

        /// <summary>
        /// Like every command here, Version does nothing until some element in the route registers
        /// a binding for it.
        /// </summary>
        public static readonly RoutedCommand Version = new RoutedCommand();

        #endregion

        #region 起動時ファイルオープン

        /// <summary>
        /// FileOpenAtStartup is a routed command like the rest. To execute, it needs a target
        /// inside an element tree that holds its binding.
        /// </summary>
        public static readonly RoutedCommand FileOpenAtStartup = new RoutedCommand();

        #endregion

    }

}
