/*
 * Radix-2 FFT helpers that work in place on interleaved complex arrays, where point i is x[2i]
 * real and x[2i+1] imaginary and n counts complex points. gen_w_r2 fills n/2 twiddle factors,
 * bit_rev permutes points into bit-reversed index order, and cfftr2_dit and icfftr2_dif run the
 * forward and inverse butterfly stages with a twiddle array w. Every loop halves or doubles n, so
 * n is taken as a power of two.
 */
using System;
namespace MELDARIA.ALControlLib.SteeringProcessorSection {
    /// <summary>
    /// DSP関数
    /// </summary>
    public struct DSPF {
        /// <summary>
        /// ウエイトの生成（複素数）
        /// </summary>
        public static void gen_w_r2( ref double[] w, int n ) {
            // Entry i is the (cos, sin) pair of i·2π/n; for n = 8 the angles are 0, π/4, π/2 and
            // 3π/4, filling w[0] to w[7].
            double base_t = 2.0 * Math.PI / ( double ) ( n );

            for ( int i = 0; i < n >> 1; i++ ) {
                w[2 * i + 0] = Math.Cos( i * base_t );
                w[2 * i + 1] = Math.Sin( i * base_t );
            }
        }

        /// <summary>
        /// ビット反転
        /// </summary>
        public static void bit_rev( ref double[] x, int n ) {
            int i, j, k;
            double tmp_re, tmp_im;

            // i tracks the bit-reversed index of j by carrying from the top bit down. Swapping
            // only when j < i handles each pair once, and points 0 and n-1 map to themselves, so
            // the loop skips them. For n = 8 it swaps 1↔4 and 3↔6.
            for ( i = 0, j = 1; j < n - 1; j++ ) {

                for ( k = n >> 1; k <= i; k >>= 1 ) {
                    i -= k;
                }
                i += k;

                if ( j < i ) {
                    tmp_re = x[2 * i + 0];
                    x[2 * i + 0] = x[2 * j + 0];
                    x[2 * j + 0] = tmp_re;
                    tmp_im = x[2 * i + 1];
                    x[2 * i + 1] = x[2 * j + 1];
                    x[2 * j + 1] = tmp_im;
                }
            }
        }

        /// <summary>
        /// 10進DIF並び順入力FFT
        /// </summary>
        public static void cfftr2_dit( ref double[] x, double[] w, int n ) {
            int nblock = n;
            int dual = 1;
            int nhalf;
            int idX0, idX1;
            int j, k;
            int DFTpts;
            double tmpRe, tmpIm;
            double wk_re, wk_im;

            /* バタフライ演算 */
            for ( DFTpts = n; DFTpts > 1; DFTpts >>= 1 ) {   /* N → 2 → 1 */
                // Stage trace for n = 4: first nblock = 2 and dual = 1, pairing points (0,2) and
                // (1,3) with w[0]; then nblock = 1 and dual = 2, pairing (0,1) with w[0] and (2,3)
                // with w[1].
                nblock >>= 1;
                nhalf = nblock;

                idX0 = 0;
                for ( k = 0; k < dual; k++ ) {
                    wk_re = w[2 * k + 0];
                    wk_im = w[2 * k + 1];

                    for ( j = 0; j < nhalf; j++ ) {
                        idX1 = idX0 + nhalf;

                        // Multiplies the second point by the conjugate of w[k], then forms the sum
                        // and difference in place.
                        tmpRe = wk_re * x[2 * idX1 + 0] + wk_im * x[2 * idX1 + 1];
                        tmpIm = wk_re * x[2 * idX1 + 1] - wk_im * x[2 * idX1 + 0];

                        x[2 * idX1 + 0] = x[2 * idX0 + 0] - tmpRe;
                        x[2 * idX1 + 1] = x[2 * idX0 + 1] - tmpIm;
                        x[2 * idX0 + 0] = x[2 * idX0 + 0] + tmpRe;
                        x[2 * idX0 + 1] = x[2 * idX0 + 1] + tmpIm;

                        idX0++;
                    }

                    idX0 += nhalf;
                }

                dual <<= 1;
            }
        }

        /// <summary>
        /// 10進FFT逆FFT
        /// </summary>
        public static void icfftr2_dif( ref double[] x, double[] w, int n ) {
            int nblock = 1;
            int dual = n;
            int idX0, idX1;
            int j, k;
            int DFTpts;
            double tmpRe, tmpIm;
            double wk_re, wk_im;

            /* バタフライ演算 */
            for ( DFTpts = n; DFTpts > 1; DFTpts >>= 1 ) {   /* N → 2 → 1 */
                // Mirror of the forward stages: for n = 4, first (0,1) with w[0] and (2,3) with
                // w[1], then (0,2) and (1,3) with w[0].
                dual >>= 1;

                idX0 = 0;
                for ( k = 0; k < dual; k++ ) {
                    wk_re = w[2 * k + 0];
                    wk_im = w[2 * k + 1];

                    for ( j = 0; j < nblock; j++ ) {
                        idX1 = idX0 + nblock;

                        // Takes the sum and difference first, then multiplies the difference by
                        // w[k] itself rather than its conjugate; no 1/n scaling is applied.
                        tmpRe = x[2 * idX0 + 0] - x[2 * idX1 + 0];
                        x[2 * idX0 + 0] = x[2 * idX0 + 0] + x[2 * idX1 + 0];
                        tmpIm = x[2 * idX0 + 1] - x[2 * idX1 + 1];
                        x[2 * idX0 + 1] = x[2 * idX0 + 1] + x[2 * idX1 + 1];

                        x[2 * idX1 + 0] = wk_re * tmpRe - wk_im * tmpIm;
                        x[2 * idX1 + 1] = wk_re * tmpIm + wk_im * tmpRe;

                        idX0++;
                    }

                    idX0 += nblock;
                }

                nblock <<= 1;
            }
        }
    }
}
