/*
 * Holds one sync-state byte for each of seven units, all 0 by default. Copy and SetDefault both
 * work on the array created in the constructor, and its private setter keeps outside code from
 * replacing it.
 */
using System;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    /// <summary>
    /// プロジェクトパラメータ：同期取得情報
    /// </summary>
    public sealed class SpkSyncConfigure
    {
        /// <summary>
        /// ユニット毎の同期取得状態の既定値
        /// </summary>
        private const Byte SYNC_DEFAULT = 0;

        /// <summary>
        /// ユニット毎の同期取得状態
        /// </summary>
        public Byte[] _sync { get;private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SpkSyncConfigure()
        {
            this._sync=new Byte[7];
            this.SetDefault();
        }

        /// <summary>
        /// 複製
        /// </summary>
        /// <param name="parameterClass">複製元</param>
        /// <returns>実行結果</returns>
        public Boolean Copy(SpkSyncConfigure parameterClass)
        {
            if(parameterClass==null)
            {
                return(false);
            }
            // The length seven is repeated in the constructor and SetDefault, so all three places
            // must change together.
            for(Int32 i=0;i<7;i++)
            {
                this._sync[i]=parameterClass._sync[i];
            }
            return(true);
        }

        /// <summary>
        /// 設定（初期化）
        /// </summary>
        public void SetDefault()
        {
            for(Int32 i=0;i<7;i++)
            {
                this._sync[i]=SpkSyncConfigure.SYNC_DEFAULT;
            }
        }
    }
}
