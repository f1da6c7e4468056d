/*
 * Stores four filter slots for a speaker crossover in a SpkFilterCfgTAG array and exposes it
 * through Param for in-place reads and writes. The constructor fills the slots with defaults,
 * GetIndex validates a slot number, and Copy replaces the slots from another instance.
 */
using System;
using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    /// <summary>
    /// プロジェクトのクロスオーバーパラメータの定義を行うクラスです
    /// クロスオーバー/フィルター設定を保持します
    /// </summary>
    [Serializable()]
    public sealed class SpkFilterConfigure
    {
        /// <summary>
        /// TYPE_LPF and TYPE_HPF are type codes, INDEX_LPF and INDEX_HPF array slots, and
        /// INDEX_INVALID matches the -1 that GetIndex returns.
        /// </summary>
        public class Constant
        {
            /// <summary>
            /// タイプのLPF
            /// </summary>
            public const byte TYPE_LPF = (byte)1;

            /// <summary>
            /// タイプのHPF
            /// </summary>
            public const byte TYPE_HPF = (byte)2;

            /// <summary>
            /// 配列位置のLPF
            /// </summary>
            public const int INDEX_LPF = 0;

            /// <summary>
            /// 配列位置のHPF
            /// </summary>
            public const int INDEX_HPF = 1;

            /// <summary>
            /// 配列位置エラー値
            /// </summary>
            public const int INDEX_INVALID = -1;
        }

        /// <summary>
        /// タイプのデフォルト値
        /// </summary>
        private const byte TYPE_DEFAULT = (byte)0;

        /// <summary>
        /// 周波数のデフォルト値のLPF
        /// </summary>
        private const int FREQ_DEFAULT_LPF = 1000000;

        /// <summary>
        /// 周波数のデフォルト値のHPF
        /// </summary>
        private const int FREQ_DEFAULT_HPF = 100000000;

        /// <summary>
        /// Q値のデフォルト値
        /// </summary>
        private const byte QINDEX_DEFAULT = (byte)0;

        /// <summary>
        /// 使用/不使用のデフォルト値
        /// </summary>
        private const byte USE_DEFAULT = (byte)1;


        #region プロパティ

        /// <summary>
        /// スピーカー/フィルターセッティング情報を格納したフィルター情報のパラメータを取得します
        /// </summary>
        public SpkFilterCfgTAG[] Param
        {
            // Returns the stored array itself, so element writes through Param change this
            // configuration.
            get { return _param; }
        }

        //スピーカー/フィルターセッティング情報を格納したフィルター情報のパラメータ
        private SpkFilterCfgTAG[] _param;

        #endregion


        #region コンストラクタ
        /// <summary>
        /// スピーカーエンティティ（スピーカーフィルター情報）のインスタンスを初期化します
        /// </summary>
        public SpkFilterConfigure()
        {
            // Copy and GetIndex use the literal 4, so they rely on this size.
            _param = new SpkFilterCfgTAG[4];
            SetDefault();
        }

        #endregion


        #region パブリックメソッド

        /// <summary>
        /// フィルターパラメータの配列位置を取得します
        /// </summary>
        /// <param name="pf_type">フィルタータイプ</param>
        /// <returns>フィルターパラメータの配列位置</returns>
        public int GetIndex(byte pf_type)
        {
            // Returns the byte itself as the slot for 0 to 3 and -1 for anything larger, for
            // example 3 gives 3 and 4 gives -1.
            if (pf_type < 0 || pf_type >= 4) { return -1; }
            return (int)pf_type;
        }

        /// <summary>
        /// スピーカータグ情報（スピーカーフィルター情報）をコピーします
        /// </summary>
        /// <param name="parameterClass">コピーするパラメータクラス</param>
        /// <returns>true:正常 false:異常</returns>
        public bool Copy(SpkFilterConfigure parameterClass)
        {
            // Null returns false and leaves the slots unchanged; otherwise the first four entries
            // of the source's Param are taken, so that array must have at least four.
            if (parameterClass == null) { return false; }

            //フィルターパラメータ情報
            for (int i = 0; i < 4; i++)
            {
                _param[i] = parameterClass.Param[i];
            }

            return true;
        }

        /// <summary>
        /// スピーカーフィルター情報をデフォルト設定にリセットします
        /// </summary>
        public void SetDefault()
        {
            for (int i = 0; i < _param.Length; i++)
            {
                _param[i]._type = TYPE_DEFAULT;

                // With four slots, slots 0 and 1 get the LPF default frequency and slots 2 and 3
                // the HPF one.
                if (i < _param.Length / 2) { _param[i]._freq = FREQ_DEFAULT_LPF; }
                else { _param[i]._freq = FREQ_DEFAULT_HPF; }

                _param[i]._qindex1 = QINDEX_DEFAULT;
                _param[i]._qindex2 = QINDEX_DEFAULT;
                // Use defaults to 1 in every slot, while type and both Q values default to 0.
                _param[i]._use = USE_DEFAULT;
            }
        }

        #endregion

    }
}
