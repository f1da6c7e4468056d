using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    /// <summary>
    /// Cobranetタグ情報を保持するクラス。
    /// </summary>
    public sealed class CobraInputInformation
    {
        #region Constants

        /// <summary>
        /// Cobranet Input IDの初期値。
        /// </summary>
        private const ushort ID_DEFAULT = 0;

        /// <summary>
        /// Cobranet Input バンドル番号の初期値。
        /// </summary>
        private const ushort BUNDLE_DEFAULT = 0;

        /// <summary>
        /// Cobranet Input 端子名の初期値。
        /// </summary>
        private const string NAME_DEFAULT = "";

        #endregion Constants

        #region Properties

        /// <summary>
        /// Cobranet Input IDを取得、設定する。
        /// </summary>
        public ushort _id { get; set; }

        /// <summary>
        /// Cobranet Input バンドル番号を取得、設定する。
        /// </summary>
        public ushort _bundle { get; set; }

        /// <summary>
        /// Cobranet Input 端子名を取得、設定する。
        /// </summary>
        public string _name { get; set; }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CobraInputInformation()
        {
            // Gives ID 0, bundle 0 and an empty name.
            this.SetDefault();
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="id">ID。</param>
        /// <param name="bundle_no">バンドル番号。</param>
        /// <param name="name">端子名。</param>
        public CobraInputInformation(ushort id, ushort bundle_no, string name)
        {
            // SetDefault runs first so that every field has a value even if more fields are added;
            // the arguments then overwrite all three.
            this.SetDefault();
            this._id = id;
            this._bundle = bundle_no;
            // The name is stored as passed, so it can be null even though the default is an empty
            // string.
            this._name = name;
        }

        #endregion Constructor

        #region Public method

        /// <summary>
        /// 中身のコピー。
        /// </summary>
        /// <param name="parameterClass">設定値。</param>
        /// <returns>設定チェック。</returns>
        public bool Copy(CobraInputInformation parameterClass)
        {
            // NULL参照チェック。
            if (parameterClass == null)
            {
                // A null source returns false and leaves the fields unchanged.
                return false;
            }

            // Copy実施。
            this._id = parameterClass._id;  // ID
            this._bundle = parameterClass._bundle;  // バンドル番号
            // Strings cannot be changed, so sharing the reference still makes the copy independent
            // of the source.
            this._name = parameterClass._name;  // 端子名

            return true;
        }

        /// <summary>
        /// デフォルト化。
        /// </summary>
        public void SetDefault()
        {
            // デフォルト値設定。
            this._id = CobraInputInformation.ID_DEFAULT;  // ID
            this._bundle = CobraInputInformation.BUNDLE_DEFAULT;  // バンドル番号
            this._name = CobraInputInformation.NAME_DEFAULT;  // 端子名
        }

        #endregion Public method
    }
}
