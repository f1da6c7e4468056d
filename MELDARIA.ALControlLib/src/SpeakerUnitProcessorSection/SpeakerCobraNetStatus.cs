/*
 * Holds three byte status values for a speaker's CobraNet link in a private struct, with one
 * property per field and defaults applied by the constructor.
 */
namespace MELDARIA.ALControlLib.SpeakerUnitProcessorSection
{
    /// <summary>
    /// スピーカーのCobraNetworkのステータスを表します
    /// </summary>
    public sealed class SpeakerCobraNetStatus
    {
        #region 構造体

        /// <summary>
        /// スピーカーのCobraNetworkのステータスの構造体です
        /// </summary>
        private struct CobraNetStatusTAG
        {
            /// <summary>
            /// Three independent bytes; no field is derived from another.
            /// </summary>
            public byte _currentIF;
            public byte _primaryLink;
            public byte _secondaryLink;
        }

        #endregion


        #region フィールド

        //CobraNetworkステータスの構造体
        private CobraNetStatusTAG _tag;

        #endregion


        #region プロパティ

        /// <summary>
        /// スピーカー情報から得た現在使用中のインターフェースの値です
        /// </summary>
        public byte CobraNetCurrentInterface
        {
            get
            {
                return _tag._currentIF;
            }
            set
            {
                // _tag is a field, not a property, so assigning to its members changes the stored
                // struct in place.
                _tag._currentIF = value;
            }
        }

        /// <summary>
        /// スピーカー情報から得た現在の1次LinkのCobraNetworkのステータスです
        /// </summary>
        public byte CobraNetPrimaryLink
        {
            get
            {
                return _tag._primaryLink;
            }
            set
            {
                _tag._primaryLink = value;
            }
        }

        /// <summary>
        /// スピーカー情報から得た現在の2次LinkのCobraNetworkのステータスです
        /// </summary>
        public byte CobraNetSecondaryLink
        {
            get
            {
                return _tag._secondaryLink;
            }
            set
            {
                _tag._secondaryLink = value;
            }
        }

        #endregion


        #region コンストラクタ

        /// <summary>
        /// スピーカーのCobraNetworkのステータスのインスタンスを初期化します
        /// </summary>
        public SpeakerCobraNetStatus()
        {
            // Every new instance starts from the defaults set in SetDefault, which is private and
            // has no other caller in this class.
            SetDefault();
        }

        #endregion


        #region プライベートメソッド

        /// <summary>
        /// スピーカーのCobraNetworkのステータスをデフォルト値にリセットします
        /// </summary>
        private void SetDefault()
        {
            // The interface value starts at 1, unlike the two link values, which start at 0.
            CobraNetCurrentInterface = 1;
            CobraNetPrimaryLink = 0;
            CobraNetSecondaryLink = 0;
        }

        #endregion
    }
}
