using MELDARIA.ALControl.Infrastructure.Common;

namespace MELDARIA.ALControl.Infrastructure.Events.Payloads
{
    /// <summary>
    /// イベントにデータを送るときに使う引数を格納するペイロードです。
    /// </summary>
    public sealed class RequestPayload
    {
        /// <summary>
        /// 要求先のビューのタイプを取得します。
        /// </summary>
        public RequestViewType ViewType { get; private set; }

        /// <summary>
        /// 要求するデータのタイプを取得します。
        /// </summary>
        public RequestDataType DataType { get; private set; }

        /// <summary>
        /// 要求時に追加するメタ情報を取得します。
        /// </summary>
        public object Metadata { get; private set; }

        /// <summary>
        /// 指定された引数を使って、
        /// <see cref="RequestPayload"/>の新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="viewType">要求先のビューのタイプ。</param>
        /// <param name="dataType">要求するデータのタイプ。</param>
        /// <param name="metadata">要求時に追加するメタ情報。</param>
        public RequestPayload(RequestViewType viewType,
                              RequestDataType dataType = RequestDataType.Default,
                              object metadata = null)
        {
            // The view type is the only required argument. The data type defaults to Default and
            // the metadata defaults to null.
            this.ViewType = viewType;
            this.DataType = dataType;
            this.Metadata = metadata;
        }
    }
}
