using System.ServiceModel;

namespace MELDARIA.ALControl.Infrastructure.Services
{
    /// <summary>
    /// メイン画面の操作を外部から行うためのサービス契約です。
    /// </summary>
    [ServiceContract]
    public interface IMainService
    {
        /// <summary>
        /// 全ミュートを設定します。
        /// </summary>
        [OperationContract]
        void SetMuteAll(bool isMute);
    }
}
