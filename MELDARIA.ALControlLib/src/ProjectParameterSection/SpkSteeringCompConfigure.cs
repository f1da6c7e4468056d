/*
 * Holds eight compressor settings in a fixed array. The constructor allocates the array and then
 * applies SetDefault, which sets threshold, ratio, knee type, gain and use to 0, attack to 9 and
 * release to 10 in every entry. Copy replaces each of the eight entries with the matching entry
 * from another instance.
 */
using System;

using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    /// <summary>
    /// プロジェクトパラメータ：スピーカーステアリング コンプレッサ設定
    /// </summary>
    [Serializable()]
    public sealed class SpkSteeringCompConfigure
    {
        /// <summary>
        /// スレッショルドの既定値
        /// </summary>
        private const Int16 THRESH_DEFAULT = 0;
        /// <summary>
        /// 圧縮比の既定値
        /// </summary>
        private const Byte RATIO_DEFAULT = 0;
        /// <summary>
        /// ニータイプの既定値
        /// </summary>
        private const Byte KNEETYPE_DEFAULT = 0;
        /// <summary>
        /// アタックの既定値
        /// </summary>
        private const Byte ATTACK_DEFAULT = 9;
        /// <summary>
        /// リリースの既定値
        /// </summary>
        private const Byte RELEASE_DEFAULT = 10;
        /// <summary>
        /// ゲインの既定値
        /// </summary>
        private const Int16 GAIN_DEFAULT = 0;
        /// <summary>
        /// 使用/未使用の既定値
        /// </summary>
        private const Byte USE_DEFAULT = 0;

        /// <summary>
        /// コンプレッサ設定
        /// </summary>
        private SpkSteeringCompCfgTAG[] _param;
        /// <summary>
        /// コンプレッサ設定
        /// </summary>
        public SpkSteeringCompCfgTAG[] Param { get { return _param; } }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SpkSteeringCompConfigure()
        {
            // The count 8 is repeated as the loop bound in Copy and SetDefault. Changing it here
            // alone would leave those loops out of step with the array.
            this._param=new SpkSteeringCompCfgTAG[8];
            this.SetDefault();
        }

        /// <summary>
        /// 複製
        /// </summary>
        /// <param name="parameterClass">複製元</param>
        /// <returns>実行結果</returns>
        public Boolean Copy(SpkSteeringCompConfigure parameterClass)
        {
            // A null source returns false and leaves the current entries as they are.
            if(parameterClass==null)
            {
                return(false);
            }
            // The source must hold at least eight entries, because the loop reads Param[0] through
            // Param[7] without checking the array's length.
            for(Int32 i=0;i<8;i++)
            {
                this._param[i]=parameterClass.Param[i];
            }
            return(true);
        }

        /// <summary>
        /// 設定（初期化）
        /// </summary>
        public void SetDefault()
        {
            // Every field of each entry is assigned, so all eight entries are identical after a
            // reset.
            for(Int32 i=0;i<8;i++)
            {
                this._param[i]._thresh=SpkSteeringCompConfigure.THRESH_DEFAULT;
                this._param[i]._ratio=SpkSteeringCompConfigure.RATIO_DEFAULT;
                this._param[i]._kneetype=SpkSteeringCompConfigure.KNEETYPE_DEFAULT;
                this._param[i]._attack=SpkSteeringCompConfigure.ATTACK_DEFAULT;
                this._param[i]._release=SpkSteeringCompConfigure.RELEASE_DEFAULT;
                this._param[i]._gain=SpkSteeringCompConfigure.GAIN_DEFAULT;
                this._param[i]._use=SpkSteeringCompConfigure.USE_DEFAULT;
            }
        }
    }
}
