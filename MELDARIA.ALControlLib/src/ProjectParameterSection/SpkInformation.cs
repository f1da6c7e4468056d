/*
 * Represents one speaker. It holds identity fields (ID, owning stack, position in the display
 * cycle, link flag, name and current preset number). It also holds the live SpkConfigure, a
 * PresetManager with stored presets and a timestamp per slot, and link information. The copy
 * methods are layered: Copy takes the identity, then calls CopyParameter, then copies the link
 * data. CopyParameter takes the live settings and the presets, and CopyCurrentParameter takes the
 * live settings only. Presets are numbered from 1 to Common.Constant.SYS_SPK_PRESET_NUM and stored
 * at index number minus 1. Loading and storing presets runs under _sync.
 */
using System.Linq;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    // Spkクラス
    public sealed class SpkInformation
    {
        // idxのデフォルト値
        private const ushort IDX_DEFAULT         = 0;
        // stackのデフォルト値
        private const ushort STACK_DEFAULT       = 0;
        // circleのデフォルト値
        private const ushort CIRCLE_DEFAULT      = 0;
        // isLinkedのデフォルト値
        private const bool IS_LINKED_DEFAULT   = false;
        // currentPresetNoのデフォルト値
        private const ushort CURRENT_PRESET_NO_DEFAULT = 1;
        // nameのデフォルト値
        private const string NAME_DEFAULT        = "";

        // メンバー排他用
        private object _sync;

        // スピーカーID
        public ushort _idx
        {
            get;
            set;
        }

        // 所属するスタックのID
        public ushort _stack
        {
            get;
            set;
        }

        // 表示の巡回順位置
        public ushort _circle
        {
            get;
            set;
        }

        // LINKEDの状態
        public bool _isLinked
        {
            get;
            set;
        }

        // スピーカー名
        public string _name
        {
            get;
            set;
        }

        // 現在呼び出されているプリセット番号
        public ushort _currentPresetNo
        {
            get;
            set;
        }

        // 最新のスピーカー設定
        public SpkConfigure SpkConfigure
        {
            get;
            private set;
        }

        // プリセット管理
        public PresetManager PresetManager
        {
            get;
            private set;
        }

        // Link Spk
        public LinkSpkInformation LinkSpkInformation
        {
            get;
            private set;
        }

        // constructor
        public SpkInformation()
        {
            // Only LoadPreset, StorePreset and LoadSteering take this lock. Property access and
            // the copy methods run without it.
            _sync  = new object();

            // フィールドの初期化
            SpkConfigure   = new SpkConfigure();
            PresetManager  = new PresetManager();
            LinkSpkInformation = new LinkSpkInformation();

            // デフォルト値へ戻す
            SetDefault();
        }

        // 引数のパラメーターからコピーする
        public bool Copy( SpkInformation parameterClass )
        {
            if( parameterClass == null )
            {
                return false;
            }

            // スピーカー情報のコピー処理
            _idx             = parameterClass._idx;
            _stack           = parameterClass._stack;
            _circle          = parameterClass._circle;
            _isLinked        = parameterClass._isLinked;
            _name            = parameterClass._name;
            // The identity fields are overwritten before the nested copies run. If either nested
            // copy then returns false, this object keeps the new identity with partly copied
            // settings.
            _currentPresetNo = parameterClass._currentPresetNo;

            // スピーカー制御対象のコピー処理
            if( CopyParameter( parameterClass ) == false )
            {
                return false;
            }

            // リンク対象のスピーカー情報のコピー処理
            if( LinkSpkInformation.Copy( parameterClass.LinkSpkInformation ) == false )
            {
                return false;
            }

            return true;
        }

        // 引数のパラメーターからパラメーターの値だけをコピーする(idx,name等は不可)
        public bool CopyParameter( SpkInformation parameterClass, bool is_copy_steering = true )
        {
            // 最新のスピーカー設定のコピー処理
            if( CopyCurrentParameter( parameterClass, is_copy_steering ) == false )
            {
                // CopyCurrentParameter runs first and rejects a null source, which keeps the
                // PresetManager line below from dereferencing null. The same is_copy_steering
                // value is passed to both nested copies.
                return false;
            }

            // プリセット管理クラスのコピー処理
            if( PresetManager.Copy( parameterClass.PresetManager, is_copy_steering ) == false )
            {
                return false;
            }

            return true;
        }

        // 引数のパラメーターからパラメータの値だけをコピーする(PresetManagerは除外する)
        public bool CopyCurrentParameter( SpkInformation parameterClass, bool is_copy_steering = true )
        {
            if( parameterClass == null )
            {
                return false;
            }

            // 最新のスピーカー設定のコピー処理
            if( SpkConfigure.Copy( parameterClass.SpkConfigure, is_copy_steering ) == false )
            {
                return false;
            }

            return true;
        }

        // 引数のパラメーターから最新のビーム特性情報の値だけをコピーする
        public bool CopyCurrentBeamSteeringParameter( SpkInformation parameterClass, bool is_copy_steering = true )
        {
            // Copies only the beam steering part of the live configuration, through
            // SpkConfigure.CopyBeamSteering. Presets and identity are left alone.
            if( parameterClass == null )
            {
                return false;
            }

            // 最新のビーム特性情報のコピー処理
            if( SpkConfigure.CopyBeamSteering( parameterClass.SpkConfigure ) == false )
            {
                return false;
            }

            return true;
        }

        // フルネームの取得
        public string GetFullName()
        {
            // Returns "<stack name>_<speaker name>". For example, stack "L" and speaker "Top" give
            // "L_Top", and an unnamed stack gives "?????_Top". An unnamed speaker, or a stack that
            // the project lookup cannot find, gives an empty string.
            if( _name.Length <= 0 )
            {
                return string.Empty;
            }

            // 所属するStackを取得し
            StackInformation    info = GetParentStackInformation();
            if( info == null )
            {
                return string.Empty;
            }

            // 結合する。
            return string.Format( "{0}_{1}",
                                  ( info._name.Length <= 0 ) ? ( "?????" ) : ( info._name ),
                                  _name );
        }

        // デフォルト値へ戻す
        public void SetDefault()
        {
            // デフォルト値設定
            _idx             = IDX_DEFAULT;
            _stack           = STACK_DEFAULT;
            _circle          = CIRCLE_DEFAULT;
            _isLinked        = IS_LINKED_DEFAULT;
            _name            = NAME_DEFAULT;
            _currentPresetNo = CURRENT_PRESET_NO_DEFAULT;

            SpkConfigure.SetDefault();

            PresetManager.SetDefault();

            LinkSpkInformation.SetDefault();
        }

        // プリセットをロードする
        public void LoadPreset( ushort preset_number )
        {
            // Valid numbers are 1 to SYS_SPK_PRESET_NUM; out-of-range numbers return silently with
            // no change. currentParam refers to the live SpkConfigure itself, so the Copy call
            // overwrites the live settings in place with the chosen preset.
            SpkConfigure            currentParam;
            SpkConfigure            presetParam;

            // 排他制御
            lock( _sync )
            {
                // 引数のチェック
                if( preset_number <= 0
                 || preset_number > Common.Constant.SYS_SPK_PRESET_NUM )
                {
                    return;
                }

                // 最新のスピーカー設定項目の取得
                currentParam = SpkConfigure;

                // プリセットされたスピーカー設定項目の取得
                presetParam = GetPresetSpkConfigure( preset_number );
                if( presetParam == null )
                {
                    return;
                }

                // プリセットのロードを行う。
                currentParam.Copy( presetParam, true );
            }
        }

        // プリセットをストアする
        public void StorePreset( ushort preset_number, ulong dt )
        {
            // The reverse of LoadPreset. The live settings are copied into slot preset_number - 1,
            // and that slot's timestamp is set to dt. For example, preset 3 writes SpkConfig[2]
            // and _spkTimeStamp[2]. Invalid numbers return without any change.
            SpkConfigure            currentParam;
            SpkConfigure            presetParam;

            // 排他制御
            lock( _sync )
            {
                // 引数のチェック
                if( preset_number <= 0
                 || preset_number > Common.Constant.SYS_SPK_PRESET_NUM )
                {
                    return;
                }

                // 最新のスピーカー設定項目の取得
                currentParam = SpkConfigure;

                // プリセットされたスピーカー設定項目の取得
                presetParam = GetPresetSpkConfigure( preset_number );
                if( presetParam == null )
                {
                    return;
                }

                // プリセットのストアを行う。
                presetParam.Copy( currentParam, true );

                // 変更日時を更新する。
                PresetManager._spkTimeStamp[ preset_number - 1 ] = dt;
            }
        }

        // プリセットから操舵パラメーターをロードする
        // ロードする際には、排他処理を行うこと。
        public void LoadSteering( ushort preset_number )
        {
            // There is no range check of its own here. An out-of-range number makes
            // GetPresetSpkConfigure return null, and the method returns. Only the steering
            // sub-configuration is copied into the live settings; the rest stays as it was.
            SpkConfigure currentParam;
            SpkConfigure presetParam;

            // 排他制御
            lock( _sync )
            {
                // 現在のスピーカー設定項目の取得
                currentParam = SpkConfigure;

                // プリセットされたスピーカー設定項目の取得
                presetParam = GetPresetSpkConfigure( preset_number );
                if( presetParam == null )
                {
                    return;
                }

                // 操舵パラメーターのロードを行う
                currentParam.SpkSteeringConfigure.Copy( presetParam.SpkSteeringConfigure );
            }
        }

        // 引数のセキュリティプロセッサで現在ロックされているセキュリティの中で、
        // セキュリティプロセッサのセキュリティが必要なスピーカのパラメータが存在するかどうか
        public bool IsSecurityLockedPresetParameter( MainControlProcessorSection.SecurityProcessor security_processor )
        {
            // セキュリティプロセッサが指定されていない場合、処理を終了する。
            if( security_processor == null )
            {
                return false;
            }

            // Returns true when the given processor reports any of the live configuration's
            // security levels as locked. An empty level collection gives false, and so does a null
            // processor.
            return SpkConfigure.SpkSecurityConfigure.SecurityLevel.Any( security => security_processor.IsSecurityLocked( security ) );
        }

        // 所属するStackInformationを取得する
        public StackInformation GetParentStackInformation()
        {
            // 排他制御は、Listが行っているので
            // このメソッド内から不要(LockしているとDeadLockの可能性あり)
            try
            {
                // ParameterのListを取得する。
                return MainControlProcessorSection.MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.StackManager.ListFind( _stack );
            }
            catch( System.Exception )
            {
                // 処理に失敗の場合は
                // 該当の物が見つからないと同様の処理にする
                return null;
            }
        }

        // Presetから引数に有効なプリセット番号のパラメータを取得する
        private SpkConfigure GetPresetSpkConfigure( ushort preset_no )
        {
            // 引数のチェック
            if( preset_no <= 0
             || preset_no > Common.Constant.SYS_SPK_PRESET_NUM )
            {
                // Preset numbers are 1-based, so 0 or anything above SYS_SPK_PRESET_NUM gives
                // null.
                return null;
            }

            // Preset 1 is SpkConfig[0]. The stored preset object itself is returned, so copying
            // into it changes the preset.
            return PresetManager.SpkConfig[ preset_no - 1 ];
        }
    }
}
