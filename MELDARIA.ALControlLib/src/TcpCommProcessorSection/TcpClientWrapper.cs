/*
 * Derives from TcpClient only to add a public parameterless Dispose, which calls the protected
 * Dispose(true) to release the client's resources.
 */
using System.Net;
using System.Net.Sockets;

namespace MELDARIA.ALControlLib.TcpCommProcessorSection
{
    /// <summary>
    /// TcpClientのWrapperクラス
    /// </summary>
    /// <note> dotNET4.0からTcpClientは明示的にインスタンスを破棄できるようになりました。<br/>
    ///	       dotNET3.5以前との互換性を損なわないため、TcpClientを継承します。
    ///        dotNET4.0に移行した場合（VisualStudio2010以上でビルドする場合）、本クラスは不要です。 </note>
    public class TcpClientWrapper : TcpClient
    {
        /// <summary>
        /// Both constructors pass their arguments straight to TcpClient and add no state.
        /// </summary>
        public TcpClientWrapper() : base() { }
        public TcpClientWrapper(IPEndPoint localEP) : base(localEP) { }
        /// <summary>
        /// Connectしているインスタンスを明示的に破棄する
        /// </summary>
        public void Dispose()
        {
            base.Dispose(true);
        }
    }
}
