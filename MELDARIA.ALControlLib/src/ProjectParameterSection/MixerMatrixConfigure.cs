/*
 * Holds a mixer matrix of 6 inputs by 2 outputs with a setting per cell. Every cell defaults to
 * gain 0 and use 1. Callers turn 1-based channel numbers into array indices with GetInChIndex and
 * GetOutChIndex, then address Param directly. Param returns the internal array itself, so writes
 * through it change this configuration.
 */
using System;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    // プロジェクトで扱うミキサーマトリクス設定
    [Serializable]
    public sealed class MixerMatrixConfigure
    {
        // Gainデフォルト値
        private const byte GAIN_DEFAULT = 0;
        // Useデフォルト値
        private const byte USE_DEFAULT = 1;

        public class Constant
        {
            public const int INDEX_INVALID = (-1);
        }

        // ミキサーマトリクス設定値の本体
        private Common.MixerMatrixCfgTAG[,] _param;

        // ミキサーマトリクス設定値の参照
        public Common.MixerMatrixCfgTAG[,] Param
        {
            get
            {
                return _param;
            }
        }

        // constructor
        public MixerMatrixConfigure()
        {
            // 入力6ch × 出力2chの領域を確保する
            _param = new Common.MixerMatrixCfgTAG[ 6, 2 ];

            // デフォルト値設定
            SetDefault();
        }

        // Canel:Channel番号からインデックス番号を取得する
        public int GetInChIndex( byte ch )
        {
            // Input Channelの領域外が指定された場合
            if( ch <= 0
             || ch > 6 )
            {
                // Valid inputs are 1 to 6. For example, channel 1 maps to 0 and 6 maps to 5, while
                // 0 or 7 gives INDEX_INVALID. Callers must check for -1 before indexing.
                return Constant.INDEX_INVALID;
            }

            // １始まりのチャンネル指定を０始まりのインデックスへ変換
            return ( ch - 1 );
        }
        // Canel:Channel番号からインデックス番号を取得する
        public int GetOutChIndex( byte ch )
        {
            // Output Channelの領域外が指定された場合
            if( ch <= 0
             || ch > 2 )
            {
                // Outputs accept only 1 and 2, which map to 0 and 1; any other value gives -1.
                return Constant.INDEX_INVALID;
            }

            // １始まりのチャンネル指定を０始まりのインデックスへ変換
            return ( ch - 1 );
        }

        // 引数のパラメーターからコピーする
        public bool Copy( MixerMatrixConfigure parameterClass )
        {
            if( parameterClass == null )
            {
                return false;
            }

            // コピー処理
            for( int inch = 0; inch < 6; inch ++ )
            {
                for( int outch = 0; outch < 2; outch ++ )
                {
                    // Copies all 12 cells into this instance's own array; the source's array
                    // object is never taken over.
                    _param[ inch, outch ] = parameterClass.Param[ inch, outch ];
                }
            }

            return true;
        }

        // デフォルト値へ戻す
        public void SetDefault()
        {
            for( int inch = 0; inch < 6; inch ++ )
            {
                for( int outch = 0; outch < 2; outch ++ )
                {
                    // Every one of the 12 cells is reset, not only the cells in use.
                    _param[ inch, outch ]._gain = GAIN_DEFAULT;
                    _param[ inch, outch ]._use = USE_DEFAULT;
                }
            }
        }
    }
}
