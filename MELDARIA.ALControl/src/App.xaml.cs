/*
 * Starts and stops the WPF application. Startup reads a develop-mode switch and an optional UI
 * culture from the command line. It then wires the global exception handlers, points logging at
 * the working directory, prepares the control library and the online layer, runs the bootstrapper,
 * starts notifications and hosts the WCF services. Release undoes this on exit: services close,
 * the library is terminated and logging is closed. Unhandled exceptions are logged and the project
 * is exported as a backup, except during shutdown or before a main window exists.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using MELDARIA.ALControl.Common;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Configuration;
using MELDARIA.ALControl.Infrastructure.Models;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControl.Infrastructure.Services;
using MELDARIA.ALControl.Services;
using MELDARIA.CommonLib.Diagnostics.Tracing;
using MELDARIA.CommonLib.Linq;
using MELDARIA.ALControlLib.MainControlProcessorSection;

namespace MELDARIA.ALControl
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public sealed partial class App : Application
    {
        protected sealed override void OnStartup(StartupEventArgs e)
        {
            // Any failure while reading arguments is swallowed, so a bad "-lang:" value, such as
            // an unknown culture name that makes GetCultureInfo throw, leaves the default culture
            // in place and startup goes on.
            try
            {
                // 開発モードの場合
                Config.IsDevelopMode = e.Args.Contains("-develop-mode");
                if (Config.IsDevelopMode)
                {
                    Console.WriteLine("Develop Mode enabled.");
                }

                // 言語設定のコマンドライン引数が存在する場合はそれを優先する
                string cultureArg = e.Args.FirstOrDefault(arg => arg.StartsWith("-lang:"));
                if (cultureArg != null)
                {
                    // For "-lang:ja-JP" the split gives "ja-JP".
                    CultureInfo culture = CultureInfo.GetCultureInfo(cultureArg.Split(':')[1]);
                    Console.WriteLine("Change Culture to " + culture.DisplayName);
                    // Only the UI culture of the dispatcher thread changes, so resource strings
                    // switch language while number and date formatting keep the thread's culture;
                    // it is set before Initialize so every window and message box uses it.
                    Thread.CurrentThread.CurrentUICulture = culture;
                }
            }
            catch
            {
            }

            base.OnStartup(e);

            this.Initialize();
        }

        protected sealed override void OnExit(ExitEventArgs e)
        {
            try
            {
                // Release runs inside try so that base.OnExit still runs even if releasing throws.
                this.Release();
            }
            finally
            {
                base.OnExit(e);
            }
        }

        private void Initialize()
        {
            // Both the dispatcher handler and the AppDomain handler lead to OnException.
            this.DispatcherUnhandledException += this.App_DispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += this.CurrentDomain_UnhandledException;

            this.Dispatcher.Thread.Name = "Main";
            // The application ends when the main window closes; other windows do not keep it
            // alive.
            Application.Current.ShutdownMode = ShutdownMode.OnMainWindowClose;
            // Livet marshals work to the UI thread through this dispatcher, so it must be set
            // before any view model is built by the bootstrapper.
            Livet.DispatcherHelper.UIDispatcher = this.Dispatcher;

            // The log directory is checked and applied before the library is prepared, so output
            // from the later steps goes to an existing folder.
            this.ReviseLogFilePath();

            // A failed Prepare does not stop startup; the result is kept and reported only after
            // the shell and services are up.
            bool isOk = MainControlProcessor.GetInstance().Interface.Prepare();
            // The TCP layer goes online for the scan's unit check, add by IP and LED before the first connection.
            ModelFacade.PrepareOnline();

            Common.Bootstrapper bootstrapper = new Common.Bootstrapper();
            bootstrapper.Run();

            // The library's transaction and steering notifications reach the screens' events from here on.
            ModelFacade.StartNotification();
            this.StartServices();

            if (!isOk)
            {
                MessageBox.Show(MessageResources.ErrorPrepare, UIResources.AppTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // APP 終了時に呼ばれるメソッド
        private void Release()
        {
            this.StopServices();

            // 排他している場合は解除する
            MainControlProcessor.GetInstance().Interface.Terminate();

            // NLogを終了させる
            LogTrace.Close();
        }

        /// <summary>
        /// ディスパッチャ スレッドで未処理ハンドラです。
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Marking the exception handled keeps the application running after an error on the UI
            // thread.
            e.Handled = true;

            this.OnException(e.Exception);
        }

        /// <summary>
        /// AppDomain.CurrentDomain.UnhandledException のエラーハンドリングです。
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception exception = e.ExceptionObject as Exception;
            this.OnException(exception);
        }

        /// <summary>
        /// 例外発生時に呼ばれるメソッドです。
        /// </summary>
        /// <param name="exception">例外。</param>
        private void OnException(Exception exception)
        {
            try
            {
                if (Environment.HasShutdownStarted)
                {
                    // 終了動作中は、外部プロセスが動いていると終了できないケースもあるので終了する。
                    return;
                }

                if (this.MainWindow == null)
                {
                    // メインウィンドウ作成前に発生した場合は、限定的にしか動けないので強制終了する。
                    Environment.FailFast(exception.Message, exception);
                    return;
                }

                // エラートレース
                this.ReviseLogFilePath();
                var message = exception.ToTraceText(MessageResources.ErrorApplicationCrashed);
                LogTrace.Critical(message);

                // アラジンプロジェクトのバックアップ
                var fileName = Path.Combine(RegistryManager.CurrentDirectory, "Exception_Backup");
                // The project is exported to "Exception_Backup" in the working directory so that
                // edits survive the crash.
                MainControlProcessor.GetInstance().ProjectParameterInterface.Export(fileName);
            }
            catch
            {
            }
        }

        #region サービス
        /// <summary>
        /// _muteAllServiceHost stays null when the mute-all service is served by another program;
        /// StopServices checks every field for null.
        /// </summary>
        private ServiceHost _mainServiceHost;
        private ServiceHost _muteAllServiceHost;
        private MuteAllServiceProxy _muteAllServiceProxy;

        /// <summary>
        /// Hosts MainService (mute-all of the project from outside) and joins the mute-all service: when no
        /// other program serves it, the proxy's in-process MuteAllService is hosted here and its shutdown
        /// request closes this program.
        /// </summary>
        private void StartServices()
        {
            // No endpoints are added in code, so WCF reads MainService's endpoints from the
            // application configuration.
            this._mainServiceHost = new ServiceHost(typeof(MainService));
            this._mainServiceHost.Open();

            this._muteAllServiceProxy = new MuteAllServiceProxy();
            var localService = this._muteAllServiceProxy.Service as MuteAllService;
            if (localService != null)
            {
                // The shutdown request can arrive on a WCF thread, so Shutdown is posted to the
                // dispatcher; it then runs OnExit, which calls Release and StopServices.
                localService.ApplicationShutdown += () => this.Dispatcher.BeginInvoke(new Action(this.Shutdown));
                // This hosts the very instance whose ApplicationShutdown was hooked above, so
                // calls reaching this host use that handler.
                this._muteAllServiceHost = new ServiceHost(localService);
                this._muteAllServiceHost.Open();
            }
        }

        /// <summary>
        /// The local mute-all host closes before the proxy is disposed, and MainService closes
        /// last.
        /// </summary>
        private void StopServices()
        {
            if (this._muteAllServiceHost != null)
            {
                this._muteAllServiceHost.Close();
            }
            if (this._muteAllServiceProxy != null)
            {
                this._muteAllServiceProxy.Dispose();
            }
            if (this._mainServiceHost != null)
            {
                this._mainServiceHost.Close();
            }
        }
        #endregion

        #region ログ制御
        /// <summary>
        /// Called at startup and again on each unhandled exception. A missing directory is replaced
        /// by the default, and that default is written back to the registry, so later runs and
        /// exports use a folder that exists.
        /// </summary>
        private void ReviseLogFilePath()
        {
            // 保存先ディレクトリを取得する
            string dir = RegistryManager.CurrentDirectory;

            // 保存先が存在しない場合はデフォルト値に戻す
            if (!Directory.Exists(dir))
            {
                dir = InfraConstant.CurrentDirectoryDefault;
                RegistryManager.CurrentDirectory = dir;
            }

            // Nlogの設定を保存先ディレクトリに合わせて変更する
            AppUtility.ChangeLogFilePath(dir);
        }
        #endregion
    }
}
