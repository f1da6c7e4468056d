/*
 * Holds one speaker's link data: an ID, an IP address packed into a UInt32 and a MAC packed into a
 * UInt64. It derives from them whether the speaker counts as linked. The constructor and
 * SetDefault zero all three values, so a new instance reports as unlinked. Copy overwrites all
 * three from another instance, and SetSpeakerIdDefault clears only the ID.
 */
using System;

namespace MELDARIA.ALControlLib.ProjectParameterSection {
    /// <summary>
    /// スピーカ情報格納クラス
    /// </summary>
    public sealed class LinkSpkInformation {
        #region 定数
        /// <summary>
        /// スピーカID
        /// </summary>
        private const UInt16 SPK_ID_DEFAULT = 0;
        /// <summary>
        /// スピーカIPアドレス
        /// </summary>
        private const UInt32 SPK_ADDRESS_DEFAULT = 0;
        /// <summary>
        /// スピーカMacアドレス
        /// </summary>
        private const UInt64 SPK_MAC_ADDRESS_DEFAULT = 0;
        #endregion 定数

        #region プロパティ
        /// <summary>
        /// スピーカIDの接続／非接続
        /// </summary>
        public Boolean IsLinked { 
            // A speaker is linked only when it has a registered ID and a non-zero address; the MAC
            // is never checked. Example: ID 5 with address 0 gives false, ID 0xFFFF with any
            // address gives false, and ID 5 with a non-zero address gives true.
            get {
                // 0～0xFFFFまでで、0、0xFFFF　は未登録
                // アドレスは0以外
                if (this._spkID == 0 || this._spkID == 0xFFFF || this._spkAddress == 0) {
                    return false;
                }
                return true;
            }
        }
        /// <summary>
        /// スピーカID
        /// </summary>
        public UInt16 _spkID {get;set;}
        /// <summary>
        /// スピーカIPアドレス
        /// </summary>
        public UInt32 _spkAddress { get; set; }
        /// <summary>
        /// スピーカのMac
        /// </summary>
        public UInt64 _spkMacAddress { get; set; }
        #endregion プロパティ

        #region コンストラクタ
        public LinkSpkInformation() {
            this.SetDefault();
        }
        #endregion コンストラクタ

        #region パブリックメソッド
        /// <summary>
        /// パラメータコピー処理
        /// </summary>
        /// <param name="parameterClass">コピー元</param>
        /// <returns>処理結果の成否</returns>
        public Boolean Copy(LinkSpkInformation parameterClass) {
            // A null source leaves this instance unchanged and returns false.
            if (parameterClass == null) {
                return false;
            }

            //スピーカID紐付け
            this._spkID = parameterClass._spkID;
            //スピーカIPアドレス
            this._spkAddress = parameterClass._spkAddress;
            //スピーカのMacアドレス
            this._spkMacAddress = parameterClass._spkMacAddress;

            return true;
        }
        /// <summary>
        /// パラメータ情報初期値設定処理
        /// </summary>
        public void SetDefault() {
            //スピーカID
            this._spkID = SPK_ID_DEFAULT;
            //スピーカIPアドレス
            this._spkAddress = SPK_ADDRESS_DEFAULT;
            //スピーカのMacアドレス
            this._spkMacAddress = SPK_MAC_ADDRESS_DEFAULT;
        }
        /// <summary>
        /// スピーカIDを未設定状態に戻す
        /// </summary>
        public void SetSpeakerIdDefault() {
            // Only the ID goes back to 0, which on its own makes IsLinked false. The address and
            // MAC are kept, so setting a valid ID again relinks with the old address.
            this._spkID = SPK_ID_DEFAULT;
        }
        #endregion パブリックメソッド
    }
}
