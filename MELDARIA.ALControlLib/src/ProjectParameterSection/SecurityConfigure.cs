/*
 * Holds the security settings as five UInt16 values plus one UInt16 per preset slot, all
 * defaulting to 0. The preset array is created once, sized by Common.Constant.SYS_SPK_PRESET_NUM.
 * SetDefault and Copy both write into that same array element by element.
 */
using System;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    /// <summary>
    /// プロジェクトパラメータ：プロジェクトセキュリティ情報
    /// </summary>
    public sealed class SecurityConfigure
    {
        /// <summary>
        /// ユーザレベル設定の既定値
        /// </summary>
        private const UInt16 USER_LV_SETTING_DEFAULT = 0;
        /// <summary>
        /// 設定変更許可項目の既定値
        /// </summary>
        private const UInt16 CHG_ITEMS_DEFAULT = 0;
        /// <summary>
        /// 設定変更許可項目名の既定値
        /// </summary>
        private const UInt16 CHG_ITEM_NAME_DEFAULT = 0;
        /// <summary>
        /// プリセット保存の既定値
        /// </summary>
        private const UInt16 STORE_PRESET_DEFAULT = 0;
        /// <summary>
        /// コントロールフィルタの既定値
        /// </summary>
        private const UInt16 CTRL_FILTERS_DEFAULT = 0;
        /// <summary>
        /// ビームステアリングの既定値
        /// </summary>
        private const UInt16 BEAM_STEERING_DEFAULT = 0;

        /// <summary>
        /// ユーザレベル設定
        /// </summary>
        public UInt16 _userlvlsetting { get; set; }
        /// <summary>
        /// 設定変更許可項目
        /// </summary>
        public UInt16 _chgitems { get; set; }
        /// <summary>
        /// 設定変更許可項目名
        /// </summary>
        public UInt16 _chgitemname { get; set; }
        /// <summary>
        /// プリセット保存
        /// </summary>
        public UInt16[] _storepreset { get; set; }
        /// <summary>
        /// コントロールフィルタ
        /// </summary>
        public UInt16 _ctrlfilters { get; set; }
        /// <summary>
        /// ビームステアリング
        /// </summary>
        public UInt16 _beamsteering { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SecurityConfigure()
        {
            // The array must exist before SetDefault runs, because SetDefault indexes into it;
            // swapping these two lines would throw.
            this._storepreset=new UInt16[Common.Constant.SYS_SPK_PRESET_NUM];
            this.SetDefault();
        }

        /// <summary>
        /// 複製
        /// </summary>
        /// <param name="parameterClass">複製元</param>
        /// <returns>実行結果</returns>
        public Boolean Copy(SecurityConfigure parameterClass)
        {
            // A null source returns false and changes nothing.
            if(parameterClass==null)
            {
                return(false);
            }
            this._userlvlsetting=parameterClass._userlvlsetting;
            this._chgitems=parameterClass._chgitems;
            this._chgitemname=parameterClass._chgitemname;
            // Values are copied into this instance's own array rather than taking the source's
            // array, so later changes to the source do not appear here. The loop is bounded by
            // SYS_SPK_PRESET_NUM, not by either array's length, so both arrays must hold at least
            // that many entries.
            for(Int32 i=0;i<Common.Constant.SYS_SPK_PRESET_NUM;i++)
            {
                this._storepreset[i]=parameterClass._storepreset[i];
            }
            this._ctrlfilters=parameterClass._ctrlfilters;
            this._beamsteering=parameterClass._beamsteering;
            return(true);
        }

        /// <summary>
        /// 設定（初期化）
        /// </summary>
        public void SetDefault()
        {
            this._userlvlsetting=SecurityConfigure.USER_LV_SETTING_DEFAULT;
            this._chgitems=SecurityConfigure.CHG_ITEMS_DEFAULT;
            this._chgitemname=SecurityConfigure.CHG_ITEM_NAME_DEFAULT;
            // Every preset slot is reset to 0 along with the other five values.
            for(Int32 i=0;i<Common.Constant.SYS_SPK_PRESET_NUM;i++)
            {
                this._storepreset[i]=SecurityConfigure.STORE_PRESET_DEFAULT;
            }
            this._ctrlfilters=SecurityConfigure.CTRL_FILTERS_DEFAULT;
            this._beamsteering=SecurityConfigure.BEAM_STEERING_DEFAULT;
        }
    }
}
