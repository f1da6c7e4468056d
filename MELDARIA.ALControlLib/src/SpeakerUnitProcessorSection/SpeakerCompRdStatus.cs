/*
 * Holds the compressor monitoring state for one unit. There are 11 status slots split into three
 * areas: Comp uses slot 0, BandComp uses slots 1 and 2, and OutputComp uses slots 3 to 10. There
 * are also current and held limiter flags for the 8 output compressor channels and the 2 band
 * compressor offsets. GetIndex maps an area, channel and offset to a status slot. SetLimiter and
 * SetBandCompLimiter set the current flag from a reduction value and OR it into the held flag.
 * Once a held flag becomes true, nothing here clears it except SetDefault, which is private and
 * only runs in the constructor.
 */
using System;
using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.SpeakerUnitProcessorSection
{
    /// <summary>
    /// スピーカーのCompressor&Limiter情報を管理します
    /// </summary>
    public sealed class SpeakerCompRdStatus
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SpeakerCompRdStatus()
        {
            // 11 = 1 Comp slot + 2 BandComp slots + 8 OutputComp slots, which matches the area
            // bases in CompAreaOffsetENUM (OutputComp starts at 3, 3 + 8 = 11).
            this.Status = new CompRdStatusTAG[11];//ユニットで固定なので確保しておく
            // Sized by the output channel maximum of 8 and indexed by ch - 1.
            this.IsLimiter = new Boolean[Constant.OUTPUT_COMP_CH_MAX];
            this.IsLimiterHold = new Boolean[Constant.OUTPUT_COMP_CH_MAX];
            // Sized by the band offset count of 2 and indexed by offset, because the band area has
            // only channel 1.
            this.IsBandCompLimiter = new Boolean[Constant.BANDCOMP_OFFSET_NUM];
            this.IsBandCompLimiterHold = new Boolean[Constant.BANDCOMP_OFFSET_NUM];
            this.SetDefault();
        }

        /// <summary>
        /// デフォルト値設定
        /// </summary>
        private void SetDefault()
        {
            Int32 i;

            // Zeroes both the arithmetic and the raw value of peak, RMS and reduction in every
            // slot.
            for (i = 0; i < this.Status.Length; i++)
            {
                this.Status[i]._peak._arithmetricValue = 0;
                this.Status[i]._peak._rawValue = 0;
                this.Status[i]._rms._arithmetricValue = 0;
                this.Status[i]._rms._rawValue = 0;
                this.Status[i]._reduction._arithmetricValue = 0;
                this.Status[i]._reduction._rawValue = 0;
            }

            for (i = 0; i < Constant.OUTPUT_COMP_CH_MAX; i++)
            {
                this.IsLimiter[i] = false;
                this.IsLimiterHold[i] = false;
            }

            for (i = 0; i < this.IsBandCompLimiter.Length; i++)
            {
                this.IsBandCompLimiter[i] = false;
                this.IsBandCompLimiterHold[i] = false;
            }
        }

        /// <summary>
        /// Returns -1 for an unknown area or for any channel or offset outside that area's range.
        /// </summary>
        public int GetIndex(byte area, byte ch, byte offset)
        {
            Int32 index = Constant.INVALID_INDEX;

            switch (area)
            {
                case 0:
                    if ((ch >= Constant.COMP_CH_MIN) && (ch <= Constant.COMP_CH_MAX) && (offset >= Constant.COMP_OFFSET_MIN) && (offset <= Constant.COMP_OFFSET_MAX))
                    {
                        // Comp accepts only channel 1 with offset 0, which gives 0 + 0 + 0 = 0.
                        index = (int)CompAreaOffsetENUM.Comp + ((ch - 1) + offset);/* index = 0 */
                    }
                    break;

                case 1:
                    if ((ch >= Constant.BANDCOMP_CH_MIN) && (ch <= Constant.BANDCOMP_CH_MAX) && (offset >= Constant.BANDCOMP_OFFSET_MIN) && (offset <= Constant.BANDCOMP_OFFSET_MAX))
                    {
                        // The base of 1 plus (ch - 1) * 2 plus offset: channel 1 with offset 1
                        // gives 1 + 0 + 1 = 2.
                        index = (int)CompAreaOffsetENUM.BandComp + (((ch - 1) * 2) + offset);/* index = 1,2 */
                    }
                    break;

                case 2:
                    if ((ch >= Constant.OUTPUT_COMP_CH_MIN) && (ch <= Constant.OUTPUT_COMP_CH_MAX) && (offset >= Constant.OUTPUT_COMP_OFFSET_MIN) && (offset <= Constant.OUTPUT_COMP_OFFSET_MAX))
                    {
                        // The base of 3 plus (ch - 1) plus offset: channel 8 with offset 0 gives 3
                        // + 7 + 0 = 10, the last slot.
                        index = (int)CompAreaOffsetENUM.OutputComp + ((ch - 1) + offset);/* index = 3,4,5,6,7,8,9,10 */
                    }
                    break;

                default:
                    break;
            }
            return index;
        }

        public void SetLimiter(byte ch, byte offset, float reduction)
        {
            // An out-of-range channel or offset is ignored without any error, and no flag changes.
            if ((ch < Constant.OUTPUT_COMP_CH_MIN) || (ch > Constant.OUTPUT_COMP_CH_MAX))
            {
                return;
            }

            if ((offset < Constant.OUTPUT_COMP_OFFSET_MIN) || (offset > Constant.OUTPUT_COMP_OFFSET_MAX))
            {
                return;
            }

            int index = ch - 1;

            // The limiter counts as active only when the reduction is below 0.0. For example, -3.5
            // sets true, while 0.0 or anything above sets false.
            this.IsLimiter[index] = (reduction >= Constant.COMP_LIMITER_THRESHOLD) ? false : true;
            // The OR latches the held flag: a later reduction of 0.0 clears IsLimiter but leaves
            // IsLimiterHold true.
            this.IsLimiterHold[index] |= this.IsLimiter[index] ? true : false;
        }

        public void SetBandCompLimiter(byte ch, byte offset, float reduction)
        {
            if ((ch < Constant.BANDCOMP_CH_MIN) || (ch > Constant.BANDCOMP_CH_MAX))
            {
                return;
            }

            if ((offset < Constant.BANDCOMP_OFFSET_MIN) || (offset > Constant.BANDCOMP_OFFSET_MAX))
            {
                return;
            }

            // Indexed by offset rather than channel, since channel 1 is the only valid band
            // channel. Offset 0 and offset 1 map to the two flags.
            this.IsBandCompLimiter[offset] = (reduction >= Constant.COMP_LIMITER_THRESHOLD) ? false : true;
            this.IsBandCompLimiterHold[offset] |= this.IsBandCompLimiter[offset] ? true : false;
        }

        /// <summary>
        /// Each value is the first Status slot of its area. BandComp is implicitly 1, and
        /// OutputComp is set to 3 because BandComp takes two slots.
        /// </summary>
        internal enum CompAreaOffsetENUM
        {
            Comp = 0,
            BandComp,
            OutputComp = 3
        }
        #region 構造体宣言
        /// <summary>
        /// コンプの状態保存構造体です
        /// </summary>
        public struct CompRdStatusTAG
        {
            public SpeakerStatusConstant.StatusArithmeticFloatTAG _peak;/* Peak */
            public SpeakerStatusConstant.StatusArithmeticFloatTAG _rms;/* RMS */
            public SpeakerStatusConstant.StatusArithmeticFloatTAG _reduction;/* Reduction */
        }
        #endregion

        #region プロパティ

        /// <summary>
        /// プロパティ実装
        /// </summary>
        public CompRdStatusTAG[] Status { get; private set; }

        /// <summary>
        /// Limiter起動状態プロパティ
        /// </summary>
        public Boolean[] IsLimiter { get; private set; }

        /// <summary>
        /// Limiter起動状態プロパティ（Output Comp専用）
        /// </summary>
        public Boolean[] IsLimiterHold { get; private set; }

        /// <summary>
        /// Band Limiter起動状態プロパティＡＡ
        /// </summary>
        public Boolean[] IsBandCompLimiter { get; private set; }

        /// <summary>
        /// Band Limiter起動保持状態プロパティ
        /// </summary>
        public Boolean[] IsBandCompLimiterHold { get; private set; }

        #endregion

        #region 定数

        /// <summary>
        /// These ranges are shared by GetIndex, SetLimiter and SetBandCompLimiter, and they size
        /// the flag arrays, so changing them changes all of those at once.
        /// </summary>
        internal static class Constant
        {
            /// <summary>
            /// 無効なIndex値
            /// </summary>
            public const int INVALID_INDEX = -1;

            public const byte COMP_CH_MIN = 1;
            public const byte COMP_CH_MAX = 1;
            public const byte COMP_OFFSET_MIN = 0;
            public const byte COMP_OFFSET_MAX = 0;
            public const int COMP_OFFSET_NUM = (COMP_OFFSET_MAX - COMP_OFFSET_MIN + 1);
            public const byte BANDCOMP_CH_MIN = 1;
            public const byte BANDCOMP_CH_MAX = 1;
            public const byte BANDCOMP_OFFSET_MIN = 0;
            public const byte BANDCOMP_OFFSET_MAX = 1;
            /// <summary>
            /// The count is max - min + 1, so 1 - 0 + 1 = 2 band offsets.
            /// </summary>
            public const int BANDCOMP_OFFSET_NUM = (BANDCOMP_OFFSET_MAX - BANDCOMP_OFFSET_MIN + 1);
            public const byte OUTPUT_COMP_CH_MIN = 1;
            public const byte OUTPUT_COMP_CH_MAX = 8;
            public const byte OUTPUT_COMP_OFFSET_MIN = 0;
            public const byte OUTPUT_COMP_OFFSET_MAX = 0;
            public const int OUTPUT_COMP_OFFSET_NUM = (OUTPUT_COMP_OFFSET_MAX - OUTPUT_COMP_OFFSET_MIN + 1);
            /// <summary>
            /// A reduction of exactly this value counts as not limiting.
            /// </summary>
            public const float COMP_LIMITER_THRESHOLD = (0.0f);//.000 dB, normal
        }
        #endregion
    }
}
