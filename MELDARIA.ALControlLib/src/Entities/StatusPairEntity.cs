/*
 * Reports temperature and over-current faults for one indexed pair of a speaker by testing that
 * pair's bit in the speaker unit's current and held impediment words. The constructor stores the
 * pair index in Attribute1, and two helpers turn it into masks: bits 0 to 3 for temperature and
 * bits 8 to 11 for over-current. The error getters read CurrentImpediment, the hold getters read
 * ImpedimentHold, and the hold setters clear the pair's bit in ImpedimentHold. Missing speaker
 * information reads as no fault and makes the setters do nothing.
 */
using System;

namespace MELDARIA.ALControlLib.Entities
{
    /// <summary>
    /// ペアステータスエンティティ(クライアント用)。
    /// </summary>
    [Serializable()]
    public sealed class StatusPairEntity : ControlEntityBase
    {
        /// <summary>
        /// ペアID。
        /// </summary>
        public ushort ID { get; set; }

        /// <summary>
        /// 温度エラー判定プロパティ。
        /// </summary>
        public bool IsTemperatureError
        {
            get
            {
                lock (this._syncIsTemperature)
                {
                    uint status = this.GetImpedimentStatus();
                    uint temperature_bit = this.GetTemperatureImpedimentBit();
                    // Example: pair 2 gives mask 0x04, so status 0x03 reports no temperature fault
                    // for this pair while status 0x06 does.
                    return ((status & temperature_bit) != 0 ? true : false);
                }
            }
        }

        /// <summary>
        /// 温度エラーホールド判定プロパティ。
        /// </summary>
        public bool IsTemperatureErrorHold
        {
            get
            {
                lock (this._syncIsTemperature)
                {
                    // 障害のホールドがオン？
                    uint status = GetImpedimentHoldStatus();
                    uint temperature_bit = GetTemperatureImpedimentBit();
                    return ((status & temperature_bit) != 0 ? true : false);
                }
            }
            set
            {
                lock (this._syncIsCurrent)
                {
                    // SpeakerのIDが一致していれば取得。
                    var speaker = GetSpeakerUnitInformation();
                    // Without speaker information there is nothing to clear, so the assignment is
                    // ignored.
                    if (speaker == null)
                    {
                        return;
                    }

                    // ホールドを解除。
                    uint temperature_bit = GetTemperatureImpedimentBit();
                    // Clears only this pair's temperature bit and leaves the other pairs' held
                    // bits as they were; for a pair index of 4 or more the mask is 0, so ~0 keeps
                    // every bit.
                    speaker.ImpedimentHold &= ~temperature_bit;
                }
            }
        }

        /// <summary>
        /// 過電流エラー判定プロパティ。
        /// </summary>
        public bool IsCurrentError
        {
            get
            {
                lock (this._syncIsCurrent)
                {
                    uint status = this.GetImpedimentStatus();
                    uint current_bit = this.GetOverCurrentImpedimentBit();
                    // Example: pair 1 gives mask 0x200, so status 0x200 is an over-current fault
                    // for this pair, while 0x100 belongs to pair 0.
                    return ((status & current_bit) != 0 ? true : false);
                }
            }
        }

        /// <summary>
        /// 過電流エラーホールド判定プロパティ。
        /// </summary>
        public bool IsCurrentErrorHold
        {
            get
            {
                lock (this._syncIsCurrent)
                {
                    // 障害のホールドがオン？
                    uint status = GetImpedimentHoldStatus();
                    uint current_bit = GetOverCurrentImpedimentBit();
                    return ((status & current_bit) != 0 ? true : false);
                }
            }
            set
            {
                lock (this._syncIsCurrent)
                {
                    // SpeakerのIDが一致していれば取得。
                    var speaker = GetSpeakerUnitInformation();
                    if (speaker == null)
                    {
                        return;
                    }

                    // ホールドを解除。
                    uint current_bit = GetOverCurrentImpedimentBit();
                    // Same clearing rule as the temperature hold, applied to the over-current bit.
                    speaker.ImpedimentHold &= ~current_bit;
                }
            }
        }

        #region Lock object

        /// <summary>
        /// プロパティスレッド競合同期化オブジェクト。
        /// </summary>
        private readonly object _syncIsTemperature = new object();

        /// <summary>
        /// プロパティスレッド競合同期化オブジェクト。
        /// </summary>
        private readonly object _syncIsCurrent = new object();

        #endregion Lock object

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="speaker">スピーカエンティティ。</param>
        /// <param name="index">索引。</param>
        public StatusPairEntity(SpeakerEntity speaker, int index)
            : base(null, speaker, ControlEntityBase.ControlType.PairStatus, index)
        {
            // 固有パラメータ設定。
            this.Attribute1 = (byte)index;
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="stack">スタックエンティティ。</param>
        /// <param name="speaker">スピーカエンティティ。</param>
        /// <param name="index">索引。</param>
        public StatusPairEntity(StackEntity stack, SpeakerEntity speaker, int index)
            : base(stack, speaker, ControlEntityBase.ControlType.PairStatus, index)
        {
            // 固有パラメータ設定。
            this.Attribute1 = (byte)index;
        }

        #region 障害判定方法

        /// <summary>
        /// インピーダンスステータスを取得する。
        /// </summary>
        /// <returns>インピーダンスステータス</returns>
        private uint GetImpedimentStatus()
        {
            var speaker = GetSpeakerUnitInformation();
            if (speaker == null)
            {
                // Zero means no fault bits are set, so every error test on a pair without speaker
                // information is false.
                return 0;
            }

            return speaker.CurrentImpediment;
        }

        /// <summary>
        /// インピーダンスホールドステータスを取得する。
        /// </summary>
        /// <returns>インピーダンスホールドステータス</returns>
        private uint GetImpedimentHoldStatus()
        {
            var speaker = GetSpeakerUnitInformation();
            if (speaker == null)
            {
                return 0;
            }

            // Read from the separate ImpedimentHold word, which the hold setters clear one bit at
            // a time.
            return speaker.ImpedimentHold;
        }

        /// <summary>
        /// 温度のインピーダンスビットを取得する。
        /// </summary>
        /// <returns>温度エラービット。</returns>
        private uint GetTemperatureImpedimentBit()
        {
            uint bit = 0;
            // Only pair indexes 0 to 3 have a temperature bit; 4 or more returns 0, so the error
            // and hold tests read false.
            if (this.Attribute1 >= 4)
            {
                return bit;
            }

            bit = 0x01;
            if (this.Attribute1 > 0)
            {
                // The base bit is shifted by the index: index 0 keeps 0x01, index 3 gives 0x08.
                bit <<= (int)this.Attribute1;
            }

            return bit;
        }

        /// <summary>
        /// 過電流のインピーダンスビットを取得する。
        /// </summary>
        /// <returns>過電流のインピーダンスビット。</returns>
        private uint GetOverCurrentImpedimentBit()
        {
            uint bit = 0;
            // Same 0 to 3 range as the temperature mask; the over-current bits sit eight places
            // higher.
            if (this.Attribute1 >= 4)
            {
                return bit;
            }

            bit = 0x100;
            if (this.Attribute1 > 0)
            {
                // Index 0 keeps 0x100, index 3 gives 0x800.
                bit <<= (int)this.Attribute1;
            }

            return bit;
        }

        #endregion 障害判定方法
    }
}
