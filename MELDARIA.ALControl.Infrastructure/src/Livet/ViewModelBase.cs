using System;
using System.ComponentModel;
using System.Windows;
using Livet;
using Livet.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.WpfLib.Common;
using MELDARIA.WpfLib.Linq;


namespace MELDARIA.ALControl.Infrastructure.Livet
{
    /// <summary>
    /// ViewModel 基底クラス .
    /// </summary>
    [Serializable]
    public abstract class ViewModelBase : ViewModel, IValidationInfo, IDataErrorInfo, INavigationAware
    {
        /// <summary>
        /// View動作中判定フラグ .
        /// </summary>
        private Boolean _isLoaded;

        #region プロパティ .


        #region コマンド .


        /// <summary>
        /// Viewロードコマンド .
        /// </summary>
        private ViewModelCommand _viewLoadedCommand;

        /// <summary>
        /// Viewアンロードコマンド .
        /// </summary>
        private ViewModelCommand _viewUnloadedCommand;

        #endregion コマンド .


        #region プロパティ .


        /// <summary>
        /// Viewロードコマンド .
        /// </summary>
        public ViewModelCommand ViewLoadedCommand
        {
            // Built on first read and then reused, so bindings that fetch the command more than
            // once always get the same instance.
            get
            {
                if (this._viewLoadedCommand == null)
                {
                    this._viewLoadedCommand = new ViewModelCommand(this.ViewLoaded);
                }

                return this._viewLoadedCommand;
            }
        }


        /// <summary>
        /// Viewアンロードコマンド .
        /// </summary>
        public ViewModelCommand ViewUnloadedCommand
        {
            get
            {
                if (this._viewUnloadedCommand == null)
                {
                    this._viewUnloadedCommand = new ViewModelCommand(this.ViewUnloaded);
                }

                return this._viewUnloadedCommand;
            }
        }


        /// <summary>
        /// デザインモード判定 .
        /// </summary>
        protected Boolean IsDesignMode
        {
            get
            {
                // Reads the default of IsInDesignMode registered on DependencyObject; inside a
                // designer that default is true, at run time it is false.
                return (Boolean)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue;
            }
        }


        /// <summary>
        /// <see cref="IRegionManager"/> を取得します .
        /// End-User の要求に従って、配置される親の Region が エクスポートされたViewの Viewに挿入されます .
        /// </summary>
        protected IRegionManager RegionManager
        {
            get
            {
                // Passes through to Service, which resolves the region manager from the service
                // locator on first use and caches it.
                return Service.RegionManager;
            }
        }


        #endregion プロパティ .


        #region インターフェイス プロパティ .


        /// <summary>
        /// アプリケーションの自動検証 .
        /// エラー表示用 .
        /// </summary>
        public virtual String this[String columnName]
        {
            get
            {
                // Called by WPF binding for each bound property name; a null or empty result means
                // that property shows no error.
                return this.GetPropertyError(columnName);
            }
        }


        /// <summary>
        /// アプリケーションの自動検証 .
        /// エラー判定用 .
        /// </summary>
        public String Error
        {
            get
            {
                return this.GetError();
            }
        }


        /// <summary>
        /// アプリケーションの自動検証 .
        /// エラー判定用 .
        /// </summary>
        public Boolean HasError
        {
            get
            {
                return !String.IsNullOrEmpty(this.Error);
            }
        }


        #endregion インターフェイス プロパティ .


        #endregion プロパティ .


        #region インターフェイス メソッド .


        /// <summary>
        /// <see cref="INavigationAware.IsNavigationTarget"/> のインプメンテーションメソッド .
        /// </summary>
        /// <param name="navigationContext">ナビゲーションコンテキスト .</param>
        /// <returns>
        /// true : ナビゲーションでこのオブジェクトのインスタンスを再利用をする .
        /// false : そうでなければ新しいインスタンスを作成することができます .
        /// </returns>
        /// 
        public virtual Boolean IsNavigationTarget(NavigationContext navigationContext)
        {
            // Returning true tells Prism to reuse this instance for every navigation request to
            // this view, whatever the context holds.
            return true;
        }


        /// <summary>
        /// <see cref="INavigationAware.OnNavigatedFrom"/> のインプメンテーションメソッド .
        /// </summary>
        /// <param name="navigationContext">ナビゲーションコンテキスト .</param>
        public virtual void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }


        /// <summary>
        /// <see cref="INavigationAware.OnNavigatedTo"/> のインプメンテーションメソッド .
        /// </summary>
        /// <param name="navigationContext">ナビゲーションコンテキスト .</param>
        public virtual void OnNavigatedTo(NavigationContext navigationContext)
        {
        }


        /// <summary>
        /// アプリケーションの自動検証用 .
        /// </summary>
        /// <param name="propertyName">
        /// プロパティ名 .
        /// nullを渡した時には、クラス単位での検証にすることを想定しています .
        /// </param>
        /// <returns>
        /// エラーが無い時は空文字列 . 
        /// エラーがある場合はエラーメッセージ .
        /// </returns>
        public virtual String OnValidate(String propertyName)
        {
            // The base has no rules, so every property validates as clean until a derived class
            // overrides this.
            return String.Empty;
        }


        /// <summary>
        /// EventAggregatorを経由して通信するイベント(購読側)のイベント登録関数 .
        /// </summary>
        protected virtual void SubscribeEvents()
        {
        }


        /// <summary>
        /// EventAggregatorを経由して通信するイベント(購読側)のイベント解除関数 .
        /// </summary>
        protected virtual void UnsubscribeEvents()
        {
        }


        /// <summary>
        /// Viewロード処理 .
        /// </summary>
        protected virtual void OnLoaded()
        {
        }


        /// <summary>
        /// Viewアンロード処理 .
        /// </summary>
        protected virtual void OnUnloaded()
        {
        }


        #endregion インターフェイス メソッド .


        protected TEventType GetEvent<TEventType>()
            where TEventType : EventBase, new()
        {
            // Each event type is a single shared instance per aggregator, so publishers and
            // subscribers meet by type alone.
            return Service.EventAggregator.GetEvent<TEventType>();
        }


        #region 内部メソッド .


        /// <summary>
        /// Viewコマンド実行の可否を判定 .
        /// </summary>
        /// <returns>true:コマンド実行可 .</returns>
        private Boolean CanExecuteViewCommand()
        {
            // Any exception while probing application state is taken as "cannot run", so view
            // commands never throw during teardown.
            try
            {
                // ShutdownStarted .
                // Called near the beginning of the shutdown process before closing all windows.
                // Note that this property becomes true at the start of the shutdown sequence
                // regardless of whether shutdown is ultimately canceled and excludes actual
                // application exit due to Windows logoff or shutdown.
                if (System.Environment.HasShutdownStarted)
                {
                    // Once the CLR has begun shutdown, touching the application or its windows can
                    // fail, so the command is skipped.
                    return false;
                }
                else if (Application.Current == null)
                {
                    // Application.Current is null outside a WPF application or after it has gone,
                    // so nothing can be subscribed.
                    return false;
                }
                else if ((Application.Current.ShutdownMode == ShutdownMode.OnMainWindowClose) &&
                    (Application.Current.MainWindow == null))
                {
                    // Called after the main window closes but before the application ends.
                    // The application closes when the main window closes if the ShutdownMode
                    // property is set to OnMainWindowClose (which is the default shutdown mode).
                    return false;
                }

                // Called after the shutdown process is completed and the application is about to end.
                // The application ends automatically when the last window closes if the
                // ShutdownMode property is set to OnLastWindowClose (which is not the default).
                else if ((Application.Current.ShutdownMode == ShutdownMode.OnLastWindowClose) &&
                    (Application.Current.Windows.Count == 0))
                {
                    // No windows left under OnLastWindowClose means the application is ending and
                    // there is no view to serve.
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Viewロード処理 .
        /// </summary>
        private void ViewLoaded()
        {
            // たまにWindowのLoadedのイベントが2度呼ばれた時があり、その時OnLoaded()と SubscribeEvents()が2度呼ばれていた .
            // 2度呼ばれると、データベースのStream情報取得時にDataReaderクラスがOpenされた状態のままになり不具合が発生する .
            // よって処理の前に判定処理を入れる .
            if (!this._isLoaded)
            {
                // The flag is set before the shutdown check, so a load refused during shutdown
                // still counts as loaded and the matching unload will clear it.
                this._isLoaded = true;

                // アプリケーションの終了中は実行しない .
                if (!this.CanExecuteViewCommand())
                {
                    return;
                }

                // 通信するイベントの購読登録処理及び、View情報の初期化処理を実施 .
                this.SubscribeEvents();

                // 個別のViewModel処理を実行 .
                this.OnLoaded();
            }
        }


        /// <summary>
        /// Viewアンロード処理 .
        /// </summary>
        private void ViewUnloaded()
        {
            if (this._isLoaded)
            {
                // The flag is cleared before the shutdown check, so a later unload without a new
                // load does nothing.
                this._isLoaded = false;
                // アプリケーションの終了中は実行しない .
                if (!CanExecuteViewCommand())
                {
                    return;
                }

                // 個別のViewModel処理を実行 .
                this.OnUnloaded();

                // 通信するイベントの登録解除処理を実施 .
                this.UnsubscribeEvents();
            }
        }


        #endregion 内部メソッド .
    }
}
