namespace MELDARIA.CommonLib.Properties
{
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MELDARIA.CommonLib.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての資源検索の現在のスレッドの CurrentUICulture
        ///   プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   ラムダ式による指定はサポートされていません。 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string ErrorLambdaIsNotSupported
        {
            get
            {
                return ResourceManager.GetString("ErrorLambdaIsNotSupported", resourceCulture);
            }
        }

        /// <summary>
        ///   {0} よりも大きい値に設定してください。 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string ErrorMaximumConcurrencyLevel
        {
            get
            {
                return ResourceManager.GetString("ErrorMaximumConcurrencyLevel", resourceCulture);
            }
        }

        /// <summary>
        ///   現在のコレクションを変更することは出来ません。 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string ErrorNotPossibleToModifyCollection
        {
            get
            {
                return ResourceManager.GetString("ErrorNotPossibleToModifyCollection", resourceCulture);
            }
        }

        /// <summary>
        ///   プロパティ {0} は型 {1} の中で発見できませんでした。 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string ErrorResourcePropertyNotFound
        {
            get
            {
                return ResourceManager.GetString("ErrorResourcePropertyNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   プロパティ {0} に設定可能なリソース型は文字列型のみです。 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string ErrorResourcePropertyNotStringType
        {
            get
            {
                return ResourceManager.GetString("ErrorResourcePropertyNotStringType", resourceCulture);
            }
        }

        /// <summary>
        ///   値は空、または既定値のため使用不可能です。 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string ErrorValueIsNullOrEmpty
        {
            get
            {
                return ResourceManager.GetString("ErrorValueIsNullOrEmpty", resourceCulture);
            }
        }
    }
}
