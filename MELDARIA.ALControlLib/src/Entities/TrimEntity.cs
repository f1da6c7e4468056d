/*
 * Exposes the trim gain and polarity held in a speaker's gain configuration, found through
 * GetSpkInformation from the base class. Each property reads or writes that record under its own
 * lock. Every successful write raises a change and marks the project as edited for presets.
 * SetDefault and Copy replace the whole gain configuration at once and notify for all properties.
 */
using System.Linq.Expressions;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControlLib.ProjectParameterSection;
using System;

namespace MELDARIA.ALControlLib.Entities {
    /// <summary>
    /// スピーカーのゲイン関係のパラメータを保持するクラスです。
    /// </summary>
    [Serializable]
    public sealed class TrimEntity : ControlEntityBase {
        /// <summary>
        /// Gain and polarity use separate locks, so a gain access does not wait for a polarity
        /// access.
        /// </summary>
        private readonly object _syncTrimGain = new object();
        /// <summary>
        /// ゲイン
        /// </summary>
        public int TrimGain {
            get {
                lock ( this._syncTrimGain ) {
                    var spkInfo = GetSpkInformation();
                    if ( spkInfo == null ) {
                        // With no speaker information the gain reads as 0, and writes are dropped
                        // without notification or edited flag.
                        return 0;
                    }
                    return ( spkInfo.SpkConfigure.SpkGainConfigure.Gain );
                }
            }
            set {
                lock ( this._syncTrimGain ) {
                    var spkInfo = GetSpkInformation();
                    if ( spkInfo == null ) {
                        return;
                    }
                    // Narrowed to short; in an unchecked context a value outside its range wraps,
                    // so 40000 becomes -25536.
                    spkInfo.SpkConfigure.SpkGainConfigure.Gain = ( short ) value;
                    BeginRaisePropertyChanged( () => this.TrimGain );
                    MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
                }
            }
        }

        private readonly object _syncIsPolarityInverse = new object();
        /// <summary>
        /// インバータfalse.極性 正, true.極性 反転
        /// </summary>
        public bool IsPolarityInverse {
            get {
                lock ( this._syncIsPolarityInverse ) {
                    var spkInfo = GetSpkInformation();
                    if ( spkInfo == null ) {
                        return false;
                    }
                    // Any nonzero stored byte counts as inverted; writes store only 1 or 0.
                    return ( ( spkInfo.SpkConfigure.SpkGainConfigure.Polarity != 0 ) ? true : false );
                }
            }
            set {
                lock ( this._syncIsPolarityInverse ) {
                    var spkInfo = GetSpkInformation();
                    if ( spkInfo == null ) {
                        return;
                    }
                    spkInfo.SpkConfigure.SpkGainConfigure.Polarity = value ? ( byte ) 1 : ( byte ) 0;
                    BeginRaisePropertyChanged( () => IsPolarityInverse );
                    MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
                }
            }
        }

        /// <summary>
        /// 定数定義のサブクラスです。
        /// </summary>
        public class Constant {
            /// <summary>
            /// ゲインのデフォルト。
            /// </summary>
            public const int TRIM_GAIN_DEFAULT = 0;
            /// <summary>
            /// インバータのデフォルト。
            /// </summary>
            public const bool IS_POLARITY_INVERSE_DEFAULT = false;
        }

        #region 構築

        /// <summary>
        /// 新しいインスタンスを構築します。
        /// </summary>
        /// <param name="speaker">スピーカー</param>
        internal TrimEntity( SpeakerEntity speaker )
            : base( speaker, ControlType.Gain, 0 ) {
        }

        /// <summary>
        /// 新しいインスタンスを構築します。
        /// </summary>
        /// <param name="stack">スタック</param>
        /// <param name="speaker">スピーカー</param>
        internal TrimEntity( StackEntity stack, SpeakerEntity speaker )
            : base( stack, speaker, ControlType.Gain, 0 ) {
        }
        #endregion

        /// <summary>
        ///  初期値設定。別スレッドから実行された場合は、他スレッドで操作が行われないよう注意。
        /// </summary>
        public void SetDefault() {
            // Neither _syncTrimGain nor _syncIsPolarityInverse is taken here, unlike in the
            // property accessors.
            SpkInformation spkInfo = GetSpkInformation();
            if (spkInfo == null) {
                return;
            }
            spkInfo.SpkConfigure.SpkGainConfigure.SetDefault();
            // A single notification for all properties, since both gain and polarity may have
            // changed.
            BeginRaiseAllPropertyChanged();
            MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
        }

        /// <summary>
        ///  コピー
        /// </summary>
        public bool Copy(SpkGainConfigure config) {
            // Returns false for a null source or missing speaker information; in both cases
            // nothing is changed or flagged.
            if (config == null) {
                return false;
            }
            SpkInformation spkInfo = GetSpkInformation();
            if (spkInfo == null) {
                return false;
            }
            // Copies into this speaker's existing gain record, then notifies and flags the same
            // way SetDefault does.
            spkInfo.SpkConfigure.SpkGainConfigure.Copy(config);
            BeginRaiseAllPropertyChanged();
            MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            return ( true );
        }
    }
}
