/*
 * Wraps one speaker's gain trim and polarity, stored in a single settings value and exposed as two
 * properties. The constructor and SetDefault set both to 0. Copy takes both values from another
 * instance and returns false only for null.
 */
using System;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    // プロジェクトで扱うゲイントリム設定
    [Serializable]
    public sealed class SpkGainConfigure
    {
        // ゲインデフォルト値
        private const short GAIN_DEFAULT = 0;
        // Polarityデフォルト値
        private const byte POLARITY_DEFAULT = 0;

        // ゲイントリム設定値の本体
        private Common.SpkGainCfgTAG _param;

        // ゲイン値
        public short Gain
        {
            get
            {
                // Gain is a signed short, so trims below zero can be stored; the setter applies no
                // range limit.
                return _param._gain;
            }
            set
            {
                _param._gain = value;
            }
        }

        // Polarity
        public byte Polarity
        {
            get
            {
                return _param._polarity;
            }
            set
            {
                _param._polarity = value;
            }
        }

        // constructor
        public SpkGainConfigure()
        {
            // デフォルト値設定
            SetDefault();
        }

        // 引数のパラメーターからコピーする
        public bool Copy( SpkGainConfigure parameterClass )
        {
            if( parameterClass == null )
            {
                return false;
            }

            // コピー処理
            Gain     = parameterClass.Gain;
            Polarity = parameterClass.Polarity;

            return true;
        }

        // デフォルト値へ戻す
        public void SetDefault()
        {
            // デフォルト値設定
            Gain     = GAIN_DEFAULT;
            Polarity = POLARITY_DEFAULT;
        }
    }
}
