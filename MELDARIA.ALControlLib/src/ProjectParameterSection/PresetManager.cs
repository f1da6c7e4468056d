/*
 * Stores one timestamp and one SpkConfigure per preset slot in two arrays indexed in parallel,
 * both sized by Common.Constant.SYS_SPK_PRESET_NUM. The constructor allocates every slot, then
 * SetDefault stamps each slot with the current time and resets each configuration. Copy first
 * takes all timestamps from another manager and notifies the matching PresetEntity held by the
 * MainControlProcessor instance. It then copies each configuration in slot order.
 */
using System;

namespace MELDARIA.ALControlLib.ProjectParameterSection {
    /// <summary>
    /// Presetパラメータ格納クラス
    /// </summary>
    public sealed class PresetManager {
        #region フィールド
        /// <summary>
        /// The field shares its name with its element type; inside this class, SpkConfigure[i]
        /// indexes this array.
        /// </summary>
        private readonly SpkConfigure[] SpkConfigure;
        #endregion フィールド

        #region プロパティ
        public UInt64[] _spkTimeStamp { get; private set; }

        /// <summary>
        /// Returns the internal array itself, so a caller that writes to its elements changes this
        /// manager's presets.
        /// </summary>
        public SpkConfigure[] SpkConfig {
            get {
                return this.SpkConfigure;
            }
        }
        #endregion プロパティ

        #region コンストラクタ
        public PresetManager() {
            this._spkTimeStamp = new UInt64[Common.Constant.SYS_SPK_PRESET_NUM];

            this.SpkConfigure = new SpkConfigure[Common.Constant.SYS_SPK_PRESET_NUM];
            // Each slot must hold an object before SetDefault runs, because SetDefault calls into
            // every element.
            for (int i = 0; i < Common.Constant.SYS_SPK_PRESET_NUM; ++i) {
                SpkConfigure[i] = new SpkConfigure();
            }

            this.SetDefault();
        }
        #endregion コンストラクタ

        #region パブリックメソッド
        /// <summary>
        /// パラメータ情報コピー処理
        /// </summary>
        /// <param name="parameterClass">コピー元</param>
        /// <param name="is_copy_steering">ステアリングパラメータを保持する場合True</param>
        /// <returns>結果の成否</returns>
        public Boolean Copy(PresetManager parameterClass, Boolean is_copy_steering = true) {
            if (parameterClass == null) {
                return false;
            }

            for (Int32 i = 0; i < Common.Constant.SYS_SPK_PRESET_NUM; ++i) {
                // Timestamps for all slots are copied before any configuration, so they are
                // already replaced even if a later configuration copy fails.
                this._spkTimeStamp[i] = parameterClass._spkTimeStamp[i];
                ALControlLib.Entities.PresetEntity e = MainControlProcessorSection.MainControlProcessor.GetInstance().Interface.GetPresets()[i];
                // Raises a change notification for IsDefault on the preset entity at the same
                // index. GetPresets() must return at least SYS_SPK_PRESET_NUM entries for this
                // indexing to work.
                e.BeginRaisePropertyChanged(() => e.IsDefault);
            }

            for (Int32 i = 0; i < Common.Constant.SYS_SPK_PRESET_NUM; ++i) {
                // Stops at the first slot whose copy fails, leaving earlier slots copied and later
                // slots untouched; is_copy_steering is passed to every slot unchanged.
                if (!this.SpkConfigure[i].Copy(parameterClass.SpkConfig[i], is_copy_steering)) {
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// パラメータ情報初期値設定処理
        /// </summary>
        public void SetDefault() {
            for (Int32 i = 0; i < Common.Constant.SYS_SPK_PRESET_NUM; ++i) {
                // DateTime.Now is read once per slot, so the slots may receive slightly different
                // stamps.
                _spkTimeStamp[i] = Common.UtilityProcessor.ConvertDateTime2Ulong(DateTime.Now);
            }

            for (Int32 i = 0; i < Common.Constant.SYS_SPK_PRESET_NUM; ++i) {
                this.SpkConfigure[i].SetDefault();
            }
		}
        #endregion パブリックメソッド
    }
}
