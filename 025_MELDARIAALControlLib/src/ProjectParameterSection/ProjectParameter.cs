using System.Linq.Expressions;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.MainControlProcessorSection;

namespace MELDARIA.ALControlLib.ProjectParameterSection {
    /// <summary>
    /// プロジェクトのパラメータを集約するクラスです。
    /// </summary>
    public sealed class ProjectParameter {
        #region プロパティ

        /// <summary>
        /// プロジェクトファイルパスを取得設定するプロパティです。
        /// </summary>
        public string ProjFilePath {
            get {
                return this._projFilePath;
            }
            set {
                this._projFilePath = value;
                // プロジェクトファイル名をビューに通知する
                try {
                    // Any exception while reaching the main controller or its project entity is
                    // swallowed. Assigning the path therefore works before the main controller
                    // exists, for example during construction; the field is already updated by
                    // then.
                    ProjectEntity entity = MainControlProcessor.GetInstance().Interface.GetProjectEntity();
                    entity.BeginRaisePropertyChanged<string>( () => entity.ProjectFileName );
                } catch {
                    // メインコントローラが未初期化の場合は、スルー
                }
            }
        }
        /// <summary>
        /// SetDefault() assigns this value back through the property, which also raises the
        /// file-name notification.
        /// </summary>
        private const string PROJ_FILE_DEFAULT = "";
        private string _projFilePath = PROJ_FILE_DEFAULT;

        /// <summary>
        /// ログファイルパスを取得設定するプロパティです。
        /// </summary>
        public string LogFileName {
            get;
            set;
        }
        private const string LOG_FILE_NAME_DEFAULT = "";

        /// <summary>
        /// インピーダンスファイルパスを取得設定するプロパティです。
        /// </summary>
        public string ImpedimentFileName {
            get;
            set;
        }
        private const string IMPEDIMENT_FILE_NAME_DEFAULT = "";

        /// <summary>
        /// システムパラメータマネージャを取得するプロパティです。
        /// </summary>
        public SystemParameterManager SystemParameterManager {
            get;
            private set;
        }

        /// <summary>
        /// システムプリセットマネージャを取得するプロパティです。
        /// </summary>
        public SystemPresetManager SystemPresetManager {
            get;
            private set;
        }

        /// <summary>
        /// スタティックパラメータマネージャを取得するプロパティです。
        /// </summary>
        public StaticParameterManager StaticParameterManager {
            get;
            private set;
        }

        /// <summary>
        /// スピーカーマネージャを取得するプロパティです。
        /// </summary>
        public SpkManager SpkManager {
            get;
            private set;
        }

        /// <summary>
        /// スタックマネージャを取得するプロパティです。
        /// </summary>
        public StackManager StackManager {
            get;
            private set;
        }

        /// <summary>
        /// サークルマネージャを取得するプロパティです。
        /// </summary>
        public CircleManager CircleManager {
            get;
            private set;
        }

        /// <summary>
        /// セキュリティマネージャを取得するプロパティです。
        /// </summary>
        public SecurityManager SecurityManager {
            get;
            private set;
        }

        /// <summary>
        /// CobraNetマネージャを取得するプロパティです。
        /// </summary>
        public CobraNetManager CobraNetManager {
            get;
            private set;
        }

        /// <summary>
        /// ログフィルタリングパラメータを取得するプロパティです。
        /// </summary>
        public LogFilteringParameter LogFilteringParameter {
            get;
            private set;
        }

        /// <summary>
        /// インピーダンスフィルタリングパラメータを取得するプロパティです。
        /// </summary>
        public ImpedimentFilteringParameter ImpedimentFilteringParameter {
            get;
            private set;
        }

        #endregion

        #region 構築・破棄

        /// <summary>
        /// 新しいインスタンスを構築します。
        /// </summary>
        public ProjectParameter() {
            // メンバのインスタンスを構築
            SystemParameterManager = new SystemParameterManager();
            SystemPresetManager = new SystemPresetManager();
            StaticParameterManager = new StaticParameterManager();
            SpkManager = new SpkManager();
            StackManager = new StackManager();
            CircleManager = new CircleManager();
            SecurityManager = new SecurityManager();
            CobraNetManager = new CobraNetManager();
            LogFilteringParameter = new LogFilteringParameter();
            // Every manager must exist before the SetDefault call below, because it calls
            // SetDefault on each one.
            ImpedimentFilteringParameter = new ImpedimentFilteringParameter();
            // デフォルトに設定
            SetDefault( true );
        }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// パラメータファイルを全てデフォルトに設定する
        /// </summary>
        public void SetDefault() {
            // Passing false also resets the project file path and the edited flags through the
            // main controller. Unlike the path setter, nothing here catches a failure to reach it.
            SetDefault( false );
        }

        #endregion
        #region 非公開メソッド

        /// <summary>
        /// パラメータファイルを全てデフォルトに設定する
        /// </summary>
        private void SetDefault( bool callByCtor ) {
            // The constructor passes true and skips this block. The block reaches the main
            // controller without a catch, and the path field already holds its default at that
            // point.
            if ( !callByCtor ) {
                // Assigning through the property, not the field, raises the ProjectFileName
                // notification.
                this.ProjFilePath = PROJ_FILE_DEFAULT;
                // プロジェクトの名前が変わったことをビューに通知
                ProjectEntity projEntity = MainControlProcessor.GetInstance().Interface.GetProjectEntity();
                // A freshly reset project must not report unsaved edits.
                projEntity.IsEditedForProject = false;
                projEntity.IsEditedForProject = false;
                projEntity.IsEditedForSteering = false;
            }
            this.LogFileName = LOG_FILE_NAME_DEFAULT;
            this.ImpedimentFileName = IMPEDIMENT_FILE_NAME_DEFAULT;
            // Each manager resets its own contents in place. The instances are never replaced, so
            // references other code holds to them stay valid.
            SystemParameterManager.SetDefault();
            SystemPresetManager.SetDefault();
            StaticParameterManager.SetDefault();
            SpkManager.SetDefault();
            StackManager.SetDefault();
            CircleManager.SetDefault();
            SecurityManager.SetDefault();
            CobraNetManager.SetDefault();
            LogFilteringParameter.SetDefault();
            ImpedimentFilteringParameter.SetDefault();
        }

        #endregion
    }
}
