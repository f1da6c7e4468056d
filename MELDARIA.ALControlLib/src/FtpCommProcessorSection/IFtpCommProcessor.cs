/*
 * Contract for FTP transfers. Prepare takes a user and password. Upload sends a byte array and
 * DownLoad takes a local file path; both return an int immediately and report completion through
 * the registered callback with seq_id, command and result. Terminate and Cancel are synchronous.
 */
namespace MELDARIA.ALControlLib.FtpCommProcessorSection
{
    public delegate void TcpNetworkFtpTransferCompleteCallback(ushort seq_id, ushort command, int result);

    /// <summary>
    /// MELDARIA.AlControlLib.FtpCommProcessorSection.FtpCommProcessor処理を継承し
    /// API用問い合わせインターフェースを定義するクラス
    /// </summary>
    public interface IFtpCommProcessor
    {
        #region Callback Function
        void SetTransferCompleteCallback(TcpNetworkFtpTransferCompleteCallback callback);
        #endregion

        #region Synchronous Function
        void Prepare(string user, string password);
        void Terminate();
        void Cancel();
        #endregion

        #region Asynchronous Function
        int Upload(ushort seq_id, ushort type, string url, byte[] data);
        int DownLoad(ushort seq_id, ushort type, string url, string local_file);
        #endregion
    }
}
