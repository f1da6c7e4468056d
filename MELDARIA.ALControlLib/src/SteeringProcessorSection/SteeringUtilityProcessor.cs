/*
 * Static numeric helpers for the steering code: unit conversion, dB and phase to complex
 * components, power in dB, a modulus used by phase unwrapping, in-place unwrap and wrap of radian
 * phase arrays, and Q value lookup from per-kind tables.
 */
using System;
using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.SteeringProcessorSection {
    /// <summary>
    /// ステアリングユーティリティ処理クラスです。
    /// </summary>
    public sealed class SteeringUtilityProcessor {
        /// <summary>
        /// ミリ値→メートル値変換
        /// </summary>
        /// <param name="mm">ミリ値</param>
        /// <returns>メートル値</returns>
        public static double MilliMeter2Meter( long mm ) {
            // For example, 1500 mm gives 1.5 m.
            return ( mm / 1000.0 );
        }

        /// Mag→I成分変換
        public static double MagToReal( double a, double p ) {
            // a is a level in dB turned into the linear amplitude 10^(a/20), and p is a phase in
            // degrees; a = 20, p = 0 gives 10.
            return Math.Pow( 10.0, ( a / 20.0 ) ) * System.Math.Cos( deg2rad( p ) );
        }

        /// Mag→Q成分変換
        public static double MagToImag( double a, double p ) {
            return Math.Pow( 10.0, ( a / 20.0 ) ) * System.Math.Sin( deg2rad( p ) );
        }

        /// <summary>
        /// レベル計算
        /// </summary>
        public static double calculatePow( double re, double im ) {
            // Power in dB of a complex value: re = 10, im = 0 gives 20, and a zero value gives
            // negative infinity.
            return 10 * System.Math.Log10( ( re * re ) + ( im * im ) );
        }

        /// <summary>
        /// degres→ラジアン
        /// </summary>
        public static double deg2rad( double x ) {
            return ( ( x ) * System.Math.PI / 180.0 );
        }

        /// <summary>
        /// Modulus after division
        /// </summary>
        public static double mod( double x, double y ) {
            double y_x;

            // A negative divisor gives NaN. For x > 0 the result is x % y; for x ≤ 0, y is added,
            // giving a value in (0, y], so mod(-1, 4) = 3 and mod(0, 4) = 4.
            if ( y < 0 ) {
                return ( System.Double.NaN );
            }
            else if ( 0 < x ) {
                y_x = x % y;
            }
            else {
                y_x = x % y + y;
            }


            return ( y_x );
        }

        /// <summary>
        /// 位相補正
        /// </summary>
        public static double[] unwrap( int p_size, double[] p ) {
            if ( ( p_size <= 1 ) || ( p == null ) ) {
                return ( null );
            }

            double pi = System.Math.PI;


            // Works on successive differences; p is changed in place and returned, and p[0] is
            // never changed.
            double[] dp = new double[p_size - 1];
            double[] dps = new double[p_size - 1];
            double[] dp_corr = new double[p_size - 1];
            int i;

            for ( i = 0; i < ( p_size - 1 ); i++ ) {
                dp[i] = ( p[i + 1] - p[i] );
            }

            for ( i = 0; i < ( p_size - 1 ); i++ ) {
                dps[i] = mod( ( dp[i] + pi ), ( 2.0 * pi ) ) - pi;
                // A positive difference of exactly π would map to -π; this puts it back to π.
                if ( ( dps[i] == -pi ) & ( dp[i] > 0 ) ) {
                    dps[i] = pi;
                }
            }

            for ( i = 0; i < ( p_size - 1 ); i++ ) {
                dp_corr[i] = dps[i] - dp[i];
                // Differences already smaller than π in size need no correction.
                if ( System.Math.Abs( dp[i] ) < pi ) {
                    dp_corr[i] = 0;
                }
            }

            double cumsum = 0.0;
            int j;
            // Corrections accumulate, so each sample shifts by every jump before it; p = {3.0,
            // -3.0} gives a correction of 2π and p[1] ≈ 3.283.
            for ( j = 1; j < p_size; j++ ) {
                cumsum = ( cumsum + dp_corr[j - 1] );
                p[j] = p[j] + cumsum;
            }

            return ( p );
        }

        /// <summary>
        /// 位相補正逆変換
        /// </summary>
        public static double[] wrap( int x_size, double[] x ) {
            double pi = System.Math.PI;
            double t = ( 2.0 * pi );
            int k, i;

            if ( ( x_size <= 0 ) || ( x == null ) ) {
                return ( null );
            }

            for ( i = 0; i < x_size; i++ ) {
                // k counts whole turns so that x - k·2π lands in [-π, π); x = 4 gives k = 1 and
                // about -2.283, while exactly π keeps k = 0 and stays π.
                k = ( int ) System.Math.Floor( ( x[i] + pi ) / t );
                if ( x[i] == pi ) {
                    k = 0;
                }
                x[i] = x[i] - ( k * t );
            }


            return ( x );
        }

        /// <summary>
        /// フィルターの種類からQの実数値を取得
        /// </summary>
        /// <param name="flterKind">フィルタの種別</param>
        /// <param name="nQIndex">フィルタのQ値インデックス</param>
        /// <returns>Q値</returns>
        public static double GetQValue( FILTERKIND flterKind, int nQIndex ) {
            // PEQ, APF and Notch index the fine Q table, HPF12 and LPF12 the coarse one, and any
            // other kind returns -1.0.
            switch ( flterKind ) {
                // 細かい値
                case FILTERKIND.PEQ:
                case FILTERKIND.APF:
                case FILTERKIND.Notch:
                    return ( SteeringCommonConstant.tbFineQ[nQIndex] );
                // 荒い値
                case FILTERKIND.HPF12:
                case FILTERKIND.LPF12:
                    return ( SteeringCommonConstant.tbCoarseQ[nQIndex] );
                default:
                    return ( -1.0 );
            }
        }
    }
}
