/*
 * Computes per-unit FIR filter characteristics for a speaker array and stores them in a
 * FirParameter, both as DFT bins and as complex responses at caller-chosen frequency points.
 * Prepare must run first: it keeps the frequency points, builds the _dftW table for the DSPF
 * routines, and builds a matrix of complex exponentials with one row per point. Calculate derives
 * one fc value per unit from unit spacing, beam angle and distance, and has a PeqProcessor turn
 * each fc value into a magnitude curve. It stores that curve as DFT bins, transforms them to a
 * time signal and evaluates it at every frequency point. Reset writes a unit-magnitude response
 * instead, and Release drops the prepared data.
 */
using System;
using System.Numerics;

namespace MELDARIA.ALControlLib.SteeringProcessorSection {
    /// <summary>
    /// FIRフィルタ演算
    /// </summary>
    public sealed class FirProcessor {
        public class Constant {
            //社外秘【GetFC】初期値の演算に必要な定数：Start
            public const double FC_COEF = 700000;
            //社外秘【GetFC】初期値の演算に必要な定数：End
        }

        /// <summary>
        /// Number of frequency points; 0 means the processor is not prepared.
        /// </summary>
        private Int32 _freqCount;
        /// <summary>
        /// Holds the caller's array by reference, not a copy, so later writes by the caller change
        /// the points used here.
        /// </summary>
        private Double[] _freqs;
        private Double[] _dftW;
        /// <summary>
        /// Row f, column i holds e^{jt} for t = -2π·i·freqs[f]/FS. This is the kernel that
        /// evaluates a DFT-length time signal at freqs[f].
        /// </summary>
        private Complex[,] _dftM;

        #region コンストラクタ
        public FirProcessor() {
            // Starts unprepared, so calculations return false until Prepare succeeds.
            this.Release();
        }
        public FirProcessor(Int32 freq_cnt, Double[] freqs)
            : this() {
            this.Prepare(freq_cnt, freqs);
        }
        #endregion コンストラクタ

        #region パブリックメソッド
        /// <summary>
        /// 演算準備を行う
        /// </summary>
        /// <param name="freq_cnt">周波数ポイントの個数</param>
        /// <param name="freqs">周波数ポイント配列</param>
        public void Prepare(Int32 freq_cnt, Double[] freqs) {
            //解放
            this.Release();

            // Release has already run, so invalid arguments leave the processor unprepared instead
            // of keeping the previous setup. freq_cnt must not exceed freqs.Length, because the
            // matrix loop reads freqs up to index freq_cnt - 1.
            if (freq_cnt <= 0 || freqs == null) {
                return;
            }

            //周波数ポイントの個数設定
            this._freqCount = freq_cnt;
            //周波数ポイント設定
            this._freqs = freqs;

            // DFT - start
            //社外秘【GetFC】FFT用2のべき乗の事前変換
            this._dftW = new Double[SteeringCommonConstant.DFT]; //128
            // Both DSPF calls take _dftW by ref and prepare it before any calculation.
            // CalculateFirOct later passes this table to the inverse transform.
            DSPF.gen_w_r2(ref this._dftW, SteeringCommonConstant.DFT); //128
            DSPF.bit_rev(ref this._dftW, (SteeringCommonConstant.DFT / 2)); //64

            this._dftM = new Complex[this._freqCount, SteeringCommonConstant.DFT];
            for (Int32 f = 0; f < this._freqCount; ++f) {
                for (Int32 i = 0; i < SteeringCommonConstant.DFT; ++i) {
                    // Example: for i = 0 the angle is 0, so every row starts with 1. At freqs[f] =
                    // FS/4 the angle steps by -π/2 per sample, giving 1, -j, -1, j and so on.
                    Double t = (-1 * Math.PI / (SteeringCommonConstant.FS / 2)) * i * this._freqs[f];
                    this._dftM[f, i] = Math.Cos(t) + Math.Sin(t) * Complex.ImaginaryOne;
                }
            }
            // DFT - end

        }
        /// <summary>
        /// 演算準備した情報を解放する
        /// </summary>
        public void Release() {
            // A count of 0 alone makes every guard fail. The references are also dropped so the
            // arrays can be collected.
            this._freqCount = 0;

            //周波数ポイント配列の解放
            this._freqs = null;

            // 社外秘【GetFC】FFT用2のべき乗の事前変換 - start
            this._dftW = null;
            // 社外秘【GetFC】FFT用2のべき乗の事前変換 - end

            // DFT - start
            this._dftM = null;
            // DFT - end
        }
        public void Reset(FirParameter fir, Int32 unit_num) {
            // Needs a prepared processor and a positive unit count; otherwise nothing is written.
            if (fir == null || unit_num <= 0 ||
                this._freqCount <= 0 || this._freqs == null || this._dftW == null || this._dftM == null) {
                    return;
            }

            Double mag = 1.0;
            Double phs = 0.0;

            // For each unit, a fixed 65 DFT bins are set to 1, and each frequency point gets
            // magnitude mag with a phase proportional to freqs[f]/(FS/2), scaled by the fixed
            // factor in the code.
            for (Int32 i = 0; i < unit_num; ++i) {
                //DFT特性値
                for (Int32 f = 0; f < 65; ++f) {
                    // DFT設置処理
                    fir.SetFirDft(i, f, 1);
                }

                for (Int32 f = 0; f < this._freqCount; ++f) {
                    // The phase is linear in frequency: at freqs[f] = 0 the stored value is
                    // exactly 1, and the value rotates further as the point approaches FS/2.
                    phs = -201.06192982974676 * (this._freqs[f] / (SteeringCommonConstant.FS / 2));
                    fir.SetFirOct(i, f, (Complex)(mag * Math.Cos(phs)) + Complex.ImaginaryOne * (Complex)(mag * Math.Sin(phs)));
                }
            }
        }
        /// <summary>
        /// 演算(前方のみ向け)
        /// </summary>
        /// <param name="fir">演算結果を格納するパラメータオブジェクト</param>
        /// <param name="unit_num">ユニット数</param>
        /// <param name="spk_units_distance">ユニット間距離</param>
        /// <param name="valid_distance">強調領域距離</param>
        /// <param name="beam_angle">強調領域角度</param>
        /// <returns>演算結果</returns>
        public Boolean Calculate(FirParameter fir, Int32 unit_num, Double spk_units_distance, Double valid_distance, Double beam_angle) {
            // Uses the same prepared-state guard as the other entry points; false means nothing
            // was written to fir.
            if (fir == null || unit_num <= 0 ||
                this._freqCount <= 0 || this._freqs == null || this._dftW == null || this._dftM == null) {
                    return false;
            }

            //fc取得
            Double[] fc = this.CalculateFc(unit_num, spk_units_distance, valid_distance, beam_angle);
            // CalculateFc returns null only when its own guard fails.
            if (fc == null) {
                return false;
            }

            // 演算サブ処理
            return this.CalculateSub(fir, unit_num, fc);
        }
        /// <summary>
        /// 演算(前方、後方向け)
        /// </summary>
        /// <param name="fir">演算結果を格納するパラメータオブジェクト</param>
        /// <param name="unit_num">ユニット数</param>
        /// <param name="spk_units_distance">ユニット間距離</param>
        /// <param name="valid_distance">強調領域距離</param>
        /// <param name="beam_angle">強調領域角度</param>
        /// <param name="valid_distance2">前方と別パターンの強調領域距離</param>
        /// <param name="beam_angle2">前方と別パターンの強調領域角度</param>
        /// <returns>演算結果</returns>
        public Boolean Calculate(FirParameter fir, Int32 unit_num, Double spk_units_distance, Double valid_distance, Double beam_angle, Double valid_distance2, Double beam_angle2) {
            if (fir == null || unit_num <= 0 ||
                this._freqCount <= 0 || this._freqs == null || this._dftW == null || this._dftM == null) {
                    return false;
            }

            //fc取得 
            Double[] fc = this.CalculateFc(unit_num, spk_units_distance, valid_distance, beam_angle, valid_distance2, beam_angle2);
            if (fc == null) {
                return false;
            }

            // 演算サブ処理
            return this.CalculateSub(fir, unit_num, fc);
        }
        #endregion パブリックメソッド

        #region プライベートメソッド
        /// <summary>
        /// fc取得(前方のみ向け)
        /// </summary>
        /// <param name="unit_num">ユニット数</param>
        /// <param name="spk_units_distance">ユニット間距離</param>
        /// <param name="valid_distance">強調領域距離</param>
        /// <param name="beam_angle">強調領域角度</param>
        /// <returns>演算結果</returns>
        private Double[] CalculateFc(Int32 unit_num, Double spk_units_distance, Double valid_distance, Double beam_angle) {
            if (unit_num <= 0 || this._freqCount <= 0 || this._freqs == null || this._dftW == null || this._dftM == null) {
                return null;
            }
            // Outer units get the largest dl and therefore the smallest fc. Example with unit_num
            // 4 and effective spacing d: i = 0 gives dl = 4d and i = 1 gives dl = 2d, so fc[1] is
            // four times fc[0]. The second loop then sets fc[2] = fc[1] and fc[3] = fc[0],
            // mirroring the values about the centre.
            Double[] fc = new Double[unit_num];
            // The spacing is scaled by the absolute cosine of the beam angle, given in degrees: at
            // 0° the full spacing is used, and at 60° half of it.
            Double distance = spk_units_distance * Math.Abs(Math.Cos(beam_angle * Math.PI / 180));
            for (Int32 i = 0; i < unit_num / 2; ++i) {
                Double dl = 2 * (unit_num / 2 - i) * distance;

                fc[i] = Constant.FC_COEF * valid_distance / (dl * dl);
                // fc is capped at FS/2. This also catches the infinite value produced when dl is 0
                // and valid_distance is positive.
                if (SteeringCommonConstant.FS / 2 < fc[i]) {
                    fc[i] = SteeringCommonConstant.FS / 2;
                }
            }
            // For an odd unit_num, the middle index copies itself and keeps the array's default
            // value of 0.
            for (Int32 i = unit_num / 2; i < unit_num; ++i) {
                fc[i] = fc[unit_num - i - 1];
            }

            return fc;
        }
        /// <summary>
        /// fc取得(前方、後方向け)
        /// </summary>
        /// <param name="unit_num">ユニット数</param>
        /// <param name="spk_units_distance">ユニット間距離</param>
        /// <param name="valid_distance">強調領域距離</param>
        /// <param name="beam_angle">強調領域角度</param>
        /// <param name="valid_distance2">前方と別パターンの強調領域距離</param>
        /// <param name="beam_angle2">前方と別パターンの強調領域角度</param>
        /// <returns></returns>
        private Double[] CalculateFc(Int32 unit_num, Double spk_units_distance, Double valid_distance, Double beam_angle, Double valid_distance2, Double beam_angle2) {
            if (unit_num <= 0 || this._freqCount <= 0 || this._freqs == null || this._dftW == null || this._dftM == null) {
                return null;
            }

            // Each half is computed as an independent mirrored array of unit_num / 2 units, the
            // first from the front parameters and the second from the rear ones. Example with
            // unit_num 8: fc2[0..3] come from the front set and fc2[4..7] from the rear set, each
            // symmetric within its own half.
            Double[] fc = this.CalculateFc(unit_num / 2, spk_units_distance, valid_distance, beam_angle);
            Double[] fcr = this.CalculateFc(unit_num / 2, spk_units_distance, valid_distance2, beam_angle2);
            if (fc == null || fcr == null) {
                return null;
            }

            // For an odd unit_num the last element is never written and stays 0.
            Double[] fc2 = new Double[unit_num];
            for (Int32 i = 0; i < unit_num / 2; i++) {
                fc2[i] = fc[i];
                fc2[unit_num / 2 + i] = fcr[i];
            }

            return fc2;
        }
        private Boolean CalculateSub(FirParameter fir, Int32 unit_num, Double[] fc) {
            if (fir == null || unit_num <= 0 || fc == null ||
                this._freqCount <= 0 || this._freqs == null || this._dftW == null || this._dftM == null) {
                    return false;
            }

            try {
                // One PeqProcessor is reused for every unit; type and freq are set again before
                // each PEQ_Param2Mg call.
                PeqProcessor peq = new PeqProcessor();
                for (Int32 i = 0; i < unit_num; i++) {
                    peq.type = 8;
                    peq.freq = fc[i];
                    // PEQ_Param2Mg must run before CalculateFirDft reads the curve through
                    // PEQ_GetMg. The DFT step must also come before CalculateFirOct, which reads
                    // the bins back from fir for the same unit.
                    peq.PEQ_Param2Mg();

                    // FIRフィルタ特性：DFT計算
                    this.CalculateFirDft(fir, i, peq);

                    // FIRフィルタ特性：オクターブ
                    this.CalculateFirOct(fir, i);
                }
            } catch (Exception) {
                // Any exception from the PEQ or transform steps makes the whole calculation report
                // false, with the units before the failing one already written.
                return false;
            }

            return true;
        }
        /// <summary>
        /// FIRフィルタ特性：DFT計算
        /// </summary>
        /// <param name="fir"></param>
        /// <param name="unit_index"></param>
        /// <param name="peq"></param>
        private Boolean CalculateFirDft(FirParameter fir, Int32 unit_index, PeqProcessor peq) {
            if (fir == null || peq == null ||
                this._freqCount <= 0 || this._freqs == null || this._dftW == null || this._dftM == null) {
                    return false;
            }

            // The curve is written as purely real bins, so the stored spectrum has zero phase.
            // Bins 0 through DFT/2 are written, which needs at least DFT/2 + 1 values in mag.
            Double[] mag = peq.PEQ_GetMg();
            if (mag == null) {
                return false;
            }

            for (Int32 i = 0; i < (SteeringCommonConstant.DFT / 2) + 1; ++i) {
                // DFT設置処理
                fir.SetFirDft(unit_index, i, (Complex)mag[i]);
            }

            return true;
        }
        /// <summary>
        /// FIRフィルタ特性：オクターブ
        /// </summary>
        /// <param name="fir"></param>
        /// <param name="unit_index"></param>
        private Boolean CalculateFirOct(FirParameter fir, Int32 unit_index) {
            if (fir == null ||
                this._freqCount <= 0 || this._freqs == null || this._dftW == null || this._dftM == null) {
                    return false;
            }

            // cpx holds DFT complex values interleaved as real, imaginary pairs, hence twice the
            // length.
            Double[] cpx = new Double[SteeringCommonConstant.DFT * 2]; //128 * 2
            Double[] wav = new Double[SteeringCommonConstant.DFT]; //128

            for (Int32 i = 0; i <= SteeringCommonConstant.DFT / 2; ++i) {
                // DFT補い－１
                cpx[2 * i] = fir.GetFirDftReal(unit_index, i);
                // Bins 0 through DFT/2 come straight from the values CalculateFirDft stored for
                // this unit.
                cpx[2 * i + 1] = fir.GetFirDftImag(unit_index, i);
            }
            // Bins above DFT/2 are the complex conjugates of their mirror bins at DFT - i, so the
            // spectrum is conjugate-symmetric and its inverse transform is real. Example: bin
            // DFT/2 + 1 takes the real part of bin DFT/2 - 1 and the negated imaginary part.
            for (Int32 i = SteeringCommonConstant.DFT / 2 + 1; i < SteeringCommonConstant.DFT; ++i) {
                // DFT補い－２
                cpx[2 * i] = cpx[2 * (SteeringCommonConstant.DFT - i)];
                cpx[2 * i + 1] = -cpx[2 * (SteeringCommonConstant.DFT - i) + 1];
            }

            // FFT
            DSPF.bit_rev(ref cpx, SteeringCommonConstant.DFT);
            // Both DSPF calls take cpx by ref, and the second also receives the _dftW table built
            // in Prepare. The result is read back from cpx as interleaved pairs.
            DSPF.icfftr2_dif(ref cpx, this._dftW, SteeringCommonConstant.DFT);

            // Ｙ軸の増幅率の調整
            for (Int32 i = 0; i < SteeringCommonConstant.DFT; ++i) {
                // Only the real parts, at even indexes, are scaled by 1/DFT, since only they are
                // used below.
                cpx[2 * i] *= 1d / SteeringCommonConstant.DFT; //128
            }

            // x軸の登録値の調整
            for (Int32 i = 0; i < SteeringCommonConstant.DFT / 2; ++i) {
                // Swaps the two halves, a circular shift by DFT/2. Example with DFT 128:
                // wav[0..63] takes samples 64..127, and wav[64..127] takes samples 0..63.
                wav[i] = cpx[2 * (SteeringCommonConstant.DFT / 2 + i)];
                wav[SteeringCommonConstant.DFT / 2 + i] = cpx[2 * i];
            }

            // ＦＩＲフィルタ特性：オクターブ計算
            for (Int32 f = 0; f < this._freqCount; ++f) {
                // Each point's value is the sum of wav[t] times row f of _dftM, which is the
                // transform of wav evaluated at freqs[f].
                Complex rvar = new Complex(0, 0);
                for (Int32 t = 0; t < SteeringCommonConstant.DFT; ++t) {
                    rvar += wav[t] * this._dftM[f, t];
                }
                fir.SetFirOct(unit_index, f, rvar);
            }

            return true;
        }
        #endregion プライベートメソッド
    }
}
