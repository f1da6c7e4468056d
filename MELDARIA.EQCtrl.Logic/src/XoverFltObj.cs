/*
 * Represents one crossover filter point whose filter type, name, crossover type, frequency/gain
 * setter and Q selectability come from public delegates assigned from outside. When a delegate is
 * not bound, its getter falls back to Thru, an empty name or the base behaviour. Frequency limits
 * are read from the base fields m_dMinFreq and m_dMaxFreq, while the gain range is pinned to 0 and
 * the Q index range to 0 through 50 for every filter type. SetDataType clamps and applies a type,
 * recalculates and raises change notifications. SetDataFilterType writes the changed fields to the
 * entity and sends it to the main control processor.
 */
using System;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.MainControlProcessorSection;

namespace MELDARIA.EQCtrl.Logic
{
    /// <summary>
    /// クロスオーバーフィルタオブジェクト
    /// </summary>
    public class XoverFltObj : EQPointObj
    {
        #region デリゲート

        /// <summary>
        /// フィルタータイプを取得
        /// </summary>
        public Func<int> m_dlgGetFilterType;

        /// <summary>
        /// フィルタ名を取得
        /// </summary>
        public Func<string> m_dlgGetFilterName;

        /// <summary>
        /// クロスオーバータイプをセットする
        /// </summary>
        public Action<int> m_dlgSetXoverType;

        /// <summary>
        /// クロスオーバータイプを取得
        /// </summary>
        public Func<int> m_dlgGetXoverType;

        /// <summary>
        /// 周波数ゲインにセットする
        /// </summary>
        public Func<double, double, bool> m_dlgSetFreqGain;

        /// <summary>
        /// Qを選択させるかどうか
        /// </summary>
        public Func<bool> m_dlgIsSelectableQ;
        #endregion

        #region コンストラクタ
        public XoverFltObj(SpeakerEntity speaker, ControlEntityBase.ControlType controlType, int index)
            : base(speaker, controlType, index)
        {
        }

        #endregion
        /// <summary>
        /// フィルター情報を設定
        /// </summary>
        public bool SetDataType(int nType, int nQIndex, int nAlphaIndex)
        {
            //フィルター種類
            if (Convert.ToInt32(nType) < Convert.ToInt32(FILTERKIND.Thru))
                nType = Convert.ToInt32(FILTERKIND.Thru);
            else if (Convert.ToInt32(nType) > Convert.ToInt32(FILTERKIND.HornEQ))
                nType = Convert.ToInt32(FILTERKIND.Thru);

            // An out-of-range type has already been forced to Thru, both below the lowest
            // and above HornEQ.
            SetFilterType(nType, nQIndex, nAlphaIndex);

            //計算します
            Recalc();
            // Notifications are raised after Recalc so that bound views read the recalculated
            // values.
            RaisePropertyChanged(() => EQValue);
            RaisePropertyChanged(() => FilterTypeText);
            RaisePropertyChanged(() => FreqText);
            RaisePropertyChanged(() => QText);
            RaisePropertyChanged(() => FilterOnOffText);
            RaisePropertyChanged(() => FilterType);
            RaisePropertyChanged(() => IsFilterOn);

            // Returns true in every case, even when the type was clamped or nothing changed.
            return true;
        }

        #region RetuurangeChange
        #region 値の範囲
        #region 引数
        /// <summary>
        /// Each type-specific range getter ignores nFilterType and returns the same value as the
        /// parameterless overload.
        /// </summary>
        public override double GetMinFreq(int nFilterType)
        {
            return this.GetMinFreq();
        }
        public override double GetMaxFreq(int nFilterType)
        {

            return this.GetMaxFreq();
        }
        public override double GetMinGain(int nFilterType)
        {
            return this.GetMinGain();
        }
        public override double GetMaxGain(int nFilterType)
        {
            return this.GetMaxGain();
        }
        public override int GetMinQIndex(int nFilterType)
        {
            return this.GetMinQIndex();
        }
        public override int GetMaxQIndex(int nFilterType)
        {
            return this.GetMaxQIndex();
        }
        #endregion

        #region プロパティ
        public override double GetMinFreq()
        {
            return m_dMinFreq;
        }
        public override double GetMaxFreq()
        {
            return m_dMaxFreq;
        }
        /// <summary>
        /// Minimum and maximum gain are both 0, so any gain passed to SetFreqGainData ends up as 0.
        /// </summary>
        public override double GetMinGain()
        {
            return (0.0);
        }
        public override double GetMaxGain()
        {
            return (0.0);
        }
        public override int GetMinQIndex()
        {
            return (0);
        }
        /// <summary>
        /// The Q index range is 0 through 50 inclusive.
        /// </summary>
        public override int GetMaxQIndex()
        {
            return (50);
        }
        #endregion
        #endregion
        #endregion

        #region 設定可能か

        /// <summary>
        /// ゲイン
        /// </summary>
        public override bool IsSelectableGain()
        {
            // Gain is never selectable, which matches its fixed 0 range.
            return false;
        }

        /// <summary>
        /// Q
        /// </summary>
        public override bool IsSelectableQ()
        {
            // A bound delegate replaces the base rule entirely.
            if (this.m_dlgIsSelectableQ != null)
                return this.m_dlgIsSelectableQ();

            return base.IsSelectableQ();
        }

        #endregion
        #region フィルタデータ設定
        public override bool SetFreqGain(double dFreq, double dGain)
        {
            // Without a delegate this returns false and changes nothing; with one bound, its
            // result is returned unchanged.
            return this.m_dlgSetFreqGain != null &&
                    this.m_dlgSetFreqGain(dFreq, dGain);
        }

        /// <summary>
        /// FREQ, GAINを変更する
        /// </summary>
        public bool SetFreqGainData(double dFreq, double dGain)
        {
            // The frequency is clamped to the current limits; for example, 30 requested with a
            // minimum of 40 becomes 40.
            bool bResult = false;

            // 有効範囲
            if (dFreq < this.GetMinFreq())
                dFreq = this.GetMinFreq();
            else if (dFreq > this.GetMaxFreq())
                dFreq = this.GetMaxFreq();

            // Because both gain bounds are 0, this forces the gain to 0 before rounding.
            if (dGain < this.GetMinGain())
                dGain = this.GetMinGain();
            else if (dGain > this.GetMaxGain())
                dGain = this.GetMaxGain();

            // Gainの増減量を取得
            double dGainIncrements = GetGainIncrements();

            // Gainを増減量に合わせる
            dGain = EQFunc.RoundGain(dGain, dGainIncrements);

            // 値が同じなら終る
            if (this.GetFreq() == dFreq && this.GetGain() == dGain)
                return false;

            // データ変更
            if (this.SetDataFreq(dFreq))    // FREQ
                bResult = true;

            // Gain is written even when the frequency write already succeeded; bResult is true if
            // either write changed data.
            if (this.SetDataGain(dGain))    // GAIN
                bResult = true;

            // 計算
            this.Recalc();

            // Recalc is skipped only by the early return when the clamped values equal the current
            // ones.
            return bResult;
        }

        #endregion
        #region ラウンド関数


        /// <summary>
        /// Fine steps use FR_3CL resolution and coarse steps use FR_2CL; both the single-argument
        /// overload and IsFreqIncrementsFine choose fine.
        /// </summary>
        public override double RoundFreq(double dFreq, bool bFineStep)
        {
            // 細かい（トーンデータとして丸める）
            return EQFunc.RoundFreq(dFreq, bFineStep ? EQFunc.FREQRESOLUTION.FR_3CL :
                                                 EQFunc.FREQRESOLUTION.FR_2CL);
        }

        public override double RoundFreq(double dFreq)
        {
            return this.RoundFreq(dFreq, true);
        }

        public override bool IsFreqIncrementsFine()
        {
            return true;
        }


        #endregion



        /// <summary>
        /// フィルター情報を設定
        /// </summary>
        protected override bool SetDataFilterType(int nType, int nQIndex, int nAlphaIndex)
        {
            // Without an entity, nothing is written and false is returned.
            if (this._entity == null)
                return false;

            bool bResult = false;

            // フィルタータイプが同じかどうかの判定
            if (this.GetFilterTypeData() != nType)
            {
                bResult = true;

                // Changing type resets gain to that type's table default multiplied by ten as an
                // integer, so 1.5 becomes 15, and marks the filter as in use; nType must be a
                // valid table index.
                this._entity.Gain = Convert.ToInt32(tbInitPara[nType].dGain * 10);
                this._entity.Use = 1;
                this._entity.Type = nType;
            }

            // Ｑが同じかどうかの判定
            if (this.GetQIndex() != nQIndex)
            {
                bResult = true;
                this._entity.QIndex = nQIndex;
            }

            // αが同じかどうかの判定
            if (this.GetAlphaIndex() != nAlphaIndex)
            {
                bResult = true;
                this._entity.AlphaIndex = nAlphaIndex;
            }

            // The entity is sent to the processor once, and only when at least one field changed.
            if (bResult)
                MainControlProcessor.GetInstance().Interface.RequestByControl(this._entity);

            return bResult;
        }


        #region 外部プロパティ
        /// <summary>
        /// フィルタタイプを取得
        /// </summary>
        protected override int GetFilterType()
        {
            // With no delegate bound, the filter reads as Thru.
            return (this.m_dlgGetFilterType != null) ?
                this.m_dlgGetFilterType() : (int)FILTERKIND.Thru;
        }

        /// <summary>
        /// フィルタ名を取得
        /// </summary>
        public override string GetFilterName()
        {
            // Returns an empty name when no delegate is bound.
            return (this.m_dlgGetFilterName != null) ?
                this.m_dlgGetFilterName() : string.Empty;
        }

        public int GetXoverType()
        {
            // With no delegate bound, this falls back to the Thru value.
            return (this.m_dlgGetXoverType != null) ?
                this.m_dlgGetXoverType() : (int)FILTERKIND.Thru;
        }

        /// <summary>
        /// Ignored when no setter delegate is bound.
        /// </summary>
        public void SetXoverType(int nXoverType)
        {
            if (this.m_dlgSetXoverType != null)
                this.m_dlgSetXoverType(nXoverType);
        }

        #endregion
    }
    #region インターフェイス
    /// <summary>
    /// Implemented by elements that BindXoverChnlObject finds in the WPF tree, so they can receive
    /// a crossover channel through BindObject.
    /// </summary>
    public interface IBindXoverChnlObject
    {
        void BindObject(XoverChnlObj objXover);
    }

    #endregion
}
