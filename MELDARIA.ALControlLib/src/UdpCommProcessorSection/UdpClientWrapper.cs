/*
 * Subclasses UdpClient to add a finalizer and a public Dispose. Dispose releases managed and
 * unmanaged resources through the base Dispose(true) and suppresses finalization. If Dispose is
 * never called, the finalizer calls Dispose(false), which releases only unmanaged resources.
 */
using System.Net;
using System.Net.Sockets;

namespace MELDARIA.ALControlLib.UdpCommProcessorSection
{
    /// <summary>
    /// UDP用のソケットを動作させる為の処理を表します。
    /// </summary>
    public class UdpClientWrapper : UdpClient
    {
        /// <summary>
        /// UdpClientWrapperクラスの新しいインスタンスを生成します。
        /// </summary>
        public UdpClientWrapper() : base() { }

        /// <summary>
        /// UdpClientWrapperクラスの新しいインスタンスを生成します。
        /// </summary>
        /// <param name="localEP">送受信を行うローカル側のエンドポイント情報です。</param>
        public UdpClientWrapper(IPEndPoint localEP) : base(localEP) { }

        ~UdpClientWrapper()
        {
            base.Dispose(false);
        }

        /// <summary>
        /// 使用されているすべてのアンマネージリソースを解放し、
        /// 必要に応じてマネージド リソースも解放します
        /// </summary>
        public new void Dispose()
        {
            base.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
