/*
 * Groups the five steering parameter sets of one speaker (gain, EQ, delay, filter and compressor)
 * and applies copy and reset to all of them in that fixed order. The constructor only creates the
 * five objects. SetDefault resets them, and Copy copies each one from another instance through
 * that object's own Copy. GetChIndex maps 1-based channel numbers to 0-based array indexes for
 * callers that address per-unit data.
 */
using System;
using MELDARIA.ALControlLib.SteeringProcessorSection;

namespace MELDARIA.ALControlLib.ProjectParameterSection {
    /// <summary>
    /// SPK:Steeringパラメータ格納クラス
    /// </summary>
    public sealed class SpkSteeringConfigure {
        #region プロパティ
        /// <summary>
        /// ゲインパラメータオブジェクト
        /// </summary>
        public SpkSteeringGainConfigure SpkSteeringGainConfigure { get; private set; }
        /// <summary>
        /// イコライザーパラメータオブジェクト
        /// </summary>
        public SpkSteeringEqConfigure SpkSteeringEqConfigure { get; private set; }
        /// <summary>
        /// ディレイパラメータオブジェクト
        /// </summary>
        public SpkSteeringDelayConfigure SpkSteeringDelayConfigure { get; private set; }
        /// <summary>
        /// フィルターパラメータオブジェクト
        /// </summary>
        public SpkSteeringFilterConfigure SpkSteeringFilterConfigure { get; private set; }
        /// <summary>
        /// コンプレッサパラメータオブジェクト
        /// </summary>
        public SpkSteeringCompConfigure SpkSteeringCompConfigure { get; private set; }
        #endregion プロパティ

        #region 配列変数
        #endregion 配列変数

        #region コンストラクタ
        /// <summary>
        /// The sub-objects are created here without calling SetDefault, so their starting values
        /// are whatever their own constructors set.
        /// </summary>
        public SpkSteeringConfigure() {
            this.SpkSteeringGainConfigure = new SpkSteeringGainConfigure();
            this.SpkSteeringEqConfigure = new SpkSteeringEqConfigure();
            this.SpkSteeringDelayConfigure = new SpkSteeringDelayConfigure();
            this.SpkSteeringFilterConfigure = new SpkSteeringFilterConfigure();
            this.SpkSteeringCompConfigure = new SpkSteeringCompConfigure();
        }
        #endregion コンストラクタ

        /// <summary>
        /// Holds the sentinel that GetChIndex returns for an out-of-range channel.
        /// </summary>
        public class Constant {
            public const Int32 INDEX_INVALID = -1;
        }

        #region パブリックメソッド
        /// <summary>
        /// チャンネル値を配列のインデックスに変換して返す
        /// </summary>
        /// <param name="ch">配列指定チャンネル</param>
        /// <returns>配列のインデックスを返す</returns>
        public Int32 GetChIndex(Byte ch) {
            // Byte cannot be negative, so the first test only rejects 0, and valid channels run
            // from 1 to UNIT_PER_SPK. Example with UNIT_PER_SPK of 8: ch 1 gives 0, ch 8 gives 7,
            // and ch 9 gives INDEX_INVALID.
            if (ch <= 0 || ch > SteeringCommonConstant.UNIT_PER_SPK) {
                return Constant.INDEX_INVALID;
            }
            return ch - 1;
        }

        /// <summary>
        /// パラメータ情報コピー処理
        /// </summary>
        /// <param name="parameterClass">パラメータ格納クラス定義</param>
        /// <returns>処理結果を成功の場合true、失敗の場合falseを返す</returns>
        public Boolean Copy(SpkSteeringConfigure parameterClass) {
            // A null source returns false before any sub-object is touched.
            if (parameterClass == null) {
                return false;
            }

            //ゲインパラメータコピー処理
            if (!this.SpkSteeringGainConfigure.Copy(parameterClass.SpkSteeringGainConfigure)) {
                // Each step returns at the first failure, so earlier parameter sets stay copied
                // and later ones keep their old values. The order is gain, EQ, delay, filter, then
                // compressor.
                return false;
            }
            //イコライザーパラメータコピー処理
            if (!this.SpkSteeringEqConfigure.Copy(parameterClass.SpkSteeringEqConfigure)) {
                return false;
            }
            //ディレイパラメータコピー処理
            if (!this.SpkSteeringDelayConfigure.Copy(parameterClass.SpkSteeringDelayConfigure)) {
                return false;
            }
            //フィルターパラメータコピー処理
            if (!this.SpkSteeringFilterConfigure.Copy(parameterClass.SpkSteeringFilterConfigure)) {
                return false;
            }
            //コンプレッサパラメータコピー処理
            if (!this.SpkSteeringCompConfigure.Copy(parameterClass.SpkSteeringCompConfigure)) {
                return false;
            }

            // Reached only when all five sub-copies succeed.
            return true;
        }

        /// <summary>
        /// パラメータ情報初期値設定処理
        /// </summary>
        public void SetDefault() {
            //ゲインパラメータ設定
            this.SpkSteeringGainConfigure.SetDefault();
            //イコライザ設定
            this.SpkSteeringEqConfigure.SetDefault();
            //ディレイ設定
            this.SpkSteeringDelayConfigure.SetDefault();
            //フィルター設定
            this.SpkSteeringFilterConfigure.SetDefault();
            //コンプレッサ設定
            this.SpkSteeringCompConfigure.SetDefault();
        }
        #endregion パブリックメソッド
    }
}
