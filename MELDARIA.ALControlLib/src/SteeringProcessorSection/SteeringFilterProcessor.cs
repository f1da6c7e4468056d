/*
 * Turns per-unit frequency responses into 120-tap FIR filters for steering. Calculate checks its
 * inputs, then calls Prepare to reset storage and build the twiddle table for a 128-point inverse
 * FFT. For each unit it then converts the first 65 DFT bins into magnitude and unwrapped phase and
 * adds a linear phase for the unit's delay. It rebuilds a conjugate-symmetric spectrum,
 * inverse-transforms it and stores a reversed 120-sample window in Param. Copy makes a deep copy
 * of the table and the filters.
 */
namespace MELDARIA.ALControlLib.SteeringProcessorSection
{
    using System;
    using System.Numerics;

    /// <summary>
    /// 指向性フィルタ計算用DSP
    /// このパラメータはDevice単位で持つ
    /// 目的 : フリーエンドFIRフィルタの保管を行い、次変化タイミングにはワーク情報→アクティブ情報に置き換える
    /// </summary>
    public sealed class SteeringFilterProcessor
    {
        /// <summary>
        /// フィルタ計算用のDFT長
        /// </summary>
        private const int DFT_LEN = 128;

        /// <summary>
        /// フィルタ計算用のDFT長の半分
        /// </summary>
        private const int DFT_LEN_HALF = 64;

        /// <summary>
        /// フィルタ長
        /// </summary>
        private const int FILTER_LEN = 120;

        /// <summary>
        /// フィルタ計算用の角振動数
        /// </summary>
        private double[] _dftW;

        /// <summary>
        /// フィルタ計算用のパラメータ
        /// </summary>
        public UnitSteeringFilterTAG[] Param { get; private set; }

        /// <summary>
        /// ユニット数
        /// </summary>
        private int UnitNum
        {
            get
            {
                // Gives zero units when nothing is prepared, so Release and the index checks treat
                // an unprepared instance as empty.
                if (this.Param == null)
                {
                    return 0;
                }

                return this.Param.Length;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SteeringFilterProcessor()
        {
            this.Release();
        }

        /// <summary>
        /// フィルタ計算用のメモリを確保する
        /// </summary>
        /// <param name="unit_num">フィルタ計算用のユニット数</param>
        public void Prepare(int unit_num)
        {
            // Earlier filters are dropped first, so a non-positive count leaves the instance
            // empty.
            this.Release();

            if (unit_num <= 0)
            {
                return;
            }

            this.Param = new UnitSteeringFilterTAG[unit_num];

            for (var i = 0; i < this.UnitNum; i++)
            {
                this.Param[i]._filter = null;
            }

            // The twiddle table is generated for DFT_LEN points and bit-reversed over half that
            // length, before icfftr2_dif uses it.
            this._dftW = new double[DFT_LEN];
            DSPF.gen_w_r2(ref this._dftW, DFT_LEN);
            DSPF.bit_rev(ref this._dftW, DFT_LEN_HALF);
        }

        /// <summary>
        /// メモリにある情報を開放する
        /// </summary>
        public void Release()
        {
            for (var i = 0; i < this.UnitNum; i++)
            {
                this.Param[i]._filter = null;
            }

            this.Param = null;
            this._dftW = null;
        }

        /// <summary>
        /// 実際に計算するコード
        /// アルゴリズムとしては単純です。
        /// - 伝達関数の周波数スペクトルをIFFTしてFIRフィルタに変換します。
        /// - フィルタ長は120とします。
        /// </summary>
        /// <param name="unit_num">ユニット数</param>
        /// <param name="fir">FirParameterクラス</param>
        /// <param name="alpha_delay">alphaの推定遅延</param>
        /// <returns>true : 成功, false : 失敗</returns>
        public bool Calculate(int unit_num, FirParameter fir, double[] alpha_delay)
        {
            if (unit_num <= 0)
            {
                return false;
            }

            if (fir == null)
            {
                return false;
            }

            // alpha_delay
            if (alpha_delay == null)
            {
                return false;
            }

            // Prepare discards every earlier filter, so each call rebuilds all units from scratch.
            // alpha_delay must have at least unit_num entries.
            this.Prepare(unit_num);
            if (this.UnitNum <= 0)
            {
                return false;
            }

            if (this._dftW == null)
            {
                return false;
            }

            // 各チャンネル毎にフィルタ計算を行う
            for (var i = 0; i < this.UnitNum; i++)
            {
                // Stops at the first unit that fails. Units before it keep their new filters and
                // later ones stay null.
                var res = this.Calculate(i, fir.GetFirDft(i), alpha_delay[i]);
                if (res == false)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 実際に計算するコード(FIRのみ計算)
        /// </summary>
        /// <param name="unit_no">ユニット番号</param>
        /// <param name="fir_dft">FIR_DFT係数</param>
        /// <param name="alpha_delay"> alpha遅延時間</param>
        /// <returns>true : 成功, false : 失敗</returns>
        public bool Calculate(int unit_no, Complex[] fir_dft, double alpha_delay)
        {
            if (this.UnitNum <= 0)
            {
                return false;
            }

            if (unit_no < 0 || unit_no >= this.UnitNum)
            {
                return false;
            }

            if (fir_dft == null)
            {
                return false;
            }

            // Only bins 0 to 64 (DC to Nyquist) of a 128-point spectrum are used, so fir_dft needs
            // at least 65 entries.
            var gain = new double[DFT_LEN_HALF + 1];
            var phs = new double[DFT_LEN_HALF + 1];
            var Z = new Complex[DFT_LEN_HALF + 1];
            var ZZ = new double[DFT_LEN * 2];
            var fir_filter_re = new double[DFT_LEN];
            var filter = new float[FILTER_LEN];

            for (var i = 0; i < (DFT_LEN_HALF + 1); i++)
            {
                gain[i] = fir_dft[i].Magnitude;
                phs[i] = fir_dft[i].Phase;
            }

            // Fix reverse of phase from 0 to -90, -180 to -270.
            SteeringUtilityProcessor.unwrap(DFT_LEN_HALF + 1, phs);

            for (var i = 0; i < (DFT_LEN_HALF + 1); i++)
            {
                // Adds a phase of −alpha_delay·π·i/64. This linear phase equals a delay of
                // alpha_delay samples; for alpha_delay 2 the shift is −π at bin 32 and −2π at bin
                // 64.
                phs[i] = phs[i] + (i / (double)DFT_LEN_HALF * (-alpha_delay * Math.PI));
                Z[i] = gain[i] * Math.Cos(phs[i]) + (Complex.ImaginaryOne * (gain[i] * Math.Sin(phs[i])));

                if (i < DFT_LEN_HALF)
                {
                    // ZZ holds interleaved real and imaginary parts, two doubles per bin, for bins
                    // 0 to 63.
                    ZZ[2 * i] = Z[i].Real;
                    ZZ[(2 * i) + 1] = Z[i].Imaginary;
                }
            }

            for (var i = DFT_LEN_HALF + 1; i < DFT_LEN; i++)
            {
                // Bins 65 to 127 are the complex conjugates of bins 63 down to 1 (bin 65 mirrors
                // bin 63), so the inverse transform yields a real impulse response.
                ZZ[2 * i] = ZZ[2 * (DFT_LEN - i)];
                ZZ[(2 * i) + 1] = -ZZ[(2 * (DFT_LEN - i)) + 1];
            }

            // The spectrum is bit-reversed and then inverse-transformed in place. Afterwards only
            // the real parts are scaled by 1/128, and the imaginary parts are not used.
            DSPF.bit_rev(ref ZZ, DFT_LEN);
            DSPF.icfftr2_dif(ref ZZ, this._dftW, DFT_LEN);
            for (var i = 0; i < DFT_LEN; i++)
            {
                ZZ[2 * i] *= 1/ (double)DFT_LEN;
            }

            for (var i = 0; i < DFT_LEN_HALF; i++)
            {
                // Swaps the two halves of the real output, so time sample 0 lands at index 64 and
                // the response is centred.
                fir_filter_re[i] = ZZ[2 * (DFT_LEN_HALF + i)];
                fir_filter_re[DFT_LEN_HALF + i] = ZZ[2 * i];
            }

            for (var i = 0; i < FILTER_LEN; i++)
            {
                // Reads indices 123 down to 4 in reverse order: filter[0] is index 123 and
                // filter[119] is index 4, giving 120 taps.
                filter[i] = (float)fir_filter_re[123 - i];
            }

            // The new array replaces any earlier filter of this unit.
            this.Param[unit_no]._filter = filter;

            return true;
        }

        /// <summary>
        /// 有効なインデックスが渡されたかどうかを返します。
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <returns>ture : 有効, false : 無効</returns>
        public bool IsEnableIndex(int index)
        {
            if (this.UnitNum <= 0)
            {
                return false;
            }

            if (index < 0 || index >= this.UnitNum)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// インスタンスをコピーします
        /// </summary>
        /// <param name="souce">コピー元のインスタンス</param>
        public void Copy(SteeringFilterProcessor souce)
        {
            // Copies arrays element by element, so the two instances share no storage. A unit
            // whose source filter is null stays null.
            if (souce._dftW == null)
            {
                this._dftW = null;
            }
            else
            {
                this._dftW = new double[souce._dftW.Length];
                souce._dftW.CopyTo(this._dftW, 0);
            }

            if (souce.Param == null)
            {
                this.Param = null;
                return;
            }

            this.Param = new UnitSteeringFilterTAG[souce.Param.Length];
            for (var i = 0; i < souce.Param.Length; i++)
            {
                if (souce.Param[i]._filter != null)
                {
                    this.Param[i]._filter = new float[souce.Param[i]._filter.Length];
                    souce.Param[i]._filter.CopyTo(this.Param[i]._filter, 0);
                }
            }
        }

        /// <summary>
        /// 指向性制御用フィルタパラメータ
        /// </summary>
        public struct UnitSteeringFilterTAG
        {
            /// <summary>
            /// フィルタのインパルス応答
            /// </summary>
            public float[] _filter;
        }
    }
}
