using System;
using System.ServiceModel;

namespace MELDARIA.ALControl.Infrastructure.Services
{
    /// <summary>
    /// 全ミュートアプリケーションとのサービス契約です。
    /// </summary>
    [ServiceContract]
    public interface IMuteAllService
    {
        /// <summary>
        /// アプリケーションの終了要求を通知します。
        /// </summary>
        event Action ApplicationShutdown;

        /// <summary>
        /// アプリケーションの終了を要求します。
        /// </summary>
        [OperationContract]
        void Shutdown();
    }
}
