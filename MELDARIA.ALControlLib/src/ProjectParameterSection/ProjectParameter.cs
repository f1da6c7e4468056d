/*
 * Holds the project's parameter set: the project, log and ImpedimentFileName paths, plus one
 * instance of each parameter manager, from system parameters through speakers, stacks, circles,
 * security and CobraNet to the two filtering parameters. The constructor creates every manager and
 * then resets them through SetDefault(true). The public SetDefault also clears the project path
 * and the project entity's edit flags, which construction skips. Setting ProjFilePath pushes a
 * ProjectFileName change to the project entity. SpkDelayConfigure holds a delay/use pair with copy
 * and reset, and CobraNetManager keeps 64 CobraNet input entries under the lock of their
 * synchronized collection.
 */
using System.Linq.Expressions;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using MELDARIA.ALControlLib.Common;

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
                    // Any exception from this lookup or from the notification is swallowed, so the
                    // new path is kept even when no view can be told.
                    ProjectEntity entity = MainControlProcessor.GetInstance().Interface.GetProjectEntity();
                    entity.BeginRaisePropertyChanged<string>( () => entity.ProjectFileName );
                } catch {
                    // メインコントローラが未初期化の場合は、スルー
                }
            }
        }
        private const string PROJ_FILE_DEFAULT = "";
        /// <summary>
        /// Starts as the empty default and is set back to it by the public SetDefault.
        /// </summary>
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
            // Every manager must be assigned before the call below, because SetDefault calls
            // SetDefault on each of them.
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
            // Passing false also resets ProjFilePath and the project entity's edit flags, which
            // needs the main control processor's project entity to be reachable.
            SetDefault( false );
        }

        #endregion
        #region 非公開メソッド

        /// <summary>
        /// パラメータファイルを全てデフォルトに設定する
        /// </summary>
        private void SetDefault( bool callByCtor ) {
            // Only a call from the public SetDefault reaches the project entity; construction
            // skips this block and leaves ProjFilePath at its field default.
            if ( !callByCtor ) {
                this.ProjFilePath = PROJ_FILE_DEFAULT;
                // プロジェクトの名前が変わったことをビューに通知
                ProjectEntity projEntity = MainControlProcessor.GetInstance().Interface.GetProjectEntity();
                projEntity.IsEditedForProject = false;
                projEntity.IsEditedForProject = false;
                projEntity.IsEditedForSteering = false;
            }
            // File names are reset first, then each manager resets its own contents in the order
            // the managers were created.
            this.LogFileName = LOG_FILE_NAME_DEFAULT;
            this.ImpedimentFileName = IMPEDIMENT_FILE_NAME_DEFAULT;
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

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    /// <summary>
    /// 個別ディレイ設定構造体
    /// </summary>
    [Serializable]
    public sealed class SpkDelayConfigure
    {
        //ディレイは０が初期値
        private const UInt16 DELAY_DEFAULT = 0;
        //Delay的から設定できるようの為に入れておく
        private const Byte USE_DEFAULT = 0;
        /// <summary>
        /// Delay and Use are stored in this struct field; because it is a field of a class, the
        /// property setters update it in place rather than a copy.
        /// </summary>
        private SpkDelayCfgTAG _param;

        public UInt16 Delay
        {
            get { return _param._delay; }
            set { _param._delay = value; }
        }

        public Byte Use
        {
            get { return _param._use; }
            set { _param._use = value; }
        }

        /// <summary>
        /// A new instance starts at Delay 0 and Use 0.
        /// </summary>
        public SpkDelayConfigure()
        {
            this.SetDefault();
        }

        /// <summary>
        /// Returns false for a null source and leaves this object unchanged; otherwise copies both
        /// values.
        /// </summary>
        public bool Copy(SpkDelayConfigure parameterClass)
        {
            if (parameterClass == null)
            {
                return (false);
            }

            this.Delay = parameterClass.Delay;
            this.Use = parameterClass.Use;
            return (true);
        }

        public void SetDefault()
        {
            this.Delay = DELAY_DEFAULT;
            this.Use = USE_DEFAULT;
        }
    }

    /// <summary>
    /// CobraNet管理構造体
    /// </summary>
    public sealed class CobraNetManager
    {
        //IDカウンタの初期値はゼロ
        private const UInt16 ID_COUNTER_DEFAULT = 0;

        /// <summary>
        /// 新しいIDを発行した時カウンター値
        /// </summary>
        public UInt16 _idCounter { get; set; }

        /// <summary>
        /// CobraNet設定のリスト
        /// 順序を保ったままコピーがしたい為別途クラスを作成
        /// </summary>
        public System.Collections.Generic.SynchronizedCollection<CobraInputInformation> ListCobraInputInformation { get; private set; }



        /// <summary>
        /// The list object is created once and kept; SetDefault only empties and refills it.
        /// </summary>
        public CobraNetManager()
        {
            this.ListCobraInputInformation = new System.Collections.Generic.SynchronizedCollection<CobraInputInformation>();
            this.SetDefault();
        }

        /// <summary>
        /// CobraNet情報デフォルト生成
        /// </summary>
        public void SetDefault()
        {
            // Resets the ID counter to 0; nothing else in this class reads or changes it.
            this._idCounter = ID_COUNTER_DEFAULT;

            // Emptied first, so a reset leaves 64 entries rather than appending another 64.
            this.ListClear();

            for (int i = 0; i < 64; ++i)
            {
                // Entry i gets ID i + 1, 0 as its second value and a name from GetDefaultName; i =
                // 0 gives ID 1 and "Source 1", and i = 63 gives ID 64 and "Source 64".
                CobraInputInformation Information = new CobraInputInformation((UInt16)(i + 1), (UInt16)0, this.GetDefaultName(i));
                this.ListCobraInputInformation.Add(Information);
            }
        }

        /// <summary>
        /// デフォルトのデバイス名称
        /// </summary>
        /// <param name="index">リスト０始まりの検索で使うインデックス</param>
        private string GetDefaultName(int index)
        {
            return String.Format("Source {0}", index + 1);
        }

        /// <summary>
        /// リストに登録
        /// </summary>
        /// <param name="Item">リストに登録する情報（情報を保持しているだけ・削除する場合は入力元も削除しないと不整合になる）</param>
        public bool ListSet(CobraInputInformation Item)
        {
            CobraInputInformation findItem;
            // SynchronizedCollection guards its own operations with SyncRoot, so holding it here
            // keeps the search and the copy together against other changes to the list.
            lock (this.ListCobraInputInformation.SyncRoot)
            {
                if (Item == null)
                {
                    return (false);
                }
                // Single throws InvalidOperationException when no entry, or more than one, has the
                // item's _id, so an unknown ID raises an exception instead of returning false.
                findItem = this.ListCobraInputInformation.Single(listItem => listItem._id == Item._id);
                // Copies into the existing entry, which keeps its position in the list; the result
                // of that copy is returned.
                return (findItem.Copy(Item));
            }
        }

        /// <summary>
        /// リストから該当IDで検索
        /// </summary>
        /// <param name="key">リストのID</param>
        /// <returns>見つかったアイテムを返却（見つからなかった場合はNULL）</returns>
        public CobraInputInformation ListFind(UInt16 key)
        {
            lock (this.ListCobraInputInformation.SyncRoot)
            {
                // Linear scan that returns the first entry with the ID, or null; in the default
                // list, keys 1 to 64 are found.
                for (int index = 0; index < this.ListCobraInputInformation.Count; ++index)
                {
                    if (this.ListCobraInputInformation[index]._id == key)
                    {
                        return this.ListCobraInputInformation[index];
                    }
                }
                return (null);
            }
        }

        /// <summary>
        /// 正規リストの参照ではなくリストのディープコピーを作りたい時に使用
        /// リスト項目数が異なっている場合は失敗する
        /// </summary>
        /// <param name="parameterClass">コピー元</param>
        public bool ListCopy(CobraNetManager parameterClass)
        {
            lock (this.ListCobraInputInformation.SyncRoot)
            {
                //NULLが来たらダメ
                if (parameterClass == null)
                {
                    return (false);

                }

                //アイテム数が違っていたらダメ
                if (this.ListCobraInputInformation.Count != parameterClass.ListCobraInputInformation.Count)
                {
                    return (false);

                }

                // Entries are paired by index, so both lists must keep the same order as well as
                // the same count; two default-built managers both hold 64.
                for (int index = 0; index < this.ListCobraInputInformation.Count; ++index)
                {
                    // A null entry on either side stops the loop with false, but the entries
                    // before it have already been copied.
                    if ((this.ListCobraInputInformation[index] == null) || (parameterClass.ListCobraInputInformation[index] == null))
                    {
                        return (false);

                    }

                    this.ListCobraInputInformation[index].Copy(parameterClass.ListCobraInputInformation[index]);
                }
            }

            return (true);

        }

        /// <summary>
        /// リストをクリアする
        /// </summary>
        private void ListClear()
        {
            // Clears under SyncRoot like the other list operations; SetDefault is its only caller.
            lock (this.ListCobraInputInformation.SyncRoot)
            {
                this.ListCobraInputInformation.Clear();
            }
        }
    }
}
