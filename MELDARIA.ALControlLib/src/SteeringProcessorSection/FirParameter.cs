/*
 * For a number of units, holds two complex tables. _firDft has a fixed 65 entries per unit, all
 * set to 1. _firOct has one entry per supplied frequency, each set to a unit-magnitude phase term.
 * Prepare fills both in the constructor; after that, only SetFirDft and SetFirOct change them.
 * Every accessor checks its unit and frequency index, and ignores the write or returns 0.0 or null
 * when an index is out of range or when Prepare rejected its arguments and left the tables empty.
 */
using System;
using System.Numerics;

namespace MELDARIA.ALControlLib.SteeringProcessorSection
{
    #region FirParameter
    public sealed class FirParameter
    {
        #region フィールド
        private int _unitNum = 0;
        private int _freqNum = 0;
        private Complex[,] _firDft = null;
        private Complex[,] _firOct = null;
        #endregion フィールド

        #region コンストラクタ
        public FirParameter(int unit_num, int freq_cnt, double[] freqs)
        {
            this.Prepare(unit_num, freq_cnt, freqs);
        }
        #endregion コンストラクタ

        #region メソッド
        #region プライベート メソッド
        private void Prepare(int unit_num, int freq_cnt, double[] freqs)
        {
            // Release clears any previous tables first, so a rejected call leaves the object empty
            // with _unitNum at 0, and every accessor then takes its default branch.
            this.Release();

            // freqs must hold at least freq_cnt values. Only null is checked here, and a shorter
            // array makes the loop below throw IndexOutOfRangeException.
            if ((unit_num <= 0) || (freq_cnt <= 0) || (freqs == default(double[])))
            {
                return;
            }

            this._unitNum = unit_num;
            this._freqNum = freq_cnt;

            this._firDft = new Complex[this._unitNum, 65];
            this._firOct = new Complex[this._unitNum, this._freqNum];

            double gain = 1.0;
            double th = 0.0;

            int n;
            int j;

            for (j = 0; j < this._unitNum; j++)
            {
                for (n = 0; n < 65; n++)
                {
                    this._firDft[j, n] = (Complex)1;
                }

                for (n = 0; n < this._freqNum; n++)
                {
                    // The phase is -2π·32·freqs[n]/24000 radians. For 375, the ratio 0.015625
                    // times 32 is 0.5, so th = -π and the entry is -1 + 0i. For 1500, th = -4π and
                    // the entry is 1.
                    th = (-2.0 * Math.PI * 32) * (freqs[n] / 24000.0);
                    // gain is 1.0, so each entry has magnitude 1 and only its angle depends on the
                    // frequency; every unit gets the same row.
                    this._firOct[j, n] = (Complex)(gain * Math.Cos(th)) + Complex.ImaginaryOne * (Complex)(gain * Math.Sin(th));
                }
            }
        }

        /// <summary>
        /// 領域の開放処理を実行する
        /// </summary>
        private void Release()
        {
            this._unitNum = 0;
            this._freqNum = 0;

            this._firDft = default(Complex[,]);
            this._firOct = default(Complex[,]);
        }
        #endregion プライベート メソッド
        #region パブリック メソッド
        public void SetFirDft(int unit_no, int freq_no, Complex value)
        {
            // An out-of-range unit or bin, or an empty object, makes the write a no-op without any
            // error.
            if ((this._unitNum <= 0) || (this._firDft == default(Complex[,])) || (unit_no < 0) || (unit_no >= this._unitNum) || (freq_no < 0) || (freq_no >= 65))
            {
                return;
            }
            else
            {
                this._firDft[unit_no, freq_no] = value;
            }
        }

        /// <summary>
        /// Returns a new 65-element copy of the unit's row, so changing the returned array leaves
        /// the table untouched; returns null for an invalid unit index.
        /// </summary>
        public Complex[] GetFirDft(int unit_no)
        {
            if ((this._unitNum <= 0) || (this._firDft == default(Complex[,])) || (unit_no < 0) || (unit_no >= this._unitNum))
            {
                return default(Complex[]);
            }
            else
            {
                Complex[] value = new Complex[65];
                for (int n = 0; n < 65; n++)
                {
                    value[n] = this._firDft[unit_no, n];
                }

                return value;
            }
        }

        public double GetFirDftReal(int unit_no, int freq_no)
        {
            if ((this._unitNum <= 0) || (this._firDft == default(Complex[,])) || (unit_no < 0) || (unit_no >= this._unitNum) || (freq_no < 0) || (freq_no >= 65))
            {
                return 0.0;
            }
            else
            {
                return this._firDft[unit_no, freq_no].Real;
            }
        }

        public double GetFirDftImag(int unit_no, int freq_no)
        {
            if ((this._unitNum <= 0) || (this._firDft == default(Complex[,])) || (unit_no < 0) || (unit_no >= this._unitNum) || (freq_no < 0) || (freq_no >= 65))
            {
                return 0.0;
            }
            else
            {
                return this._firDft[unit_no, freq_no].Imaginary;
            }
        }

        public void SetFirOct(int unit_no, int freq_no, Complex value)
        {
            if ((this._unitNum <= 0) || (this._firOct == default(Complex[,])) || (unit_no < 0) || (unit_no >= this._unitNum) || (freq_no < 0) || (freq_no >= this._freqNum))
            {
                return;
            }
            else
            {
                this._firOct[unit_no, freq_no] = value;
            }
        }

        public Complex[] GetFirOct(int unit_no)
        {
            if ((this._unitNum <= 0) || (this._firOct == default(Complex[,])) || (unit_no < 0) || (unit_no >= this._unitNum))
            {
                return default(Complex[]);
            }
            else
            {
                Complex[] value = new Complex[this._freqNum];
                for (int n = 0; n < this._freqNum; n++)
                {
                    value[n] = this._firOct[unit_no, n];
                }

                return value;
            }
        }

        public double GetFirOctReal(int unit_no, int freq_no)
        {
            // _freqNum is positive only after Prepare has allocated _firOct, so this test takes
            // the place of the null check used in SetFirOct.
            if ((this._unitNum <= 0) || (this._freqNum <= 0) || (unit_no < 0) || (unit_no >= this._unitNum) || (freq_no < 0) || (freq_no >= this._freqNum))
            {
                return 0.0;
            }
            else
            {
                return this._firOct[unit_no, freq_no].Real;
            }
        }

        public double GetFirOctImag(int unit_no, int freq_no)
        {
            if ((this._unitNum <= 0) || (this._freqNum <= 0) || (unit_no < 0) || (unit_no >= this._unitNum) || (freq_no < 0) || (freq_no >= this._freqNum))
            {
                return 0.0;
            }
            else
            {
                return this._firOct[unit_no, freq_no].Imaginary;
            }
        }
        #endregion パブリック メソッド
        #endregion メソッド
    }
    #endregion FirParameter
}
